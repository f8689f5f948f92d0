/*
 * Lobby navigation bar that passes each chosen game mode to the lobby screen's ChangeMode, refuses
 * PvP while offline, and controls the bar's highlight.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class NavigationMenuUI : TELRATO.UI.Base<Panel_NavigationMenu>
    {
        public NavigationMenuUI()
        {
            base.panelName = "ui_Panel_NavigationMenu";
            base.panelVRName = "ui_Panel_NavigationMenu_CURVED2";
        }

        public override void Show()
        {
            base.Show();
            if (null == base._panel)
            {
                return;
            }
            // Unsubscribing first keeps repeated Show calls from stacking duplicate handlers.
            base._panel._onNaviBtn -= new System.Action<EGameMode>(this.OnNaviBtn);
            base._panel._onNaviBtn += new System.Action<EGameMode>(this.OnNaviBtn);
            this.ShowHighlight(true);
        }

        public void OnNaviBtn(EGameMode gameMode)
        {
            if (gameMode == EGameMode.pvp)
            {
                 if (UserData.instance.Online == false)
                 {
                     return;
                 }
            }

            ContentsManager.instance._tmpLobbyUI.ChangeMode(gameMode);
        }

        public void ShowHighlight(bool highlight)
        {
	        // Once the stage check with 1, 1, 0 reports the stage cleared, the highlight stays off
	        // whatever the caller asks, including the true passed from Show.
	        if(UserData.instance.Stage.IsClearStage(1,1,0)==true) 
		        highlight = false;
            
            base._panel.ShowHighlight(highlight);
        }
    }
}
