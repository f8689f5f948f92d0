/*
 * Shows one usable item as a toggle with a name, a count and equip text. SetData rebuilds the
 * toggle's listeners on each call. An owned item toggles equipping through ToggleChange, which
 * informs the mission setting menu, while an item with zero count sends any toggle change to
 * _goShop. Every non-empty slot also plays a click sound when switched on, and OnPress forwards
 * presses with the stored index to _onPress.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Item_SpecialItemSlot : MonoBehaviour
	{
		[SerializeField]
		Inspactor _inspactor = new Inspactor();
		private int itemIndex;
		public Action<bool,int,Transform> _onPress;
		public Action _goShop;
		public void SetData(int itemIndex, string itemName, int itemCount, int icon)
		{
			this.itemIndex = itemIndex;
			// Index 0 is the empty slot. Listeners are removed before isOn is reset so the reset
			// fires no callbacks, and the toggle is hidden behind the no-item image.
			if (itemIndex == 0) {
				_inspactor._itemToggle.onValueChanged.RemoveAllListeners();
				_inspactor._itemToggle.isOn = false;
				_inspactor._countText.text = string.Empty;
				_inspactor._itemIcon.enabled = false;
				_inspactor._itemNameText.text = string.Empty;
				_inspactor._equipText.text = string.Empty;
				_inspactor._itemToggle.isOn = false;
				_inspactor._itemToggle.gameObject.SetActive(false);
				_inspactor._noItemImage.enabled = true;
				_inspactor._noUseText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_No_Use);
				return;
			}
			_inspactor._noItemImage.enabled = false;
			_inspactor._noUseText.text = string.Empty;
			// Clearing first keeps repeated SetData calls from piling up listeners from earlier
			// data.
			_inspactor._itemToggle.onValueChanged.RemoveAllListeners();
			_inspactor._itemToggle.gameObject.SetActive(true);
			_inspactor._itemToggle.isOn = false;
			_inspactor._itemIcon.enabled = true;
			_inspactor._itemNameText.text = itemName;
			_inspactor._countText.text = "x" + itemCount.ToString();

			if (itemCount == 0) {
				_inspactor._equipText.text = string.Empty;
				// With none owned, turning the toggle on or off goes to the shop instead of
				// equipping.
				_inspactor._itemToggle.onValueChanged.AddListener((bool on) =>
				{
					_goShop();
				});
				// Out-of-stock icons sit three entries after the owned icon for the same icon
				// value.
				_inspactor._itemIcon.sprite = UIManager.instance._uiResources._spriteEquipItemIcon[icon + 3 ];
				_inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(103414);
			}
			else {
				_inspactor._itemToggle.onValueChanged.AddListener((on) => ToggleChange(on));
				_inspactor._itemIcon.sprite = UIManager.instance._uiResources._spriteEquipItemIcon[icon];
				// isOn was reset above, so a freshly set slot starts with the plain equip text.
				if(_inspactor._itemToggle.isOn)
				{
					_inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Equip_ING);
				}else{
					_inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Equip);
				}
			}
			_inspactor._itemToggle.onValueChanged.AddListener((bool on) =>
			{
				if (on) {
					OnClickSound();
				}
			});
		}

		void OnClickSound()
		{
			UIManager.instance._uiResources._click.OncePlay();
		}
		public void OnPress(bool press)
		{
			_onPress(press, itemIndex, transform);
		}

		private void ToggleChange(bool isOn)
		{
			if (isOn) {
				_inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Equip_ING);
			} else {
				_inspactor._equipText.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Equip);
			}
			TSingleton<ContentsManager>.instance._missionSettingMenuUI.ActiveItem(itemIndex, isOn);
		}
		[Serializable]
		public class Inspactor
		{
			public ToggleCustom _itemToggle;
			public Text _countText;
			public Text _itemNameText;
			public Text _equipText;
			public Image _itemIcon;
			public Image _noItemImage;
			public Text _noUseText;
		}
	}
}
