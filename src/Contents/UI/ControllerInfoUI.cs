/*
 * Drives the controller-info panel on the lobby screens. ShowController picks the panel layout for
 * a game mode and enables the tutorial button on only four modes. That button is wired in
 * OnLoadPanel and opens the lobby tutorial that matches the mode stored in the lobby UI. For the
 * gunship hangar, the material slot decides which tutorial applies. Pressing the button while a
 * tutorial is already active closes it instead.
 */
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class ControllerInfoUI : TELRATO.UI.Base<Panel_ControllerInfo>
	{
		public ControllerInfoUI()
		{
			this.panelName = "";
			this.panelVRName = "ui_Panel_ControllerInfo_CURVED";
		}

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Assigned with = rather than +=, so repeated loads leave a single handler on the
            // panel.
            _panel._tutotialBtnSelected = TutorialShow;
        }

        public override void Show()
        {
            base.Show();
        }

        private void TutorialShow()
        {
            // The button acts as a toggle: if a tutorial is already open it is backed out and no
            // new one starts.
            if (ContentsManager.instance._lobbyTutorialUI.IsActive() == true)
            {
                ContentsManager.instance._lobbyTutorialUI.OnBack();
                return;
            }

            // The mode is read from the lobby UI's _mode field rather than taken from the last
            // ShowController call.
            EGameMode mode = ContentsManager.instance._tmpLobbyUI._mode;

            LobbyTutorialUI.eTUTORIAL tutorial = LobbyTutorialUI.eTUTORIAL.NONE;

            switch (mode)
            {
                case EGameMode.lobby:
                    tutorial = LobbyTutorialUI.eTUTORIAL.LOBBY;
                    break;
                case EGameMode.gunshipTree:
                    tutorial = LobbyTutorialUI.eTUTORIAL.GUNSHIP_TREE;
                    break;
                case EGameMode.hangarGunshipSetting:
                    // Power-up is checked before level-up, so when both report true the material
                    // tutorial wins; when neither does, nothing is shown.
                    if (ContentsManager.instance._hangarGunshipMaterialSlot.GetPowerUpTutorial() == true)
                        tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_MATERIAL;
                    else if (ContentsManager.instance._hangarGunshipMaterialSlot.GetLevelUpTutorial() == true)
                        tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_LEVELUP;
                    else
                        tutorial = LobbyTutorialUI.eTUTORIAL.NONE;
                    break;
                case EGameMode.hangarWeaponSetting:
                    tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_WEAPON;
                    break;
                case EGameMode.campaignMissionSetting:
                    tutorial = LobbyTutorialUI.eTUTORIAL.CAMPAIGN_SETTING;
                    break;
                case EGameMode.campaignStage:
                    tutorial = LobbyTutorialUI.eTUTORIAL.CAMPAIGN_SELECT;
                    break;
                default:
                    tutorial = LobbyTutorialUI.eTUTORIAL.NONE;
                    break;
            }

            // NONE covers gunshipBuy, campaignEpisode, hangarMode and any unlisted mode, so for
            // those a press does nothing.
            if (tutorial != LobbyTutorialUI.eTUTORIAL.NONE)
            {
                _panel.ShowTutorial();

                ContentsManager.instance._lobbyTutorialUI.ShowTutorial(tutorial);
            }
        }

        public void ShowController(EGameMode mode)
		{
            // Only these four modes enable the button; lobby and campaignStage have tutorial
            // mappings in TutorialShow but keep the button disabled here.
            if (mode == EGameMode.gunshipTree || 
                mode == EGameMode.hangarGunshipSetting ||
                mode == EGameMode.hangarWeaponSetting ||
                mode == EGameMode.campaignMissionSetting)
                _panel.TutorialBtnEnable(true);
            else
                _panel.TutorialBtnEnable(false);

            // Modes with no case leave the panel's current layout unchanged.
            switch (mode)
			{
				case EGameMode.lobby:
					_panel.ShowLobby();
					break;
				case EGameMode.gunshipTree:
					_panel.ShowTree();
					break;
				case EGameMode.gunshipBuy:
					_panel.ShowTreeBuy();
					break;
				case EGameMode.campaignEpisode:
					_panel.ShowEpisode();
					break;
				case EGameMode.campaignStage:
					_panel.ShowStage();
					break;
				case EGameMode.campaignMissionSetting:
					_panel.ShowMissionSetting();
					break;
				case EGameMode.hangarMode:
                    _panel.ShowHangarMode();
                    break;
                case EGameMode.hangarGunshipSetting:
					_panel.ShowHangarGunship();
					break;
				case EGameMode.hangarWeaponSetting:
					_panel.ShowHangarWeapon();
					break;
			}
		}
	}
}
