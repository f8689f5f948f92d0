/*
 * Runs the front-end gunship selection screen. Initialize fills the GunshipSelectScroll list with
 * LoadGunship as its callback, then selects the unit stored in UserData.curSelectGunship.
 * LoadGunship shows the chosen entry's model with its equipped weapons and fills the name,
 * description, class, tier, weapon slots, special slots and level badge. _iCurSelectIndex tracks
 * the highlighted entry so the previous one can be reset on each change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TELRATO
{
	public class SelectGunshipUI : FrontEndUIBase
	{
		public Text gunshipName;
		public Text gunshipDesc;
		public GunshipGaugeUI _gunshipGauge;

		public RectTransform loadingBG;
		public Text loadingLabel;
		
		public Text _gameStart;
		
		public Color[] labelColor;
		
		public Image _imageClass;
		public Image[] _imageWeapon;
		public Image[] _imageSpWeapon;
		public Text _textTier;
	
		public Image _imageLevel;
		
		public Color[] selectGunshipLabelColor;

		
		public Transform gunshipParent;
		public Transform gunshipLayer;
		
		GunshipSelectScroll _gunships;
		
		/// instance
		private static SelectGunshipUI _Instance;
		
		/// <summary>
		/// List position of the highlighted entry; -1 means none is highlighted.
		/// </summary>
		int _iCurSelectIndex = -1;

		// Special weapon sprites as first shown, restored before each gunship is applied.
		Sprite[] _spWeaponDefault;

		public void Reset()
		{
		}
		
		
		public override void Initialize()
		{
			// -1 keeps the first LoadGunship from resetting any button.
			_iCurSelectIndex = -1;
			loadingLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.StageLoading_State01);
			loadingLabel.gameObject.SetActive(false);
			loadingBG.gameObject.SetActive(false);

			_gunships = GetComponent<GunshipSelectScroll>();
			// Items call LoadGunship with their scroll position when pressed.
			_gunships.InitList(LoadGunship);
			
			Reset();
			_gameStart.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipSelect_GameStart);
			
			FirstSelectGunship(Singleton<UserData>.instance.curSelectGunship);
			
			base.Initialize();
		}

		void Update()
		{
			if (loadingBG.gameObject.activeSelf)
			{
				Vector3 angle = loadingBG.eulerAngles;
				angle.z += Time.deltaTime * 100.0f;
				loadingBG.eulerAngles = angle;
			}
		}

		public void OnGameStartClick()
		{
		}


		/// <summary>
		/// Searches by UserData.curSelectGunship and falls back to position 0 when no entry
		/// matches; the chosen entry's name is tinted with selectGunshipLabelColor[1].
		/// </summary>
		public void FirstSelectGunship(int index)
		{
			int select = 0;
			for(var i = 0; i < _gunships._gunshipsList.Count; ++i)
			{
				if(_gunships._gunshipsList[i].gunshipIndex == Singleton<UserData>.instance.curSelectGunship)
				{
					select = i;
					break;
				}
			}

            _gunships._gunshipsList[select]._nameText.color = selectGunshipLabelColor[1];
			LoadGunship(select);
		}

		/// <summary>
		/// index is a scroll list position. The order of steps matters: the old entry's button is
		/// reset before _iCurSelectIndex moves, and the new entry is marked down afterwards.
		/// </summary>
		public void LoadGunship(int index)
		{
			GunshipModelManager._instance.ClearGunship();

            if (_iCurSelectIndex >= 0 && _iCurSelectIndex < _gunships._gunshipsList.Count)
            {
                _gunships._gunshipsList[_iCurSelectIndex].ChangeButtonSprite(EButtonState.normal);
            }
            Singleton<UserData>.instance.curSelectGunship = _gunships._gunshipsList[index].gunshipIndex;
            _iCurSelectIndex = index;
            GunshipModelManager._instance.LoadGunship(_gunships._gunshipsList[index]._playerUnitData.MobileResourcePath);
            UnitElem unit = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, _gunships._gunshipsList[index]._playerUnitData.PlayerUnitIndex);
            // A unit that is not in the inventory is shown with no weapons.
            List<WeaponElem> weaponList = unit != null ? Singleton<InventoryManager>.instance.GetEquipWeaponList(unit.ItemSN) : new List<WeaponElem>();
            for (int i = 0; i < weaponList.Count; i++)
            {
                WeaponElem weapon = weaponList[i];
                GunshipModelManager._instance.AttachWeapon(weapon);
            }


			_gunshipGauge.SetGunshipIndex(_gunships._gunshipsList[index]._playerUnitData.PlayerUnitIndex);
			gunshipName.text = _gunships._gunshipsList[index]._nameText.text;
			gunshipDesc.text = Singleton<TableManager>.instance.language.GetLanguage(_gunships._gunshipsList[index]._playerUnitData.UnitInfo);

			_gunships._gunshipsList[_iCurSelectIndex].ChangeButtonSprite(EButtonState.down);

			_imageClass.sprite = FrontEndUI.instance._imageClass[_gunships._gunshipsList[index]._playerUnitData.UnitClass - 1];
		
		
		
			
			//의장
			List<WeaponBaseGroupData> GroupList = _gunships._gunshipsList[index]._playerUnitData.GetWeaponBaseGroupDataList();
		
			//무기 칸 
			for (int j = 0; j < _imageWeapon.Length; j++)
			{
				// Every weapon slot is first reset to one shared sprite, so slots beyond this
				// unit's groups do not keep icons from the previous unit.
				_imageWeapon[j].sprite = FrontEndUI.instance._imageWeaponS[16];
			}
			
			//실제무장 ui보여줌
			for (int j = 0,count = GroupList.Count; j < count; j ++ )
			{
				// Group j fills slot j with the hangar icon of its first weapon, and empty groups
				// keep the reset sprite. There must be no more groups than slots.
				if(GroupList[j].WeaponIndexs.Count > 0)
				{
					WeaponBaseData weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(GroupList[j].WeaponIndexs[0]);
					_imageWeapon[j].sprite = FrontEndUI.instance._imageWeaponS[weaponData._iHangar_Icon];
				}
			}
			
			//스페셜무장
			if (_spWeaponDefault == null)
			{
				_spWeaponDefault = new Sprite[_imageSpWeapon.Length];
				for (int j = 0; j < _imageSpWeapon.Length; j++)
				{
					_spWeaponDefault[j] = _imageSpWeapon[j].sprite;
				}
			}
			for (int j = 0; j < _imageSpWeapon.Length; j++)
			{
				_imageSpWeapon[j].sprite = _spWeaponDefault[j];
			}
			// Slot 1 gets the radar icon, and slot 0 below gets the engine icon, each only when
			// the unit lists at least one.
			if (_gunships._gunshipsList[index]._playerUnitData.RadarIndexs.Count > 0)
			{
				// Special slots are restored to their first sprites above, so icons from an
				// earlier gunship do not remain.
				_imageSpWeapon[1].sprite = FrontEndUI.instance._imageSpWeapon[1];
			}
		
			if (_gunships._gunshipsList[index]._playerUnitData.EngineIndexs.Count > 0)
			{
				_imageSpWeapon[0].sprite = FrontEndUI.instance._imageSpWeapon[0];
			}
			
			var lv = Singleton<UserData>.instance.Unit.GetLevel(_gunships._gunshipsList[index]._playerUnitData.PlayerUnitIndex);
			// The level badge is hidden for units not in the inventory or at level 0; otherwise it
			// is shown with _imageLevel[lv].
			if (Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>(EItemType.Unit, _gunships._gunshipsList[index]._playerUnitData.PlayerUnitIndex) == null || lv == 0)
			{
				// 갖고있지 않으면 강화LV를 표시하지 않음
				if (_imageLevel.gameObject.activeSelf)
				{
					_imageLevel.gameObject.SetActive(false);
				}
			}
			else
			{
				//갖고 있는 기체인데 레벨이 없으면 레벨 표시
				if (!_imageLevel.gameObject.activeSelf)
				{
					_imageLevel.gameObject.SetActive(true);
				}
				
				_imageLevel.sprite = FrontEndUI.instance._imageLevel[lv];
			}
			
			
			// Tier is shown with two digits, so rank 3 shows 03.
			_textTier.text = string.Format("{0:00}",_gunships._gunshipsList[index]._playerUnitData.UnitTierRank);
			

			//개조가능여부 표시 칸에 개조아이콘(Icon:18)을 표시합니다.
			UnitElem unitElemData=Singleton<UserData>.instance.Unit.Find(_gunships._gunshipsList[index]._playerUnitData.PlayerUnitIndex);
			// The upgrade mark replaces the level sprite even when the badge was hidden above, so
			// it is seen only while the badge is active.
			if (unitElemData != null && unitElemData.UpgradeIndex > 0)
			{
				_imageLevel.sprite = FrontEndUI.instance._imageUpgradeMark;
			}
			
		}

		/// <summary>
		/// Cached lookup with a scene search as fallback; OnDestroy clears the cache.
		/// </summary>
		public static SelectGunshipUI instance
		{
			get
			{
				if (null == _Instance)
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

		public void ScrollValueChange()
		{
		}

	

		

	}
}
