/*
 * Drives the inventory side panel for one selected module card. Start loads a card-information
 * panel, then Clear shows the empty state: grey label, Equip disabled, UnEquip hidden and Refund
 * disabled. OnSetData shows a selected slot's card and swaps Equip for UnEquip by UnitSN.
 * Equipping and unequipping change UnitSN on the item data, then update and save user data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


namespace TELRATO
{
	public class PartnerCardInventory : MonoBehaviour
	{    
		#region Private Fields
		private PartnerCardInformation	_pPartCardInformation;
		private PartnerCardSlot			_pCurrentSlot;

		/// <summary>
		/// Selected card's item data; null means nothing is selected, and OnEquip and OnRefund then
		/// do nothing.
		/// </summary>
		private ModuleItemElem	_CardElem;

		#endregion

		#region Public Properties
		public PartnerCardSlot CardSlot
		{
			get
			{
				return _pCurrentSlot;
			}
		}
		#endregion

		#region Public Fields
		public RectTransform	_rtCardInformation;
		public Button			_btnCardRefund;
		public Button			_btnCardEquip;
		public Text				_txtEquip;
		public Button			_btnCardUnEquip;
		public PartnerSlotMgr	_pslotMgr;
		#endregion

		#region "Monobehaviour"
		public void Start()
		{

			GameObject pCardInformation = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/FE/Partner/CardInfomation", true, true);
			_pPartCardInformation = pCardInformation.GetComponent<PartnerCardInformation>();
			_pPartCardInformation.transform.SetParent(_rtCardInformation.transform);
			var rtinfo = _pPartCardInformation.gameObject.GetComponent<RectTransform>();
			rtinfo.anchoredPosition = new Vector3(2, -5, 0);
			rtinfo.localScale = Vector3.one;

			Clear();
		}
		#endregion

		#region Public Methods
		public void OnOpen()
		{
			gameObject.SetActive(true);
			// Skipping Clear until Start has loaded the panel avoids touching it while still null.
			if (_pPartCardInformation != null)	Clear();
		}

		public void OnSetData(PartnerCardSlot slot)
		{
			if (_pPartCardInformation == null || slot == null)	return;

			_pCurrentSlot = slot;
			_CardElem = slot.CardData;

			_pPartCardInformation.gameObject.SetActive(true);
			_pPartCardInformation.SetCardInformation(_CardElem, EModuleUIType.Inventory);

			// A non-zero UnitSN is the serial number of the unit carrying the card; 0 means
			// unattached.
			_pPartCardInformation.Equiped = (slot.CardData.UnitSN != 0 ? true : false);

			UpdateButtonState();

			// Clear disabled Refund, and UpdateButtonState only swaps its sprite, so it is
			// re-enabled here.
			_btnCardRefund.enabled = true;
		}

		void UpdateButtonState()
		{
			var Equiped = _CardElem.UnitSN == 0 ? false : true;

			// Equip is shown only for an unattached card and UnEquip only for an attached one;
			// with UnitSN 0, Equip shows and UnEquip hides.
			if (_btnCardEquip.gameObject.activeSelf == Equiped)
				_btnCardEquip.gameObject.SetActive(!Equiped);
			_btnCardEquip.enabled = true;
			// Orange marks Equip as usable; Clear sets it back to grey.
			_txtEquip.color = new Color32(245, 164, 9, 255);	
			_btnCardEquip.image.sprite = _btnCardEquip.spriteState.highlightedSprite;

			_btnCardRefund.image.sprite = _btnCardRefund.spriteState.highlightedSprite;

			if (_btnCardUnEquip.gameObject.activeSelf != Equiped)	_btnCardUnEquip.gameObject.SetActive(Equiped);	
		}

		public void Clear()
		{
			_CardElem = null;

			_pPartCardInformation.Clear();
			_pPartCardInformation.gameObject.SetActive(false);
			_txtEquip.color = new Color32(130, 130, 130, 255);
			if (!_btnCardEquip.gameObject.activeSelf)			_btnCardEquip.gameObject.SetActive(true);
			if (_btnCardUnEquip.gameObject.activeSelf)			_btnCardUnEquip.gameObject.SetActive(false);
			_btnCardEquip.enabled = false;
			_btnCardEquip.image.sprite = _btnCardEquip.spriteState.disabledSprite;
			_btnCardRefund.enabled = false;
			_btnCardRefund.image.sprite = _btnCardRefund.spriteState.disabledSprite;
		}

		public void OnEquip()
		{

			if (_CardElem == null)
			{
				return;
			}

			// Nothing changes when no gunship is selected.
			UnitElem selectedGunship = NewSelectGunshipUI.instance.GetCurrentGunshipUnitData();

			if (selectedGunship != null)
			{
				var selectedUnitItemSN = selectedGunship.ItemSN;
				ModuleItemElem currentEquipModule = null;

				// Finds the module already on that gunship by matching its ItemSN against each
				// module's UnitSN; the first match is used.
				List<ItemContext> itemlist = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Module);
				foreach (var item in itemlist)
				{
					var itemElem = item.ItemInfo as ModuleItemElem;
					if (selectedUnitItemSN == itemElem.UnitSN)
					{
						currentEquipModule = itemElem;
						break;
					}
				}

				if( currentEquipModule != null)
				{
					_pslotMgr.SetEquipState(currentEquipModule, false);

					if (currentEquipModule.ItemSN == _CardElem.ItemSN) return;
					// Detaching the previous card first means moving unit 7 from card A to card B
					// sets A to 0 and then B to 7.
					currentEquipModule.UnitSN = 0;
				}

				_pPartCardInformation.Equiped = true;
				_CardElem.UnitSN = selectedUnitItemSN;
				// The change is written to user data and saved before the slot list and buttons
				// are updated to match.
				Singleton<UserData>.instance.UpdateModule();
				Singleton<UserData>.instance.OnSave();
				_pslotMgr.SetEquipState(_CardElem, true);

				UpdateButtonState();
				Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, "Equiped");
			}		
		}

		/// <summary>
		/// Popup-callback form of equipping: value must be the ModuleItemElem to attach, the
		/// gunship comes from UserData's current selection, and only data changes, not slots or
		/// buttons.
		/// </summary>
		public void CallBackEquipCard(bool ret, object value)
		{
			if (ret == false)
				return;
			
			var _EquipedModuleData = (ModuleItemElem)value;


			UnitElem selectedGunship = Singleton<UserData>.instance.Unit.Find(Singleton<UserData>.instance.curSelectGunship);
		
			var selectedUnitItemSN = selectedGunship.ItemSN;
			ModuleItemElem currentEquipModule = null;

			List<ItemContext> itemlist = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Module);
			foreach (var item in itemlist)
			{
				var itemElem = item.ItemInfo as ModuleItemElem;
				if (selectedUnitItemSN == itemElem.UnitSN)
				{
					currentEquipModule = itemElem;
					break;
				}
			}


			if (currentEquipModule != null)
			{
				// Choosing the card already on the unit leaves everything as it is.
				if (currentEquipModule.ItemSN == _EquipedModuleData.ItemSN)
					return;

				// 현재 기물 해제
				currentEquipModule.UnitSN = 0;
			}
			// 선택한 기물 장착
			_EquipedModuleData.UnitSN = selectedUnitItemSN;

			Singleton<UserData>.instance.UpdateModule();
			Singleton<UserData>.instance.OnSave();
		}


		public void OnUnEquip()
		{
			// Unequipping happens only after a Yes answer, in CallBackUnEquipCard.
			Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, EStrIndex.Module_UnEquip_No_Buff, CallBackUnEquipCard);
		}

		public void CallBackUnEquipCard(bool ret, object value)
		{
			if (!ret)	return;

			// Only a still-attached card is changed and saved; the slot is reset to Normal and the
			// panel cleared in both cases.
			if (_CardElem.UnitSN != 0)
			{
				_CardElem.UnitSN = 0;

				Singleton<UserData>.instance.UpdateModule();
				Singleton<UserData>.instance.OnSave();
				Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, "UnEquiped", null, null);
			}
			_pCurrentSlot.Equiped = false;
			_pCurrentSlot.SetSlotState(ESlotState.Normal);
			Clear();
		}

		public void OnRefund()
		{
			if (_CardElem == null)	return;

			// Attached cards can't be sold and selling needs an online session; only then is the
			// Yes/No confirmation raised.
			if (_CardElem.UnitSN != 0)
			{
				Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_Equiped_Cant_Sell);
			}
			else if (Singleton<UserData>.instance.Online)
			{
				Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, EStrIndex.Module_Sell_Question, CallBackRefund);
			}
			else
			{
				Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_Sell_Cant_Offline);
			}
		 
		}

		public void CallBackRefund(bool ret, object value)
		{
			if (ret == false)
				return;
		}

		public void OnClose()
		{
			gameObject.SetActive(false);
		}

		#endregion
	}
}
