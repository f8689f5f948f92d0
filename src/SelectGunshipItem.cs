/*
 * Fills one entry of the gunship scroll list from a unit table row: level or upgrade badge, class
 * and tier, localized model and unit name, icon, and position by scroll index. Pressing the entry
 * sends its scroll index back through the SeleteGunship delegate given to Init, and the owning
 * screen swaps the button sprite to mark the selection.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class SelectGunshipItem : MonoBehaviour
	{
		public int index;
		public Text _nameText;

		public Image gunshipIcon;
		public Image gunshipIconLevel;
		public Image _gunshipClass;
		public Text _gunshipTier;
		public int gunshipIndex;
		public PlayerUnitData _playerUnitData;
		public SeleteGunship loadGunship;

		public Image _pvpSelectIcon;

		/// <summary>
		/// A null row leaves the item untouched. The FrontEndUI sprite arrays must be large enough
		/// for the unit's level, Icon and UnitClass - 1, so class 1 uses element 0.
		/// </summary>
		public void Init(PlayerUnitData playerData, int scrollIndex, SeleteGunship delFunction)
		{
			if (playerData == null)
			{
				return;
			}

			_playerUnitData = playerData;
			gunshipIndex = _playerUnitData.PlayerUnitIndex;
			index = scrollIndex;
			loadGunship = delFunction;
			
			
			if(_playerUnitData != null)
			{
				//기체강화 관련 표시
				int level = Singleton<UserData>.instance.Unit.GetLevel(_playerUnitData.PlayerUnitIndex);
				// Level 0 hides the level badge; any other level picks _imageLevelS[level] but
				// does not show a badge hidden earlier.
				if (level == 0)
				{
					if (gunshipIconLevel.gameObject.activeSelf)
					{
						gunshipIconLevel.gameObject.SetActive(false);
					}
				}
				else
				{
					//LEVEL	
					gunshipIconLevel.sprite = FrontEndUI.instance._imageLevelS[level];
				}
				
				//creatively upgrade 개조가능여부 표시 
				UnitElem unitElemData = Singleton<UserData>.instance.Unit.Find(_playerUnitData.PlayerUnitIndex);
				// The upgrade mark replaces the level sprite whenever UpgradeIndex is positive.
				if (unitElemData.UpgradeIndex > 0)
				{
					gunshipIconLevel.sprite = FrontEndUI.instance._imageUpgradeMark;
				}
				
				
				//class 아이콘 세팅
				_gunshipClass.sprite = FrontEndUI.instance._imageClass[_playerUnitData.UnitClass - 1];
				_gunshipTier.text = _playerUnitData.UnitTierRank.ToString();
				
				//modelName +기체이름
				string modelName = Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.ModelNum);
				string gunshipName = Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.UnitName);
				string title = Singleton<TableManager>.instance.language.GetLanguage(_playerUnitData.ModelNum);
				_nameText.text = string.Format("{0} {1}",modelName,gunshipName);
				
				// 기체 아이콘 변경
				gunshipIcon.sprite = FrontEndUI.instance._imageGunshipIcon[_playerUnitData.Icon];
			}	
			
            //ui 추가
            RectTransform rect = GetComponent<RectTransform>();
            // Entries are laid out by index at x = 40 + index × 260, so index 2 sits at 560, with
            // y fixed at 10.
            if (null != rect)
                rect.anchoredPosition = new Vector2(40 + (index * 260), 10);

            if (_playerUnitData != null)
            {
                gunshipIndex = _playerUnitData.PlayerUnitIndex;
            }

            SetPvpSelectIcon(false);
        }



		/// <summary>
		/// Passes the scroll position, not the unit index, to the delegate.
		/// </summary>
		public void OnSelectGunship()
		{
			loadGunship((int) index);
		}
		
	    
		/// <summary>
		/// down shows the button's highlighted sprite and normal its disabled sprite; any other
		/// state leaves the image unchanged.
		/// </summary>
		public void ChangeButtonSprite(EButtonState state)
		{
			switch (state)
			{
				case EButtonState.down:
					GetComponent<Image>().sprite = GetComponent<Button>().spriteState.highlightedSprite;
					break;
				case EButtonState.normal:
					GetComponent<Image>().sprite = GetComponent<Button>().spriteState.disabledSprite;
					break;
			}
		}

		public void SetPvpSelectIcon(bool select)
		{
		    if(select)
            {
                _pvpSelectIcon.enabled = (true);
            }
            else
            {
                _pvpSelectIcon.enabled = (false);
            }
        }

	}
}

//END of file.
