/*
 * Wraps the world-space campaign title panel; it has only a VR panel name and adds nothing to Show
 * beyond the base display and a null-panel return.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 캠페인 타이틀 메뉴.
    /// </summary>
    public class CampaignTitleMenuUI : TELRATO.UI.Base<Panel_CampaignTitleMenu>
    {
        public CampaignTitleMenuUI() : base()
        {
            this.panelName = string.Empty;
            this.panelVRName = "ui_Panel_CampaignTitleMenu_WS";
        }

        public override void Show()
        {
            base.Show();
            if (this._panel == null)
                return;
        }
    }
}
