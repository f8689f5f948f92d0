/*
 * Lobby sub-menu with shop and options buttons. Show binds each button once. Either button hides
 * the shared tooltip before opening its screen, and the shop button also logs the shop screen.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class SubMenuUI : TELRATO.UI.Base<Panel_SubMenu>
    {
        public bool _subMenuKeep = false;

        public SubMenuUI()
        {
            base.panelName = "ui_Panel_SubMenu";
            base.panelVRName = "ui_Panel_SubMenu_CURVED2";
        }

		public override void OnLast ()
		{
			CommandManager.instance.UIInput (true, true);
		}

        public override void Show()
        {
            base.Show();
            if (null == base._panel)
            {
                return;
            }
            
            // Each handler is removed before it is added, so showing the menu again does not
            // double the calls.
            base._panel._onShopBtn -= new System.Action(this.OnShopBtn);
            base._panel._onShopBtn += new System.Action(this.OnShopBtn);
            base._panel._onOptionBtn -= new System.Action(this.OnOptionBtn);
            base._panel._onOptionBtn += new System.Action(this.OnOptionBtn);            
        }

        void OnShopBtn()
        {
            AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Shop);
            ContentsManager.instance._tooltipUI.Hide();
            ContentsManager.instance._wholeShopUI.Show();
        }


        void OnOptionBtn()
        {
            ContentsManager.instance._tooltipUI.Hide();
            ContentsManager.instance._optionUI.Show();
        }

    }
}
