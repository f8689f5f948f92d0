/*
 * Shows one reward as an icon with an optional count and reports presses to the owner through
 * _onPress. SetItem stores the reward type and a value that OnPress later passes on, so it must
 * run before any press, and _onPress must be assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_RewardSlot : MonoBehaviour
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		private int _value;
		private EItemType _awardType = EItemType.Dollar;
		public Action<bool, EItemType, int, Transform> _onPress;
		public void SetItem(EItemType awardType, int itemIndex, int value)
		{
			_awardType = awardType;
			// A non-positive index marks an empty slot, except for Dollar and Gold, whose index is
			// not used. The slot is blanked and made unclickable.
			if (itemIndex <= 0 && awardType != EItemType.Dollar && awardType != EItemType.Gold)
			{
				_value = itemIndex;
				_inspactor._rewardIcon.enabled = false;
				_inspactor._rewardButton.interactable = false;
				_inspactor._rewardCount.text = string.Empty;
				return;
			}
			// Weapons report their table index on press, and other types report the amount.
			if (awardType == EItemType.Weapon) {
				_value = itemIndex;
			} else {
				_value = value;
			}
			
			_inspactor._rewardIcon.enabled = true;
			_inspactor._rewardButton.interactable = true;

			switch (awardType) {
				case EItemType.Dollar:
					_inspactor._rewardIcon.sprite = UIManager.instance._uiResources._spriteRewardDollar;
					break;
				case EItemType.Gold:
					Debug.LogError("Gold 는 보상으로 지급 되어서는 안됩니다. 보상 확인해주세요.");
					_inspactor._rewardIcon.sprite = UIManager.instance._uiResources._spriteRewardDollar;
					break;
				case EItemType.Weapon:
					var weaponTable = Singleton<TableManager>.instance.weaponbasetable.FindIndex(itemIndex);
					_inspactor._rewardIcon.sprite = UIManager.instance._uiResources.GetWeaponSmallSprite(2, weaponTable._iHangar_Icon);
					break;
				// Any other type is blanked like an empty slot, although _value has already been
				// set above.
				default:
					_inspactor._rewardIcon.enabled = false;
					_inspactor._rewardButton.interactable = false;
					_inspactor._rewardCount.text = string.Empty;
					return;
			}
			// An amount of 5 shows "x5", and an amount of 1 or less shows nothing.
			if (value > 1)
			{
				_inspactor._rewardCount.text = "x" + value.ToString();
			}
			else
			{
				_inspactor._rewardCount.text = string.Empty;
			}
		}
		public void OnPress(bool press)
		{
			_onPress(press,_awardType,_value,transform);
		}
		[Serializable]
		public class Inspactor
		{
			public Button _rewardButton;
			public Image _rewardIcon;
			public Text _rewardCount;
		}
	}
}
