/*
 * Drives the campaign breadcrumb panel. UpdateNavigation writes the current act with its
 * difficulty, the episode and the stage onto three slots. A click on a slot steps the lobby back
 * through the campaign modes one at a time until the chosen one is reached, following
 * changeOderList from act to mission setting.
 */
namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 캠페인 네비게이션 메뉴.
    /// </summary>
    public class CampaignNavigationMenuUI : TELRATO.UI.Base<Panel_CampaignNavigationMenu>
    {
        /// <summary>
        /// The index in this array is the slot number that the panel reports to ChangeOderMode.
        /// </summary>
        EGameMode[] changeOderList = { EGameMode.campaignAct, EGameMode.campaignEpisode, EGameMode.campaignStage, EGameMode.campaignMissionSetting };

        public CampaignNavigationMenuUI() : base()
        {
            this.panelName = "ui_Panel_CampaignNavigationMenu";
            this.panelVRName = "ui_Panel_CampaignNavigationMenu_CURVED";
            this.layerName = "Top";
        }

        /// <summary>[콜백] : 패널 로드 완료 후 호출됨.</summary>
        public override void OnLoadPanel()
        {
            this._panel._naviAction = (mode) => ChangeOderMode(mode);
        }
        public override void Show()
        {
            base.Show();
            if (this._panel == null)
                return;
            this._panel.GoFirstSibling();
        }
        public void UpdateNavigation(EGameMode mode)
        {
            this._panel.SetData(mode);
            var pLang = Singleton<TableManager>.instance.language;
            string act = pLang.GetLanguage(EStrIndex.ActSelect_Act);
            // Difficulty names are consecutive language entries starting at NormalDifficulty_Easy,
            // so difficulty 0 picks Easy and each higher value picks the next entry.
            this._panel.SetSelectText(0, pLang.GetLanguage(EStrIndex.ActSelect_Act) + " " + Singleton<CampaignManager>.instance.act.ToString()
                + "&" + pLang.GetLanguage((EStrIndex)(EStrIndex.NormalDifficulty_Easy + Singleton<CampaignManager>.instance.difficulty)));
            this._panel.SetSelectText(1, pLang.GetLanguage(EStrIndex.Campaign_EpisodeButton) + " " + Singleton<CampaignManager>.instance.episode.ToString());
            this._panel.SetSelectText(2, pLang.GetLanguage(EStrIndex.Campaign_StageButton) + " " + Singleton<CampaignManager>.instance.stage.ToString());
        }
        /// <summary>
        /// Returns without change if the current mode is not in the list or mode is outside 0 to 3.
        /// Otherwise ChangeMode runs for every index from the current one down to the target,
        /// inclusive: going from campaignStage (2) to slot 0 calls campaignStage, campaignEpisode,
        /// then campaignAct; a target past the current index runs nothing.
        /// </summary>
        void ChangeOderMode(int mode)
        {
            int nowIndex = -1;
            int nextIndex = -1;

            for(int i = 0; i < changeOderList.Length; i++)
            {
                if (changeOderList[i] == TSingleton<ContentsManager>.instance._tmpLobbyUI._mode)
                    nowIndex = i;
                if (i == mode)
                    nextIndex = i;
            }
            if (nowIndex == -1 || nextIndex == -1)
                return;

            for (int i = nowIndex; i >= nextIndex; i--)
            {
                TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(changeOderList[i]);
            }
        }
    }
}
