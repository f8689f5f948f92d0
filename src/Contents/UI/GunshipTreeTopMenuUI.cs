/*
 * Holds the ordered gunship indices of the tree, which the tree UI refills and the buy-select
 * cursor walks through. It also handles the top bar's back and mode buttons and its gold and
 * dollar display. Back goes from gunshipBuy to gunshipTree and from gunshipTree to the lobby, and
 * does nothing in any other mode.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.Languages;

namespace TELRATO.Contents.UI
{
	public class GunshipTreeTopMenuUI : TELRATO.UI.Base<Panel_GunshipTreeTopMenu>
	{
		/// <summary>
		/// Refilled in tree table order by GunshipTreeUI.UpdateTree.
		/// </summary>
		public List<int> listTreeUnitIndex = new List<int>();
		public GunshipTreeTopMenuUI()
		{
			panelName = "ui_Panel_GunshipTreeTopMenu";
			panelVRName = "ui_Panel_GunshipTreeTopMenu_WS";

		}
		
		public override void Show()
		{						
			base.Show();			
			if(_panel == null)
			{				
				return;
			}			

			// Handlers are attached on each Show; removing before adding prevents duplicates.
			_panel._onBackBtn -= OnBackBtn;
			_panel._onBackBtn += OnBackBtn;

			_panel._onMarkBtn -= OnMarkBtn;
			_panel._onMarkBtn += OnMarkBtn;
		}
		
		public void UpdateMenu()
		{
			if(_panel != null)
			{
				int gold = Singleton<InventoryManager>.instance.GetGold();
				int dollar = Singleton<InventoryManager>.instance.GetDollar();
				_panel.SetGunshipTreeTopMenuInfo(gold, dollar);
			}	
			
			// Runs even when the panel is not loaded.
			Singleton<AmmoCostCalculator>.instance.Calculate(false);
		}

		public void OnMarkBtn(EGameMode mode)
		{
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(mode);
		}
		
		public void OnBackBtn()
		{						
			if(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.gunshipTree)
			{
				TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
			}
			else if(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.gunshipBuy)
			{
				TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.gunshipTree);
			}			
		}
	}
}
