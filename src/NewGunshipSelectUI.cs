/*
 * Drives the gunship selection screen. Start gathers the unit items from the inventory into a
 * list, shows the entry at index 0 and toggles the detail panels off. The selection index moves
 * through that list, and LoadGunship reads the selected entry's table row to load the model and
 * fill in the name, class icon, level or upgrade mark, tier and position labels. Update spins the
 * loading background while it is visible, and the start button loads the Loading scene.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;
using System.Linq;

namespace TELRATO
{
	public class NewGunshipSelectUI : MonoBehaviour
	{
		public Text gunshipName;
		public Text gunshipDesc;

		/// <summary>
		/// Starts as true because Start calls OnDetailInfoView once, which flips it to false and
		/// hides the detail panels.
		/// </summary>
		private bool _detailView = true;

		public GunshipGaugeUI _gunshipGauge;

		public RectTransform loadingBG;
		public Text loadingLabel;

		public Text _gameStart;

		public Color[] labelColor;
		public Color[] selectGunshipLabelColor;

		public Transform gunshipParent;
		public Transform gunshipLayer;

		public Image _imageClass;
		public Image[] _imageWeapon;
		public Image[] _imageSpWeapon;
		public Text _textTier;
		public Image _imageLevel;

		private int _curSelectGunship;

		public Text _curGunshipIndex;
		public Text _maxGunshipIndex;

		public GameObject[] _detailInfoObject;
		public GameObject[] _detailBtn;

		public GunshipModelManager _gunshipModelManager;

		/// <summary>
		/// Caches a SelectGunshipUI found by scene search; OnDestroy clears it so the next access
		/// searches again.
		/// </summary>
		private static SelectGunshipUI _Instance;

		private List<UnitElem> _listUnitData = new List<UnitElem>();

		public static SelectGunshipUI instance
		{
			get 
			{
				if ( null == _Instance  )
				{
					_Instance = GameObject.FindObjectOfType<SelectGunshipUI>();
				}
				return _Instance;
			}
		}

		void OnDestroy()
		{
			_Instance = null;
		}

		public void Start() {

			_curSelectGunship = 0;

			loadingLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_State01);
			loadingLabel.gameObject.SetActive(false);
			loadingBG.gameObject.SetActive(false);
			// FirstSelectGunship loads the entry at _curSelectGunship, which was just reset to 0.
			FirstSelectGunship(UserData.instance.curSelectGunship);

			OnDetailInfoView();
		}

		void Update()
		{
			if (loadingBG.gameObject.activeSelf)
			{
				Vector3 angle = loadingBG.eulerAngles;
				// Spins the loading background about z at 100 degrees per second while it is
				// visible.
				angle.z += Time.deltaTime * 100.0f;
				loadingBG.eulerAngles = angle;
			}
		}

		public void OnGameStartClick() {
			UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
		}

	    public void FirstSelectGunship(int index)
	    {
	        List<ItemContext> slist = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);

	        foreach (ItemContext i in slist)
	        {
	            _listUnitData.Add((UnitElem)i.ItemInfo);
	        }

	        // If the inventory has no unit items the list is empty, and this index lookup throws.
	        LoadGunship(_listUnitData[_curSelectGunship].ItemIndex);
	    }

		public void LoadGunship(int index)
		{
			GunshipModelManager._instance.ClearGunship();

	        // The table row is looked up by the ItemIndex of the currently selected list entry.
	        PlayerUnitData tmp = Singleton<TableManager>.instance.playerUnitTable.GetData(_listUnitData[_curSelectGunship].ItemIndex);
	        GunshipModelManager._instance.LoadGunship(tmp.MobileResourcePath);

	        _gunshipGauge.SetGunshipIndex(tmp.PlayerUnitIndex);

	        gunshipName.text = Singleton<TableManager>.instance.language.GetLanguage(tmp.UnitName);
	        // UnitClass is 1-based, so class 1 uses sprite 0.
	        _imageClass.sprite = FrontEndUI.instance._imageClass[tmp.UnitClass-1];

	        int level = Singleton<UserData>.instance.Unit.GetLevel(tmp.PlayerUnitIndex);

	        // The level mark is hidden when the unit is not owned or its level is 0; otherwise the
	        // level value is used directly as the sprite index.
	        if( null == Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>( EItemType.Unit, tmp.PlayerUnitIndex ) || level == 0)
	        {
	            if (_imageLevel.gameObject.activeSelf)
	                _imageLevel.gameObject.SetActive(false);
	        }
	        else
	        {
	            if (!_imageLevel.gameObject.activeSelf)
	                _imageLevel.gameObject.SetActive(true);

	            _imageLevel.sprite = FrontEndUI.instance._imageLevel[level];

	        }
	        // The tier is padded to two digits, so 3 shows as 03.
	        _textTier.text = string.Format("{0:00}", tmp.UnitTierRank);

	        // Upgraded units swap the level sprite for the upgrade mark; this runs after the level
	        // branch, so the sprite changes even when the image was just hidden.
	        if (_listUnitData[_curSelectGunship].UpgradeIndex > 0)
	        {
	            _imageLevel.sprite = FrontEndUI.instance._imageUpgradeMark;
	        }

	        // The position is shown 1-based; index 0 of 5 units displays 1 and 5.
	        _curGunshipIndex.text = (_curSelectGunship+1).ToString();
	        _maxGunshipIndex.text = _listUnitData.Count.ToString();
			TutorialMessageUI._instance.CheckCondition(AllowInstruction.eConditionType.HelicopterOnBoard, tmp.UnitClass);
		}
		
		public void OnChangeGunship(int move)
		{
			// When the index is clamped nothing reloads, so pressing past either end keeps the
			// current gunship. For example, at 0 with move -1 the index clamps back to 0 and
			// LoadGunship is not called.
			_curSelectGunship += move;

	        if (_curSelectGunship < 0)
	        {
	            _curSelectGunship = 0;
	        }
	        else if (_curSelectGunship >= _listUnitData.Count)
	        {
	            _curSelectGunship = _listUnitData.Count - 1;
	        }
	        else
	        {
	            LoadGunship(_listUnitData[_curSelectGunship].ItemIndex);
	        }
		}

	    public void OnDetailInfoView()
	    {
	        _detailView = !_detailView;

	        for (int i = 0; i < _detailInfoObject.Length; i++)
	        {
	            _detailInfoObject[i].SetActive(_detailView);
	        }
	        if (_detailView)
	        {
	            // _detailBtn[0] shows while details are hidden and _detailBtn[1] while they are
	            // shown, so exactly one of the two is active.
	            if (_detailBtn[0].activeSelf)
	                _detailBtn[0].SetActive(false);

	            if (!_detailBtn[1].activeSelf)
	                _detailBtn[1].SetActive(true);

	        }
	        else
	        {
	            if (!_detailBtn[0].activeSelf)
	                _detailBtn[0].SetActive(true);

	            if (_detailBtn[1].activeSelf)
	                _detailBtn[1].SetActive(false);
	        }
	    }

	}
}
