/*
 * Steps a cursor left and right through the gunship indices in the tree top menu's
 * listTreeUnitIndex, clamping at both ends and disabling the arrow button at each end. Each move
 * previews that gunship, writes it into the tree UI's selectPlayerUnitIndex and has the buy UI
 * refresh from that shared value. Show places the cursor on the entry matching the current
 * selectPlayerUnitIndex, and Hide reloads the user's current gunship into the preview.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class GunshipBuySelectUI : TELRATO.UI.Base<Panel_GunshipBuySelect>
	{		
		/// <summary>
		/// Position inside listTreeUnitIndex, not a gunship index; it keeps its value between Show
		/// calls.
		/// </summary>
		int selectIndex = 0;		
		public GunshipBuySelectUI()
		{
			panelName = "ui_Panel_GunshipBuySelect";
			panelVRName = "ui_Panel_GunshipBuySelect_CURVED";
		}

		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			
			// Removing before adding leaves exactly one subscription even if the panel loads more
			// than once.
			_panel._onLeftBtn -= OnLeftBtn;
			_panel._onLeftBtn += OnLeftBtn;
			
			_panel._onRightBtn -= OnRightBtn;
			_panel._onRightBtn += OnRightBtn;
		}
		
		void MoveCursor(int delta)
		{
			selectIndex += delta;
			
			// With 5 entries, moving right from 4 gives 5, which is set back to 4; moving left
			// from 0 gives -1, which is set to 0.
			if(selectIndex >= TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Count)
			{
				selectIndex = TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Count-1;
			}
			else if(selectIndex < 0)
			{
				selectIndex = 0;
			}
			
			// The right arrow is off on the last entry and the left arrow on the first; with a
			// single entry both are off.
			if(selectIndex == TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Count-1)
			{
				_panel.SetEnableRightBtn(false);
			}
			else
			{
				_panel.SetEnableRightBtn(true);
			}
			
			if(selectIndex == 0)
			{
				_panel.SetEnableLeftBtn(false);
			}
			else
			{
				_panel.SetEnableLeftBtn(true);
			}			
			
			TSingleton<ContentsManager>.instance._gunshipSelectUI.LoadGunship(TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex[selectIndex]);
			
			
			// The buy UI's UpdateData reads selectPlayerUnitIndex, so the index must be written
			// before that call.
			TSingleton<ContentsManager>.instance._gunshipTreeUI.selectPlayerUnitIndex = TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex[selectIndex];
			TSingleton<ContentsManager>.instance._gunshipBuyUI.UpdateData();
		}
		
		public void OnLeftBtn()
		{
			MoveCursor(-1);
		}
		public void OnRightBtn()
		{
			MoveCursor(1);
		}
		
		public override void Show()
		{						
			base.Show();
			
			if(_panel == null)
			{
				return;
			}		
			_panel.GoFirstSibling();
			
			int i = 0;
			// If no entry matches, selectIndex keeps its previous value; if several match, the
			// last one wins.
			foreach(int index in TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex)
			{
				if(TSingleton<ContentsManager>.instance._gunshipTreeUI.selectPlayerUnitIndex == index)
				{
					selectIndex = i;	
				}
				i++;
			}	
			
			if(selectIndex == TSingleton<ContentsManager>.instance._gunshipTreeTopMenuUI.listTreeUnitIndex.Count-1)
			{
				_panel.SetEnableRightBtn(false);
			}
			else
			{
				_panel.SetEnableRightBtn(true);
			}
			
			if(selectIndex == 0)
			{
				_panel.SetEnableLeftBtn(false);
			}
			else
			{
				_panel.SetEnableLeftBtn(true);
			}
					
		}

		/// <summary>
		/// Reloads the gunship found in the inventory under curSelectGunship, replacing the preview
		/// the cursor last loaded.
		/// </summary>
		public override void Hide()
		{
			UnitElem unitElem = new UnitElem();
			Singleton<InventoryManager>.instance.FindItem<UnitElem>(Singleton<UserData>.instance.curSelectGunship, EItemType.Unit, ref unitElem);
			TSingleton<ContentsManager>.instance._gunshipSelectUI.LoadGunship(unitElem.ItemIndex);
			base.Hide();
		}
	}
}
