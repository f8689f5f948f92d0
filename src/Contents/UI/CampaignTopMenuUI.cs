/*
 * Wraps the campaign top bar: Show hooks the panel's back and mark buttons, UpdateMenu shows gold
 * and dollar and reruns the ammo cost calculation, and the mark button switches the lobby mode.
 * The remaining methods show or hide the mode, episode, stage and mission-setting menus held by
 * ContentsManager.
 */
namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 캠페인 상단 메뉴 UI.
    /// </summary>
    public class CampaignTopMenuUI : TELRATO.UI.Base<Panel_CampaignTopMenu>
    {
        public CampaignTopMenuUI() : base()
        {
            this.panelName = "ui_Panel_CampaignTopMenu";
            this.panelVRName = "ui_Panel_CampaignTopMenu_WS";
        }

        public override void Show()
        {
            base.Show();
            if (this._panel == null)
                return;

            // Removing before adding keeps exactly one subscription across repeated Show calls;
            // removing a handler that is not attached does nothing.
            this._panel._onBackBtn -= OnBackBtn;
            this._panel._onBackBtn += OnBackBtn;
            this._panel._onMarkBtn -= OnMarkBtn;
            this._panel._onMarkBtn += OnMarkBtn;
        }

        public void UpdateMenu()
        {
            if (this._panel != null)
                this._panel.SetCampaignTopMenuInfo(0, Singleton<InventoryManager>.instance.GetGold(), Singleton<InventoryManager>.instance.GetDollar());
            // Runs even when the panel is not loaded yet.
            Singleton<AmmoCostCalculator>.instance.Calculate(false);
        }

        public void OnMarkBtn(EGameMode mode)
        {
            // PVP is refused while the user is offline; other modes switch directly.
            if(mode == EGameMode.pvp && !Singleton<UserData>.instance.Online)
                return;

            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(mode);
        }
        public void OnBackBtn()
        {

        }

        public void modeSelectMenuUI(bool isShow)
        {
            if (isShow)
                TSingleton<ContentsManager>.instance._modeSelectMenuUI.Show();
            else
                TSingleton<ContentsManager>.instance._modeSelectMenuUI.Hide();
        }
        public void episodeSelectMenuUI(bool isShow)
        {
            if (isShow)
                TSingleton<ContentsManager>.instance._episodeSelectMenuUI.Show();
            else
                TSingleton<ContentsManager>.instance._episodeSelectMenuUI.Hide();
        }
        public void stageSelectMenuUI(bool isShow)
        {
            if (isShow)
                TSingleton<ContentsManager>.instance._stageSelectMenuUI.Show();
            else
                TSingleton<ContentsManager>.instance._stageSelectMenuUI.Hide();
        }

        /// <summary>
        /// Toggles the mission-setting menu with the same show and hide pattern as the methods
        /// above.
        /// </summary>
        private void difficultySelectMenuUI(bool isShow)
        {
            if (isShow)
                TSingleton<ContentsManager>.instance._missionSettingMenuUI.Show();
            else
                TSingleton<ContentsManager>.instance._missionSettingMenuUI.Hide();
        }
    }
}
