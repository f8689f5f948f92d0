/*
 * Drives the buy screen for the gunship held in the tree UI's selectPlayerUnitIndex. UpdateData
 * finds the matching tree slot and sets the buy button state, the info panel and the price from
 * the tree table. Buying checks the balance of the price currency, asks for confirmation, and on
 * yes creates the unit item, rebuilds the tree and top menu, deducts the price, animates the
 * dollar counter and saves user data. Page up and page down go to the select UI's arrows, which
 * call UpdateData here again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace TELRATO.Contents.UI
{
	public class GunshipBuyUI : TELRATO.UI.Base<Panel_GunshipBuy>
	{		
		/// <summary>
		/// Key of the chosen entry in _gunshipTreeItems, reused as the row key into
		/// playerUnitTreeTable; UpdateData sets it and the purchase path reads it.
		/// </summary>
		int index;
		public GunshipBuyUI()
		{
			panelName = "ui_Panel_GunshipBuy";
			panelVRName = "ui_Panel_GunshipBuy_CURVED";
		}

		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			
			_panel._onBuyBtn -= OnBuyBtn;
			_panel._onBuyBtn += OnBuyBtn;
			
			_panel._onBuyAllPackage -= OnBuyAllPackage;
			_panel._onBuyAllPackage += OnBuyAllPackage;

			_panel.GoLastSibling();
		}

		public override void Show()
		{						
			base.Show();
			
			if(_panel == null)
			{
				return;
			}	
			
			UpdateData();
		}
			
		public void UpdateData()
		{
			// Reset first, so index stays 0 when no slot matches and the fallback branch does not
			// apply.
			index = 0;
			foreach(KeyValuePair<int, Item_GunshipTreeSelectSlot> unit in TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems)
			{
				if(unit.Value._gunshipIndex == TSingleton<ContentsManager>.instance._gunshipTreeUI.selectPlayerUnitIndex)
				{
					_panel.SetButton(unit.Value.haveState);					
					
					TSingleton<ContentsManager>.instance._gunshipInfoUI.SetInfoByIndex(unit.Value._gunshipIndex);
					TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(unit.Value._gunshipIndex);
					index = unit.Key;
					
					PlayerUnitTreeData unitTree = Singleton<TableManager>.instance.playerUnitTreeTable.GetData(index);
					_panel.SetPrice((EItemType)unitTree.PriceKind, unitTree.PriceValue);
					break;
				}
				else if(TSingleton<ContentsManager>.instance._gunshipTreeUI.selectPlayerUnitIndex == 0)
				{
					_panel.SetButton(unit.Value.haveState);					
					
					TSingleton<ContentsManager>.instance._gunshipInfoUI.SetInfoByIndex(unit.Value._gunshipIndex);
					TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(unit.Value._gunshipIndex);
					index = unit.Key;
					break;
				}
			}
		}
		
		public void OnBuyAllPackage()
		{
			TSingleton<ContentsManager>.instance._purchaseUI.Show();
			TSingleton<ContentsManager>.instance._purchaseUI.SetActiveNoticeUI( false );
			TSingleton<ContentsManager>.instance._purchaseUI.SetActivePurchaseUI( true );
			_panel.HidePackageButton();		
		}
		
		public void OnBuyBtn()
		{
			PlayerUnitTreeData unit = Singleton<TableManager>.instance.playerUnitTreeTable.GetData(index);
			
			// Reads the balance of the currency named by PriceKind, so the check follows whatever
			// currency the row is priced in.
			int dollar = Singleton<InventoryManager>.instance.GetMoney((EItemType)unit.PriceKind).ItemValue;
			int price = unit.PriceValue;
			
			// An equal balance passes: a balance of 500 against a price of 500 continues to the
			// purchase.
			if(dollar < price)
			{
				TSingleton<ContentsManager>.instance._systemMsgUI.Message(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Popup_ShortDollar));	
				return;
			}

			int unitIndex = TSingleton<ContentsManager>.instance._gunshipTreeUI.selectPlayerUnitIndex;
			// Same fallback as UpdateData: with no explicit choice, the gunship of the slot whose
			// key UpdateData stored in index is bought.
			if(unitIndex == 0)
			{
				unitIndex = TSingleton<ContentsManager>.instance._gunshipTreeUI._gunshipTreeItems[index]._gunshipIndex;
			}
			OnClickGunshipBuy(unitIndex);
		}
		
		void GetUnit(int gunshipInde)
		{			
			PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(gunshipInde);
			if(data != null)
			{
				AnalysisController.instance.LogEvent("purchased","helicopter purchased",Singleton<TableManager>.instance.language.GetLanguage(data.UnitName),1);
			}
			
			Singleton<ItemManager>.instance.CreateItem(EItemType.Unit, 1, 0, gunshipInde, 0, 0);	
			
			// Without setting _isReset, UpdateTree returns at once; the rebuild refills
			// listTreeUnitIndex after the new item exists.
			TSingleton<ContentsManager>.instance._gunshipTreeUI._isReset = true;
			TSingleton<ContentsManager>.instance._gunshipTreeUI.UpdateTree();
			TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.UpdateMenu();
							
			// Runs after the rebuild so the buy button shows the new ownership; it also reassigns
			// index, which the price lookup below then reads.
			UpdateData();
			
			TSingleton<ContentsManager>.instance._systemMsgUI.Message(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_GunshipGetComplete));		

			PlayerUnitTreeData unit = Singleton<TableManager>.instance.playerUnitTreeTable.GetData(index);
			
			// Dollar totals are read before and after the deduction to drive the counter
			// animation.
			int prevDollarValue = Singleton<InventoryManager>.instance.GetDollar();
			Singleton<InventoryManager>.instance.RemoveMoney((EItemType)unit.PriceKind, unit.PriceValue);
			int currDollarValue = Singleton<InventoryManager>.instance.GetDollar();
			TSingleton<ContentsManager>.instance._userInfoUI.AnimationDollar(prevDollarValue, currDollarValue);
									
			if(TSingleton<ContentsManager>.IsExist())
			{
				TSingleton<ContentsManager>.instance._userInfoUI.UpdateProperty();
			}
			
			// Saving comes last, after the item is created and the money removed.
			Singleton<UserData>.instance.OnSave();
		}
		
		protected void OnClickGunshipBuy(int gunshipInde)
		{			
			StringBuilder strBuy = new StringBuilder();				
			PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(gunshipInde);
			strBuy.Append(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.GunshipBuy_GunghipBuy));
			
			// The purchase happens only inside the callback when the answer is yes; the dialog
			// icon is taken from _spriteGunshipIcon at the unit's Icon value.
			TSingleton<ContentsManager>.instance._messageBoxUI.MessageBoxYesNo(null, strBuy.ToString(),
			(bool result) => 
			{
				if( result )
				{			
					GetUnit(gunshipInde);										
				}
			}, UIManager.instance._uiResources._spriteGunshipIcon[data.Icon]);	
		}
		
		/// <summary>
		/// Does nothing until the panel has been loaded.
		/// </summary>
		public void CheckPurchaseUI()
		{
			if( !IsLoaded() )
				return;

			UpdateData();
		}
		
		public override void OnLast()
		{
			base.OnLast();						
			TSingleton<CommandManager>.instance.UIInput(false, true, false);
		}
		
		public override bool OnOK()
		{			
			return true;
		}

		public override bool OnBack()
		{
			// Back returns the lobby to the tree view and reports false.
			base.OnBack();
			
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.gunshipTree);
			return false;
		}
		public override bool OnPageDown()
		{
			// Page down moves to the previous gunship through the left arrow and page up to the
			// next through the right arrow.
			TSingleton<ContentsManager>.instance._gunshipBuySelectUI.OnLeftBtn();
			return base.OnPageDown();
		}
		public override bool OnPageUp()
		{
			TSingleton<ContentsManager>.instance._gunshipBuySelectUI.OnRightBtn();
			return base.OnPageUp();
		}
	}
}
