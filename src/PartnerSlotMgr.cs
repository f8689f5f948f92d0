/*
 * Builds and lays out the horizontal strip of slots for the partner card screens. OnOpen clears
 * the strip and refills it for the mode: the inventory and enchant modes clone a card slot per
 * owned module, and the shop mode clones a pack slot per shop-table row, each click routed to
 * OnSelect with the slot's list position. UpdatePosition places the slots left to right from the
 * template size plus a fixed gap. The sort methods reorder the same list and lay it out again, and
 * side panels report equip or enchant changes through SetEquipState and SetEnchantState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO {
	public class PartnerSlotMgr : MonoBehaviour {
		#region "Private Field"

		/// <summary>
		/// Mode of the current strip; OnSelect and UpdateList branch on it, so it must match what
		/// OnOpen built.
		/// </summary>
		private EModuleUIType ePartnerUIType = EModuleUIType.Inventory;
		private List<PartnerSlotBase>	_listCard = new List<PartnerSlotBase>();
		/// <summary>
		/// Sort state per key, also used as an index into _spriteButtonState for each button's
		/// icon; Clear resets grade to Asc and index to None.
		/// </summary>
		public ESortState _eSortStateGrade = ESortState.Asc;
		public ESortState _eSortStateIndex = ESortState.Desc;

		/// <summary>
		/// Read from the template slot in Start; before that they are 0 and slots would be spaced
		/// by the gap alone.
		/// </summary>
		float nSlotWidth;
		float nSlotHeight;
		float nSpace = 14;
		/// <summary>
		/// Panel position captured in Start and restored on every rebuild and layout, so the strip
		/// scrolls back to its start.
		/// </summary>
		Vector2 _vDefalutPos = Vector2.zero;
		#endregion

		#region Public Field
		public RectTransform              _rtfItemPanel;
		public PartnerCardSlot            _OrgCardSlot;
		public PartnerPackSlot            _OrgPackSlot;

		public PartnerCardInventory       _pPartnerCardInventory;
		public PartnerCardEnchant         _pPartnerCardEnchant;
		public PartnerCardShop            _PartnerCardShop;

		public Toggle                               _FirstToggle;

		public Button                               _btnGradeSorting;
		public Button                               _btnIndexSorting;
		public Sprite[]                             _spriteButtonState;
		#endregion
		#region Unity Engine Methods
		void Start()
		{
			RectTransform orgRt = _OrgCardSlot.GetComponent<RectTransform>();
			if (orgRt != null)
			{
				nSlotWidth = orgRt.sizeDelta.x;
				nSlotHeight = orgRt.sizeDelta.y;
			}

			_vDefalutPos = _rtfItemPanel.anchoredPosition;
		}
		#endregion

		#region Public Methods

		public void OnOpen(EModuleUIType type)
		{
			Clear();
			ePartnerUIType = type;

			switch (type)
			{
			case EModuleUIType.Inventory:
			{
				// -1 stands for no selected gunship, so no card is pre-selected.
				long EquipedItemSN = -1;

				UnitElem selectedGunship = NewSelectGunshipUI.instance.GetCurrentGunshipUnitData();
				if (selectedGunship != null)
				{
					EquipedItemSN = selectedGunship.ItemSN;
				}

				int nIndex = 0;
				List<ItemContext> list = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Module);
				foreach (var item in list)
				{
					PartnerCardSlot pSlot = Instantiate<PartnerCardSlot>(_OrgCardSlot);
					pSlot.transform.SetParent(_rtfItemPanel.transform);

					ModuleItemElem elem = (ModuleItemElem)item.ItemInfo;

					pSlot.Index = nIndex;
					pSlot.SetCardData(elem, type);
					pSlot.OnSlotHandler = OnSelect;
					_listCard.Add(pSlot);

					// The module on the current gunship is pre-selected and shown in the inventory
					// panel.
					if (EquipedItemSN != -1 && elem.UnitSN == EquipedItemSN)
					{
						_pPartnerCardInventory.OnSetData(pSlot);
						pSlot.SetSlotState(ESlotState.Select);
					}

					nIndex ++;
				}
			}
			break;
			case EModuleUIType.Enchant:
			{
				int nIndex = 0;
				List<ItemContext> list = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Module);
				foreach (var item in list)
				{
					PartnerCardSlot pSlot = Instantiate<PartnerCardSlot>(_OrgCardSlot);
					pSlot.transform.SetParent(_rtfItemPanel.transform);

					ModuleItemElem elem = (ModuleItemElem)item.ItemInfo;

					pSlot.Index = nIndex;
					pSlot.SetCardData(elem, type);
					pSlot.OnSlotHandler = OnSelect;
					_listCard.Add(pSlot);
					nIndex++;
				}
			}
			break;
			case EModuleUIType.Shop:
			{
				int nIndex = 0;
				var list = Singleton<TableManager>.instance.moduleShopTable.List;
				foreach (var item in list)
				{
					PartnerPackSlot pSlot = Instantiate<PartnerPackSlot>(_OrgPackSlot);
					pSlot.transform.SetParent(_rtfItemPanel.transform);

					// Index is the slot's list position, which OnSelect uses to find it again;
					// UpdatePosition renumbers it after sorting.
					pSlot.Index = nIndex;
					pSlot.SetPackData(item.Value);
					pSlot.OnSlotHandler = OnSelect;
					_listCard.Add(pSlot);
					nIndex++;
				}
			}
			break;
			}
			// Index sorting is hidden in shop mode.
			_btnIndexSorting.gameObject.SetActive(ePartnerUIType != EModuleUIType.Shop ? true : false);

			UpdatePosition();

			if (!this.gameObject.activeSelf)
			{
				this.gameObject.SetActive(true);
			}
		}

		public void UpdateList()
		{
			// Rebuilds the whole strip, which also resets both sort states and drops any sort
			// order.
			OnOpen(ePartnerUIType);
		}

		private void Clear()
		{
			_eSortStateGrade = ESortState.Asc;
			_eSortStateIndex = ESortState.None;
			foreach (var iter in _listCard)
			{
				ResourceManager.ReturnObject(iter.gameObject);
			}
			_listCard.Clear();
			_rtfItemPanel.anchoredPosition = _vDefalutPos;
		}

		private void UpdatePosition()
		{
			// Each sort state's enum value picks the button sprite, so _spriteButtonState needs an
			// entry for every state used.
			_btnGradeSorting.image.sprite = _spriteButtonState[(int)_eSortStateGrade];
			_btnIndexSorting.image.sprite = _spriteButtonState[(int)_eSortStateIndex];

			PartnerSlotBase pCard = null;

			int size = _listCard.Count;
			for (int i = 0; i < size; i++)
			{
				pCard = _listCard[i];
				pCard.Index = i;

				RectTransform rt = pCard.GetComponent<RectTransform>();
				Vector2 vAnchoredPos = rt.anchoredPosition;
				// Slot i sits at (width + 14) * i; with width 100, the slot at i 2 is at x 228.
				vAnchoredPos.x = (nSlotWidth + nSpace) * i;
				vAnchoredPos.y = 0;
				rt.anchoredPosition = vAnchoredPos;
				rt.localScale = Vector3.one;
			}

			Vector2 vSize = Vector2.zero;
			// The panel width covers every slot plus a trailing gap: 3 slots of width 100 give
			// 342.
			vSize.x = (nSlotWidth + nSpace) * size;
			vSize.y = nSlotHeight;
			_rtfItemPanel.sizeDelta = vSize;
			_rtfItemPanel.anchoredPosition = _vDefalutPos;
		}

		public void OnClose()
		{
			gameObject.SetActive(false);
		}

		public void SetEquipState(ModuleItemElem data, bool bEquip)
		{
			if (data == null) return;

			foreach (var slot in _listCard)
			{
				// Casts each entry to PartnerCardSlot, so this applies to the card modes, and
				// stops at the first ItemSN match.
				PartnerCardSlot pSlot = (PartnerCardSlot)slot;
				if (pSlot.CardData.ItemSN == data.ItemSN)
				{
					pSlot.Equiped = bEquip;
					break;
				}
			}
		}

		public void SetEnchantState(ModuleItemElem data, bool bInserted)
		{
			if (data == null) return;

			foreach (var slot in _listCard)
			{
				PartnerCardSlot pSlot = (PartnerCardSlot)slot;
				if (pSlot.CardData.ItemSN == data.ItemSN)
				{
					pSlot.SetRegist(bInserted);
					// An inserted card shows the Attach state; removing it returns the slot to
					// Normal.
					pSlot.SetSlotState(bInserted ? ESlotState.Attach : ESlotState.Normal);
					break;
				}
			}
		}

		public void OnSelect(int index)
		{
			switch (ePartnerUIType)
			{
			case EModuleUIType.Inventory:
			{
				// index is the slot's current list position, as set by OnOpen or UpdatePosition.
				PartnerCardSlot pCardSlot = (PartnerCardSlot)_listCard[index];

				if (pCardSlot != null)
				{
					// The previous slot is set back to Normal before the new one is selected, so
					// only one slot shows Select.
					if (_pPartnerCardInventory.CardSlot != null)
					{
						_pPartnerCardInventory.CardSlot.SetSlotState(ESlotState.Normal);
					}

					_pPartnerCardInventory.OnSetData(pCardSlot);
					pCardSlot.SetSlotState(ESlotState.Select);
				}
			}
			break;
			case EModuleUIType.Enchant:
			{
				// Enchanting needs an online session; offline it only shows a message.
				if (!Singleton<UserData>.instance.Online)
				{
					Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, EStrIndex.Module_Enchant_Cant_OffLine);
					return;
				}

				PartnerCardSlot pCardSlot = (PartnerCardSlot)_listCard[index];

				if (pCardSlot != null)
				{
					_pPartnerCardEnchant.OnInsert(pCardSlot);
				}
			}
			break;
			case EModuleUIType.Shop:
			{
				PartnerPackSlot pPackSlot = (PartnerPackSlot)_listCard[index];
				if (pPackSlot)
				{
					if (_PartnerCardShop.PackSlot != null)
					{
						_PartnerCardShop.PackSlot.SetSlotState(ESlotState.Normal);
					}

					_PartnerCardShop.OnSetData(pPackSlot);
					pPackSlot.SetSlotState(ESlotState.Select);
				}
			}
			break;
			}
		}

		public void OnSortingIndex()
		{
			// Sorting by one key sets the other key's state to None, so its button shows that
			// sprite.
			_eSortStateGrade = ESortState.None;
			// The multiplier comes from the state before it flips: after Clear (index None) the
			// first press sorts descending and stores Asc, and the next sorts ascending and stores
			// Desc. List.Sort is not stable, so equal keys may change order.
			int iSorttype = (_eSortStateIndex == ESortState.Asc ? 1 : -1);

			_eSortStateIndex = _eSortStateIndex == ESortState.Asc ? ESortState.Desc : ESortState.Asc;
			_listCard.Sort(delegate (PartnerSlotBase a, PartnerSlotBase b)
					{
						return (a.CardIndex.CompareTo(b.CardIndex) * iSorttype);
					}
					);
			UpdatePosition();
		}

		public void OnSortingGrade()
		{
			_eSortStateIndex = ESortState.None;
			// After Clear grade is Asc, so the first press sorts ascending by CardGrade and stores
			// Desc.
			int iSorttype = (_eSortStateGrade == ESortState.Asc ? 1 : -1);

			_eSortStateGrade = _eSortStateGrade == ESortState.Asc ? ESortState.Desc : ESortState.Asc;
			_listCard.Sort(delegate (PartnerSlotBase a, PartnerSlotBase b)
					{
						return (a.CardGrade.CompareTo(b.CardGrade) * iSorttype);
					}
					);
			UpdatePosition();
		}

		public Toggle FirstToggleButton()
		{
			return _FirstToggle;
		}

		#endregion
	}
}
