/*
 * Drives mode switching in the lobby. ChangeMode hides the widgets of the mode stored in _mode,
 * then shows and configures the widgets of the requested mode, then stores it. Most lobby widgets
 * are shared instances on ContentsManager, so the outgoing case can hide a widget that the
 * incoming case shows again. Show registers UpdateData with the language manager, which reruns
 * ChangeMode on the current mode to redraw localized titles. OnHelp maps the current mode to a
 * lobby tutorial, and while a tutorial is open the next ChangeMode closes it instead of switching.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace TELRATO.Contents.UI
{
    public class tmpLobbyUI : TELRATO.UI.Base<Panel_Lobby>
    {
        /// <summary>
        /// Found in the scene on demand, and again each time the lobby mode is left. The entry
        /// cases use it to set the lobby or hangar background model.
        /// </summary>
        GunshipModelManager _modelManager = null;
        /// <summary>
        /// Mode currently displayed. It starts as lobby, so the first ChangeMode runs the lobby
        /// teardown before building the requested mode. It is written only at the end of
        /// ChangeMode, so the teardown switch still sees the outgoing mode.
        /// </summary>
        public EGameMode _mode = EGameMode.lobby;
        public tmpLobbyUI()
        {
            base.panelName = string.Empty;
            base.panelVRName = "ui_Panel_Lobby_CURVED2";
        }
		public override void OnLast ()
		{
			CommandManager.instance.UIInput (true, true);
			CommandManager.instance.UIHelp (true);
		}

        public void ChangeMode(EGameMode mode)
        {
            // Highlight request sent to the navigation bar at the end. The campaign entry cases
            // set it to false, and NavigationMenuUI.ShowHighlight turns it off anyway once stage
            // 1, 1, 0 is cleared.
            bool highlight = true;

            // Looking it up here gives the entry cases a model manager even when the first request
            // is not the lobby.
            if (_modelManager == null)
            {
                _modelManager = GameObject.FindObjectOfType<GunshipModelManager>();
            }

            // While a lobby tutorial is open, a mode request only closes it: the tutorial widget
            // and the panel's tutorial view are hidden, and the requested mode is dropped, so the
            // user has to choose again.
            if (ContentsManager.instance._lobbyTutorialUI.IsActive())
            {
                ContentsManager.instance._lobbyTutorialUI.HideTutorial();
                base._panel.HideTutorial(string.Empty);                
                return;
            }            

            // Teardown phase, which hides the widgets of the outgoing mode. The pvp and pvpSelect
            // cases hide nothing, and a value with no case does nothing.
            switch (this._mode)
            {
                case EGameMode.lobby:
                    {
                        // Looks the model manager up again each time the lobby is left, replacing
                        // the cached reference.
                        _modelManager = GameObject.FindObjectOfType<GunshipModelManager>();
                        // Hides three of the widgets that lobby entry shows. Controller info, the
                        // navigation menu and the sub-menu stay as they are.
                        ContentsManager.instance._gunshipInfoUI.Hide();
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._gunshipSelectUI.Hide();
                    }
                    break;
                case EGameMode.campaignEpisode:
                    {
						// Outside VR, the lobby camera's blur is turned off when the episode list
						// is left. Only the campaignEpisode and hangarMode entry cases turn it
						// back on.
						if (IsVRMode() == false)
                        {
                            LobbyCamera lobbyCamera = GameObject.FindObjectOfType<LobbyCamera>();
                            lobbyCamera.GetComponent<BlurOptimized>().enabled = false;
                        }
                        else
                        {
                        }
                        ContentsManager.instance._modeSelectMenuUI.Hide();
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._episodeSelectMenuUI.Hide();
                        ContentsManager.instance._gunshipInfoUI.Hide();
                    }
                    break;
                case EGameMode.campaignStage:
                    {
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._stageSelectMenuUI.Hide();
                    }
                    break;
                case EGameMode.campaignMissionSetting:
                    {
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._missionSettingMenuUI.Hide();
                    }
                    break;                
                case EGameMode.gunshipTree:
                    {
						// In VR, leaving the gunship tree also hides the title menu. Outside VR it
						// clears the camera blur, as the other cases do.
						if (!IsVRMode ()) {
							LobbyCamera lobbyCamera = GameObject.FindObjectOfType<LobbyCamera> ();
							lobbyCamera.GetComponent<BlurOptimized> ().enabled = false;
						} else {
            
							ContentsManager.instance._titleMenuUI.Hide();
						}
						ContentsManager.instance._gunshipTreeTopMenuUI.Hide();
                        ContentsManager.instance._gunshipTreeUI.Hide();
                        ContentsManager.instance._gunshipSelectUI.Hide();
                    }
                    break;
                case EGameMode.gunshipBuy:
                    {
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._gunshipTreeTopMenuUI.Hide();
                        ContentsManager.instance._gunshipBuyUI.Hide();
                        ContentsManager.instance._gunshipInfoUI.Hide();
                        ContentsManager.instance._gunshipBuySelectUI.Hide();
                    }
                    break;
                // module shares this teardown with hangarMode, even though entering module shows
                // nothing.
                case EGameMode.module:
                case EGameMode.hangarMode:
                    {
						if (IsVRMode() == false)
                        {
                            LobbyCamera lobbyCamera = GameObject.FindObjectOfType<LobbyCamera>();
							
							lobbyCamera.GetComponent<BlurOptimized>().enabled = false;
                        }
                        else
                        {
                        }                        
                        ContentsManager.instance._gunshipInfoUI.Hide();
                        ContentsManager.instance._gunshipSelectUI.Hide();
                        
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._hangarTopMenuUI.Hide();
						ContentsManager.instance._hangarModeSelectUI.Hide();
                    }
                    break;
                case EGameMode.hangarGunshipSetting:
                    {
                        ContentsManager.instance._gunshipSelectUI.Hide();
                        ContentsManager.instance._gunshipInfoUI.Hide();
                        ContentsManager.instance._hangarGunshipHaveItemPage.Hide();
                        ContentsManager.instance._hangarGunshipMaterialSlot.Hide();
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._gunshipExpGauge.Hide();
                    }
                    break;
                case EGameMode.hangarWeaponSetting:
                    {
                        ContentsManager.instance._gunshipSelectUI.Hide();                        
                        ContentsManager.instance._gunshipInfoUI.Hide();
                        ContentsManager.instance._userInfoUI.Hide();
                        ContentsManager.instance._hangarEquipWeaponPageUI.Hide();
                        ContentsManager.instance._hangarWeaponSlotInfoUI.Hide();
                        ContentsManager.instance._hangarEquipDatailInfoUI.Hide();
                    }
                    break;
				case EGameMode.pvp:
				case EGameMode.pvpSelect:
					{

					}
					break;

            }

            // Stays None unless the entered mode is the lobby or one of the three campaign
            // screens, and None is not logged.
            AnalysisController.EScreen screen = AnalysisController.EScreen.None;

            // Build phase. Each filled case sets the panel title from the language table, points
            // the controller-info widget at the mode and shows that mode's widgets.
            switch (mode)
            {
                case EGameMode.lobby:
                    {
                        screen = AnalysisController.EScreen.Lobby;
                        // Titles are fetched from the language table at entry time, which is what
                        // lets UpdateData refresh them after a language change.
                        base._panel.ShowLobby(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Lobby));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.lobby);
                        ContentsManager.instance._tmpLobbyUI.Show();
                        ContentsManager.instance._controllerInfoUI.Show();
                        ContentsManager.instance._navigationMenuUI.Show();
                        ContentsManager.instance._gunshipInfoUI.Show();
                        // Gauge and icon groups are hidden in the lobby but shown on the buy and
                        // hangar screens, so every entry that shows the gunship info sets both
                        // groups explicitly.
                        ContentsManager.instance._gunshipInfoUI.SetVisibleGaugeGroup(false);
                        ContentsManager.instance._gunshipInfoUI.SetVisibleIconGroup(false);
                        ContentsManager.instance._userInfoUI.Show();
                        // Called after Show because UserInfoUI.Show always turns the exp info on.
                        // The buy and hangar entries pass false here to hide it again.
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(true);
                        ContentsManager.instance._gunshipSelectUI.Show();
                        // The sub-menu is loaded explicitly before Show. ChangeMode shows it only
                        // for the lobby, and Hide hides it.
                        ContentsManager.instance._subMenuUI.Load();
                        ContentsManager.instance._subMenuUI.Show();
                    }
                    break;
                case EGameMode.campaignEpisode:
                    {
                        screen = AnalysisController.EScreen.Lobby_Campaign_EpisodeSelection;
                        base._panel.ShowEpisode(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Campaign));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.lobby);
                        CampaignManager.instance.SetEpisodeStageDifficulty();
						// Turns on the blur that the campaignEpisode teardown turns off again.
						if (IsVRMode () == false) {
							LobbyCamera lobbyCamera = GameObject.FindObjectOfType<LobbyCamera> ();
            
							lobbyCamera.GetComponent<BlurOptimized> ().enabled = true;
						} else {
						}
						ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(true);
                        ContentsManager.instance._episodeSelectMenuUI.Show();
                        // The campaign screens ask for no highlight on the navigation bar.
                        highlight = false;
                    }
                    break;
                case EGameMode.campaignStage:
                    {
                        screen = AnalysisController.EScreen.Lobby_Campaign_StageSelection;
                        base._panel.ShowStage(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Campaign));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(true);
                        ContentsManager.instance._stageSelectMenuUI.Show();
                        highlight = false;
                    }
                    break;
                case EGameMode.campaignMissionSetting:
                    {
                        screen = AnalysisController.EScreen.Lobby_Campaign_StageMissionDetail;
                        base._panel.ShowMissionSetting(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Campaign));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(true);
                        ContentsManager.instance._missionSettingMenuUI.Show();
                        highlight = false;
                    }
                    break;                
                case EGameMode.gunshipTree:
                    {
                        base._panel.ShowTree(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_GunshipTree));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.lobby);
                        ContentsManager.instance._gunshipTreeUI.Show();
                    }
                    break;
                case EGameMode.gunshipBuy:
                    {
                        base._panel.ShowTreeBuy(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_GunshipTree));
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(false);
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);

                        ContentsManager.instance._gunshipInfoUI.Show();
                        ContentsManager.instance._gunshipInfoUI.SetHidePurchaseButton();
                        ContentsManager.instance._gunshipInfoUI.SetVisibleGaugeGroup(true);
                        ContentsManager.instance._gunshipInfoUI.SetVisibleIconGroup(true);

                        ContentsManager.instance._gunshipBuyUI.Show();
                        ContentsManager.instance._gunshipBuySelectUI.Show();
                    }
                    break;
                // Entering module builds nothing but still stores module as _mode, so leaving it
                // runs the hangarMode teardown.
                case EGameMode.module:
                    {
                    }
                    break;
                case EGameMode.hangarMode:
                    {
                        base._panel.ShowHangarMode(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Hangar));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.hangar);
						// Restores the blur that the module, hangarMode and campaignEpisode
						// teardowns clear.
						if (IsVRMode() == false)
                        {
                            LobbyCamera lobbyCamera = GameObject.FindObjectOfType<LobbyCamera>();

                            lobbyCamera.GetComponent<BlurOptimized>().enabled = true;
                        }
                        else
                        {
                        }
                        
                        ContentsManager.instance._gunshipInfoUI.Show();
                        ContentsManager.instance._gunshipInfoUI.SetHidePurchaseButton();
                        ContentsManager.instance._gunshipInfoUI.SetVisibleGaugeGroup(true);
                        ContentsManager.instance._gunshipInfoUI.SetVisibleIconGroup(true);                        
                        ContentsManager.instance._gunshipSelectUI.Show();                        
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(false);
                        ContentsManager.instance._hangarModeSelectUI.Show();
                    }
                    break;
                case EGameMode.hangarGunshipSetting:
                    {
                        base._panel.ShowHangarGunship(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Hangar));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.hangar);
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(false);                        
                        ContentsManager.instance._gunshipSelectUI.Show();
                        ContentsManager.instance._gunshipInfoUI.Show();
                        ContentsManager.instance._gunshipInfoUI.SetHidePurchaseButton();
                        ContentsManager.instance._gunshipInfoUI.SetVisibleGaugeGroup(true);
                        ContentsManager.instance._gunshipInfoUI.SetVisibleIconGroup(false);
                        ContentsManager.instance._hangarGunshipMaterialSlot.Show();
                        ContentsManager.instance._gunshipExpGauge.Show();
                        ContentsManager.instance._hangarGunshipHaveItemPage.Show();
                    }
                    break;
                case EGameMode.hangarWeaponSetting:
                    {
                        base._panel.ShowHangarWeapon(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Hangar));
                        ContentsManager.instance._controllerInfoUI.ShowController(mode);
                        _modelManager.SetBackGroundModel(GunshipModelManager.EBackGroundModelType.hangar);
                        ContentsManager.instance._gunshipSelectUI.Show();
                        ContentsManager.instance._gunshipInfoUI.Show();
                        ContentsManager.instance._gunshipInfoUI.SetHidePurchaseButton();
                        ContentsManager.instance._gunshipInfoUI.SetVisibleGaugeGroup(true);
                        ContentsManager.instance._gunshipInfoUI.SetVisibleIconGroup(false);
                        ContentsManager.instance._hangarWeaponSlotInfoUI.Show();
                        ContentsManager.instance._hangarEquipDatailInfoUI.Show();
                        ContentsManager.instance._userInfoUI.Show();
                        ContentsManager.instance._userInfoUI.ActiveExpInfo(false);
                        ContentsManager.instance._hangarEquipWeaponPageUI.Show();
                    }
                    break;
			// PvP entries show nothing here but still update _mode. OnNaviBtn already blocks pvp
			// while offline.
			case EGameMode.pvp:
			case EGameMode.pvpSelect:
				{



				}
				break;


            }

            // Stored only after both phases, so the next call tears down what this call showed.
            _mode = mode;

            // The tooltip is hidden on every switch that gets past the tutorial check.
            ContentsManager.instance._tooltipUI.Hide();

            if (screen != AnalysisController.EScreen.None)
            {
                AnalysisController.instance.LogScreen(screen);
            }                        
            
            ContentsManager.instance._navigationMenuUI.ShowHighlight(highlight);
        }

        public override void Show()
        {
            base.Show();
            // Turns on UI raycasting and registers UpdateData, so a language change redraws the
            // current mode.
            UIManager.instance.SetUseRaycast(true);            
            TELRATO.Languages.LanguageManager.instance.RegistLanguage(UpdateData);
        }

        void UpdateData()
        {
            // Reruns both phases with the same mode: the teardown hides the current widgets, and
            // the build shows them again with titles fetched from the language table, resetting
            // exp info and the gauge and icon groups as well.
            ChangeMode(_mode);            
        }

        public override void Hide()
        {
            base.Hide();
            ContentsManager.instance._gunshipInfoUI.Hide();
            ContentsManager.instance._userInfoUI.Hide();
            ContentsManager.instance._gunshipSelectUI.Hide();
            ContentsManager.instance._subMenuUI.Hide();
            ContentsManager.instance._modeSelectMenuUI.Hide();
            ContentsManager.instance._gunshipTreeUI.Hide();
            ContentsManager.instance._lobbyTutorialUI.Hide();
        }

        public override bool OnHelp()
        {
            // Maps the current mode to a tutorial. Modes without a case, such as campaignEpisode,
            // gunshipBuy and hangarMode, map to NONE.
            LobbyTutorialUI.eTUTORIAL tutorial = LobbyTutorialUI.eTUTORIAL.NONE;
            
            switch( _mode)
            {
                case EGameMode.lobby:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.LOBBY;
                    }
                    break;
                case EGameMode.gunshipTree:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.GUNSHIP_TREE;
                    }
                    break;
                case EGameMode.hangarGunshipSetting:
                    {
                        // The power-up tutorial takes precedence over the level-up tutorial when
                        // both flags are set. With neither flag set, no tutorial is chosen.
                        if ( ContentsManager.instance._hangarGunshipMaterialSlot.GetPowerUpTutorial() == true)
                        {
                            tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_MATERIAL;
                        }
                        else if (ContentsManager.instance._hangarGunshipMaterialSlot.GetLevelUpTutorial() == true)
                        {
                            tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_LEVELUP;
                        }
                        else
                        {
                            tutorial = LobbyTutorialUI.eTUTORIAL.NONE;    
                        }                        
                    }

                    break;
                case EGameMode.hangarWeaponSetting:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.HANGAR_WEAPON;
                    }
                    break;
                case EGameMode.campaignMissionSetting:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.CAMPAIGN_SETTING;
                    }
                    break;
                case EGameMode.campaignStage:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.CAMPAIGN_SELECT;
                    }
                    break;
                default:
                    {
                        tutorial = LobbyTutorialUI.eTUTORIAL.NONE;
                    } break;
            }

            // The panel switches to its tutorial view only for a real tutorial, but the tutorial
            // widget is asked to show even when the value is NONE.
            if (tutorial != LobbyTutorialUI.eTUTORIAL.NONE)
            {
                base._panel.ShowTutorial(string.Empty);                
            }

            ContentsManager.instance._lobbyTutorialUI.ShowTutorial(tutorial);

            return false;
        }

        public override bool OnBack()
        {            
            // Runs the base back handling, then returns false whatever the base returned.
            base.OnBack();

            return false;


        }

    }
}
