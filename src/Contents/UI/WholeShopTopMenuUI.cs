/*
 * Runs the shop's top menu bar. Show re-subscribes the back and mark handlers, and UpdateMenu
 * writes the current gold and dollar totals. Mark switches the lobby to the chosen mode, and Back
 * switches it to the mode stored by SetPrevMode.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 상점 공용-탑다운메뉴 UI
	/// </summary>
	public class WholeShopTopMenuUI : TELRATO.UI.Base<Panel_WholeShopTopMenu>
	{
		public List<int> listTreeUnitIndex = new List<int>();

		protected EGameMode		_prevMode;

		public WholeShopTopMenuUI()
		{
			panelName	= "ui_Panel_WholeShopTopMenu";
			panelVRName = "ui_Panel_WholeShopTopMenu_WS";
		}

		public override void Show()
		{
			base.Show();

			if(_panel == null)
			{
				return;
			}

			// Removing each handler before adding it keeps exactly one subscription, however often
			// Show runs.
			_panel._onBackBtn -= OnBackBtn;
			_panel._onBackBtn += OnBackBtn;

			_panel._onMarkBtn -= OnMarkBtn;
			_panel._onMarkBtn += OnMarkBtn;
		}

		public void SetPrevMode(EGameMode prevMode)
		{
			_prevMode = prevMode;
		}

		public void UpdateMenu()
		{
			if(_panel != null )
			{
				_panel.SetGunshipTreeTopMenuInfo(Singleton<InventoryManager>.instance.GetGold(),Singleton<InventoryManager>.instance.GetDollar());
			}
		}

		public void OnMarkBtn(EGameMode mode)
		{
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(mode); 
		}

		/// <summary>
		/// If SetPrevMode was never called, this switches to the enum's default value.
		/// </summary>
		public void OnBackBtn()
		{
			TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(_prevMode);
		}
	}
}
