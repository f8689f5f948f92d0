/*
 * Sets up and tears down the lobby screen. Enter shows the world-space Default and Popup layers,
 * hides the loading screen, binds the UI click, down/up and page commands, and opens the lobby UI.
 * It then picks a follow-up panel from flags left by earlier scenes. Exit hides those panels and
 * unbinds the same three command groups.
 */
using UnityEngine;

namespace TELRATO.Scene
{
    public class Lobby : Base
    {
        public Lobby()
        {
        }

        public override void Enter()
        {
            base.Enter();

            UIManager.instance.SetVisibleLayer(true, TELRATO.UI.CanvasType.eWS, "Default");
            UIManager.instance.SetVisibleLayer(true, TELRATO.UI.CanvasType.eWS, "Popup");
            TSingleton<ContentsManager>.instance._loadingUI.HideEffect();

            TSingleton<ContentsManager>.instance._systemMsgUI.Show();

            // Both money events get the same handler through assignment, which replaces any
            // handler set before.
            Singleton<InventoryManager>.instance._onAddMoney = OnChangeMoney;
            Singleton<InventoryManager>.instance._onRemoveMoney = OnChangeMoney;

            // CommandBind
            TSingleton<CommandManager>.instance.UIClick(true);
            TSingleton<CommandManager>.instance.UIDownUp(true);
            TSingleton<CommandManager>.instance.UIPage(true);

            TSingleton<ContentsManager>.instance._tmpLobbyUI.Show();
            TSingleton<ContentsManager>.instance._controllerInfoUI.Show();

            // The lobby mode is always set first. An options return or a replay then moves on from
            // it.
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.lobby);
            // from options
            if (Singleton<CampaignManager>.instance.isControlMode)
            {
                Singleton<CampaignManager>.instance.isControlMode = false;
                TSingleton<ContentsManager>.instance._tooltipUI.Hide();
                TSingleton<ContentsManager>.instance._optionUI.Show();
            }
            // from replay
            else if (Singleton<CampaignManager>.instance.IsReplay())
            {
                // The three mode changes run in order, episode, stage, then mission setting, so a
                // replay lands on the mission setting screen.
                TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignEpisode);
                TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignStage);
                TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignMissionSetting);
            }

            // The reserve flags are one-shot: each panel opens once and its flag is cleared, so
            // re-entering the lobby does not open it again.
            if(TSingleton<ContentsManager>.instance._reserveLanguageUI)
            {
                TSingleton<ContentsManager>.instance._optionLanguageUI.Show();
                TSingleton<ContentsManager>.instance._reserveLanguageUI = false;
            }
            
            if(TSingleton<ContentsManager>.instance._reserveOptionSaveLoadUI)
            {
                TSingleton<ContentsManager>.instance._optionSaveLoadUI.Show();
                TSingleton<ContentsManager>.instance._reserveOptionSaveLoadUI = false;
            }
            // Play.Enter sets this to 2.2. Here it is set back for the lobby.
            TSingleton<ContentsManager>.instance._systemMsgUI._tic = 0.2f;
            
            Framework.instance.SetActiveControllerUI(true);
        }

        public override void Exit()
        {
            base.Exit();

            TSingleton<ContentsManager>.instance._tooltipUI.Reset();
            TSingleton<ContentsManager>.instance._controllerInfoUI.Hide();
            TSingleton<ContentsManager>.instance._tmpLobbyUI.Hide();
            TSingleton<ContentsManager>.instance._systemMsgUI.Hide();
            TSingleton<ContentsManager>.instance._missionSettingMenuUI.Hide();

            // CommandUnBind
            TSingleton<CommandManager>.instance.UIClick(false);
            // Unbinds the same three command groups Enter bound, so they do not stay active in the
            // next scene.
            TSingleton<CommandManager>.instance.UIDownUp(false);
            TSingleton<CommandManager>.instance.UIPage(false);
        }

        private void OnChangeMoney()
        {
        }
    }
}
