/*
 * Drives the campaign stage list for the episode and difficulty held in CampaignManager.
 * SetStageData builds the episode title and description and enables the episode and difficulty
 * arrows against the open episode and difficulty reported by the stage table. It then fills ten
 * stage slots, first with locked defaults and then from the episode's stage dictionary. Arrow
 * events change CampaignManager and redraw. A chosen stage loads its table row and switches the
 * lobby to mission setting.
 */
using UnityEngine;

using TELRATO.UI;
using TELRATO.Input;
using TELRATO.Scene;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            public class StageSelectMenuUI : TELRATO.UI.Base<Panel_StageSelectMenu>
            {
                /// <summary>
                /// Number of stage slots on the panel. Every slot is reset before the episode's
                /// stages fill theirs.
                /// </summary>
                private int MAX_STAGE_COUNT = 10;
                /// <summary>
                /// Difficulty values run from 0 to this value minus 1, that is, 0 to 2.
                /// </summary>
                private int MAX_DIFFICULTY_KIND = 3;

                public StageSelectMenuUI()
                {
                    panelName = "ui_Panel_StageSelectMenu";
                    panelVRName = "ui_Panel_StageSelectMenu_CURVED";
                }

                public override void OnLoadPanel()
                {
                    // Plain assignments replace any earlier handler. Up and down share
                    // OnChangeDifficulty, and previous and next share OnChangeEpisode, with the
                    // panel passing the direction as the argument.
                    _panel._onSelectStage = OnSelectStage;
                    _panel._onChangeDifficultyUp = OnChangeDifficulty;
                    _panel._onChangeDifficultyDown = OnChangeDifficulty;
                    _panel._onPrevEpisode = OnChangeEpisode;
                    _panel._onNextEpisode = OnChangeEpisode;
                }
                public override void Show()
                {
                    base.Show();

                    if (_panel == null) { return; }

                    SetStageData();
                }

                public override void Hide()
                {
                    base.Hide();
                }

                /// <summary>
                /// 스테이지별 정보 업데이트 - Normal/Hard/Extreme/stage1/2/3
                /// </summary>
                private void SetStageData()
                {
                    // {{ click condition 추가로 인해 이 곳에서 처리

                    var openStageInfo = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo();

                    // The title is the localized episode label plus the episode as two digits, so
                    // episode 3 gives "03". The description comes from that episode's data in
                    // CampaignManager.
                    _panel.SetPanelData(
                        Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_EpisodeButton) + " " + Singleton<CampaignManager>.instance.episode.ToString("D2"),
                        Singleton<TableManager>.instance.language.GetLanguage(Singleton<CampaignManager>.instance._dicEpisodeInfo[Singleton<CampaignManager>.instance.episode]._episodeData.DescCaptionIndex)
                        );

                    // Next episode is disabled once the current episode reaches the open episode.
                    // Previous is disabled at episode 1 or below.
                    if (openStageInfo._openEpisode <= Singleton<CampaignManager>.instance.episode)
                    {
                        _panel.SetNextEpisodeBtnEnable(false);
                    }
                    else
                    {
                        _panel.SetNextEpisodeBtnEnable(true);
                    }

                    if (Singleton<CampaignManager>.instance.episode <= 1)
                    {
                        _panel.SetPrevEpisodeBtnEnable(false);
                    }
                    else
                    {
                        _panel.SetPrevEpisodeBtnEnable(true);
                    }

                    // Difficulty up is disabled at or above the open difficulty. Down is disabled
                    // at difficulty 0.
                    if (openStageInfo._openDiff <= Singleton<CampaignManager>.instance.difficulty)
                    {
                        _panel.SetDiffUpBtnEnable(false);
                    }
                    else
                    {
                        _panel.SetDiffUpBtnEnable(true);
                    }

                    if (Singleton<CampaignManager>.instance.difficulty < 1)
                    {
                        _panel.SetDiffDownBtnEnable(false);
                    }
                    else
                    {
                        _panel.SetDiffDownBtnEnable(true);
                    }
                    // }} --

                    for (int i = 0; i < MAX_STAGE_COUNT; i++)
                    {
                        // Every slot first gets stage i + 1 as not cleared, marked as end stage
                        // and enterable, so slots without a stage entry keep that state.
                        int StageIndex = i + 1;
                        _panel.SetItemData(i, StageIndex, false, true, true);
                    }

                    // Each stage of the episode overwrites slot key - 1, so dictionary key 1 fills
                    // slot 0.
                    var dicStageInfo = Singleton<CampaignManager>.instance._dicEpisodeInfo[Singleton<CampaignManager>.instance.episode]._dicStageInfo;
                    var enumer = dicStageInfo.GetEnumerator();
                    int diff = Singleton<CampaignManager>.instance.difficulty;
                    while (enumer.MoveNext())
                    {
                        StageInfo info = enumer.Current.Value;
                        StageBaseData stageBaseData = info._stageBaseData;
                        // Clear state, user stage info and enterability are all read at the
                        // currently selected difficulty.
                        bool clear = Singleton<UserData>.instance.Stage.IsClearStage(stageBaseData.EpisodeIndex, info._iStage, diff);
                        bool endStage = false;
                        StageElement nextInfo = Singleton<UserData>.instance.Stage.GetStageInfo(stageBaseData.EpisodeIndex,
                            info._iStage,
                            diff);

                        // No user stage info for the stage at this difficulty marks it as an end
                        // stage.
                        if (nextInfo == null)
                        {
                            endStage = true;
                        }

                        // Enterability comes from AmmoCostCalculator for the stage type at this
                        // difficulty.
                        bool enterAble = Singleton<AmmoCostCalculator>.instance.IsEnterAble((EStageType)stageBaseData.StageTypeList[diff]);

                        _panel.SetItemData(enumer.Current.Key - 1, enumer.Current.Value._iStage, clear, endStage, enterAble);
                    }

                    _panel.SetDifficulty(Singleton<CampaignManager>.instance.difficulty);
                }

                /// <summary>
                /// 스테이지 진입
                /// </summary>
                /// <param name="stage">1~10</param>
                public void OnSelectStage(int stage)
                {
                    // Stores the chosen stage, its table row and its act in CampaignManager before
                    // switching, since the mission setting screen reads the selection from there.
                    Singleton<CampaignManager>.instance.stage = stage;
                    int episode = Singleton<CampaignManager>.instance.episode;
                    int stageParam = Singleton<CampaignManager>.instance.stage;
                    Singleton<CampaignManager>.instance.stageBaseData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(episode, stageParam);
                    Singleton<CampaignManager>.instance.act = Singleton<CampaignManager>.instance.stageBaseData.ActIndex;

                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignMissionSetting);
                }

                /// <summary>
                /// 난이도 변경
                /// </summary>
                /// <param name="upDown">1 or -1</param>
                public void OnChangeDifficulty(int upDown)
                {
                    // Clamped to 0..2: difficulty 2 plus 1 becomes 3 and is set back to 2. The
                    // open-difficulty limit applies only to the arrow buttons, not here.
                    Singleton<CampaignManager>.instance.difficulty += upDown;
                    if (Singleton<CampaignManager>.instance.difficulty < 0)
                    {
                        Singleton<CampaignManager>.instance.difficulty = 0;
                    }
                    else if (Singleton<CampaignManager>.instance.difficulty > MAX_DIFFICULTY_KIND - 1)
                    {
                        Singleton<CampaignManager>.instance.difficulty = MAX_DIFFICULTY_KIND - 1;
                    }

                    SetStageData();
                }

                public override void OnLast()
                {
                    TSingleton<CommandManager>.instance.UIInput(false, true, false);
                }

                /// <summary>
                /// 에피소드 변경
                /// </summary>
                /// <param name="moveIndex">-1 or 1</param>
                private void OnChangeEpisode(int moveIndex)
                {
                    // Clamped between 1 and the open episode from the stage table. With open
                    // episode 2, a move from 2 to 3 is set back to 2.
                    var openStageInfo = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo();
                    Singleton<CampaignManager>.instance.episode += moveIndex;
                    if (openStageInfo._openEpisode < Singleton<CampaignManager>.instance.episode)
                    {
                        Singleton<CampaignManager>.instance.episode = openStageInfo._openEpisode;
                    }
                    else if (Singleton<CampaignManager>.instance.episode < 1)
                    {
                        Singleton<CampaignManager>.instance.episode = 1;
                    }

                    SetStageData();
                }

                public override bool OnBack()
                {
                    base.OnBack();
                    // Back returns the lobby to episode selection.
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignEpisode);
                    return false;
                }
            }
        }
    }
}
