/*
 * Shows the mode choice panel with a campaign entry and a PVP entry. The choice event reaches
 * OnModeSelectBtn, and only the campaign choice moves the lobby on, to episode selection.
 */
using TELRATO.UI;
using TELRATO.Contents.UI;
using UnityEngine;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            /// <summary>
            /// Campaign, PVP 중 선택하는 패널
            /// </summary>
            public class ModeSelectMenuUI : TELRATO.UI.Base<Panel_ModeSelectMenu>
            {
                public ModeSelectMenuUI()
                {
                    panelName = "ui_Panel_ModeSelectMenu";
                    panelVRName = "ui_Panel_ModeSelectMenu_WS";
                }

                public override void Show()
                {
                    base.Show();
                    if (_panel == null) { return; }

                    SetData();
                    // Removed before being added, so showing the panel repeatedly keeps a single
                    // subscription.
                    _panel._onSelectMode -= OnModeSelectBtn;
                    _panel._onSelectMode += OnModeSelectBtn;
                    _panel.ShowAniPlay();
                    _panel.GoLastSibling();
                }

                public override void Hide()
                {
                    if (_panel != null)
                    {
                        // The base hide runs as the hide animation's completion callback, so the
                        // panel closes only after the animation. With no panel, nothing is hidden.
                        _panel.HideAniPlay(base.Hide);
                    }
                }

                private void SetData()
                {
                    string diff = string.Empty;
                    // Difficulty 0, 1 and 2 map to display names. Any other value gets a
                    // placeholder text.
                    switch (Singleton<CampaignManager>.instance.difficulty)
                    {
                        case 0:
                            diff = "NORMAL";
                            break;
                        case 1:
                            diff = "HARD";
                            break;
                        case 2:
                            diff = "EXTREME";
                            break;
                        default:
                            diff = "아직 추가 되지 않은 난이도";
                            break;
                    }

                    // Entry 0 is campaign and entry 1 is PVP. Episode and stage values are passed
                    // as "0" and the PVP ranking as "1".
                    _panel.Set(0, "CAMPAIGN MODE", "EPISODE:", "STAGE:", "DIFFICULTY:", "0", "0", diff);
                    _panel.Set(1, "PVP MODE", "RANKING:", string.Empty, string.Empty, "1", string.Empty, string.Empty);
                }

                public override void OnLast()
                {
                    TSingleton<CommandManager>.instance.UIInput(false, true, false);
                }

                public override bool OnBack()
                {
                    base.OnBack();
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
                    return false;
                }

                public void OnModeSelectBtn(EKindOfMode mode)
                {
                    if (mode == EKindOfMode.campaign)
                    {
                        TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignEpisode);
                    }
                }
            }
        }
    }
}
