/*
 * Holds one instance of each UI wrapper used by the lobby, campaign, hangar, shop, in-game and
 * debug screens, all created by field initialisers when the singleton is constructed. Other UI
 * classes reach their siblings through TSingleton<ContentsManager>.instance, for example to switch
 * lobby modes on _tmpLobbyUI or to show the campaign sub-menus. Clear resets only the gunship
 * tree, gunship select, whole shop and debug menu wrappers; it does not touch the others.
 */
using UnityEngine;

using TELRATO.Contents.UI;

namespace TELRATO
{
    public class ContentsManager : TSingleton<ContentsManager>
    {
        public bool _reserveLanguageUI;
        public bool _reserveOptionSaveLoadUI;

        /// <summary>
        /// Every field below is built eagerly in declaration order, so creating the manager
        /// constructs all the wrappers even if a screen is never opened.
        /// </summary>
        public UIFadeUI _uiFadeUI = new UIFadeUI();
        public LoadingUI _loadingUI = new LoadingUI();
        public FadeUI _fadeUI = new FadeUI();
        public SystemMsgUI _systemMsgUI = new SystemMsgUI();
        public MessageBoxUI _messageBoxUI = new MessageBoxUI();
        public LogoUI _logoUI = new LogoUI();
        public IntroSceneUI _introSceneUI = new IntroSceneUI();
        public EulaUI _eulaUI = new EulaUI();
        public ConnectJoysticUI _connectJoysticUI = new ConnectJoysticUI();
        /// <summary>temp</summary> : 로비 UI.
        public tmpLobbyUI _tmpLobbyUI = new tmpLobbyUI();
        public ControllerInfoUI _controllerInfoUI = new ControllerInfoUI();
        public NavigationMenuUI _navigationMenuUI = new NavigationMenuUI();
        public GunshipInfoUI _gunshipInfoUI = new GunshipInfoUI();
        public UserInfoUI _userInfoUI = new UserInfoUI();
        public LoginUI _loginUI = new LoginUI();
        public SubMenuUI _subMenuUI = new SubMenuUI();
        public TooltipUI _tooltipUI = new TooltipUI();
        public GunshipSelectUI _gunshipSelectUI = new GunshipSelectUI();
        public Contents.UI.OptionUI _optionUI = new Contents.UI.OptionUI();
        public OptionLanguageUI _optionLanguageUI = new OptionLanguageUI();
        public OptionControlUI _optionControlUI = new OptionControlUI();
        public OptionCreditUI _optionCreditUI = new OptionCreditUI();
        public OptionSaveLoadUI _optionSaveLoadUI = new OptionSaveLoadUI();
        public ControlPopupUI _controlPopupUI = new ControlPopupUI();
        public LobbyTutorialUI _lobbyTutorialUI = new LobbyTutorialUI();
        public GoogleUserInfoUI _googleUserInfoUI = new GoogleUserInfoUI();
        public PurchaseUI _purchaseUI = new PurchaseUI();
        public SkipUI _skipUI = new SkipUI();
        /// <summary>
        /// CampaignTopMenuUI shows and hides this wrapper and the episode, stage and
        /// mission-setting wrappers below.
        /// </summary>
        public ModeSelectMenuUI _modeSelectMenuUI = new ModeSelectMenuUI();
        /// <summary>
        /// The field name differs from its type: this holds the campaign top menu.
        /// </summary>
        public CampaignTopMenuUI _campaignMenuUI = new CampaignTopMenuUI();
        public ActSelectMenuUI _actSelectMenuUI = new ActSelectMenuUI();
        public EpisodeSelectMenuUI _episodeSelectMenuUI = new EpisodeSelectMenuUI();
        public StageSelectMenuUI _stageSelectMenuUI = new StageSelectMenuUI();
        public MissionSettingMenuUI _missionSettingMenuUI = new MissionSettingMenuUI();
        public StartDirectingUI _startDirectingUI = new StartDirectingUI();
        public CampaignTitleMenuUI _campaignTitleMenuUI = new CampaignTitleMenuUI();
        public GunshipTreeTopMenuUI _gunshipTreeTopMenuUI = new GunshipTreeTopMenuUI();
        public GunshipTreeUI _gunshipTreeUI = new GunshipTreeUI();
        public GunshipBuyUI _gunshipBuyUI = new GunshipBuyUI();
        public GunshipBuySelectUI _gunshipBuySelectUI = new GunshipBuySelectUI();
        public HangarTopMenuUI _hangarTopMenuUI = new HangarTopMenuUI();
        public HangarModeSelectUI _hangarModeSelectUI = new HangarModeSelectUI();
        public HangarEquipWeaponPageUI _hangarEquipWeaponPageUI = new HangarEquipWeaponPageUI();
        public HangarWeaponSlotInfoUI _hangarWeaponSlotInfoUI = new HangarWeaponSlotInfoUI();
        public HangarEquipDetailInfoUI _hangarEquipDatailInfoUI = new HangarEquipDetailInfoUI();
        /// <summary>
        /// These two fields drop the UI suffix from their names but hold UI wrappers like the rest.
        /// </summary>
        public HangarGunshipHaveItemPageUI _hangarGunshipHaveItemPage = new HangarGunshipHaveItemPageUI();
        public HangarGunshipMaterialSlotUI _hangarGunshipMaterialSlot = new HangarGunshipMaterialSlotUI();
        public GunshipExpGaugeUI _gunshipExpGauge = new GunshipExpGaugeUI();
        public HangarLevelUpEffectUI _hangarLevelUpEffectUI = new HangarLevelUpEffectUI();
        public WholeShopUI _wholeShopUI = new WholeShopUI();
        //인게임.
        public TitleMenuUI _titleMenuUI = new TitleMenuUI();
        public tmpInGameUI _inGameUI = new tmpInGameUI();
        public InGameMenuUI _inGameMenuUI = new InGameMenuUI();
        public PauseMainUI _pauseMainUI= new PauseMainUI();
        public PauseGeneralUI _pauseGeneralUI = new PauseGeneralUI();
        public PauseControlUI _pauseControlUI = new PauseControlUI();
        public ControlDescUI _controlDescUI = new ControlDescUI();
        public InGameResultUI _inGameResultUI = new InGameResultUI();
        public InGameDeathUI _inGameDeathUI = new InGameDeathUI();
        public InGameTime _inGameTime = new InGameTime();
        public VrHudUI _vrHudUI = new VrHudUI();
        public tmpRadarUI _radarUI = new tmpRadarUI();
        public Contents.UI.DialogUI _dialogUI = new Contents.UI.DialogUI();
        public Contents.UI.AutoTargetUI _autoTargetUI = new Contents.UI.AutoTargetUI();
        public Contents.UI.MissionUI _missionUI = new Contents.UI.MissionUI();
        public InGameTutorialUI _tutorialUI = new InGameTutorialUI();
        public ShutterUI _shutterUI = new ShutterUI();
        public Contents.UI.MissionAssistUI _missionAssistUI = new Contents.UI.MissionAssistUI();
        /// <summary>
        /// Shown over other UI on the Popup layer; while it is visible InputManager updates are
        /// switched off.
        /// </summary>
        public DialogPopupUI _dialogPopupUI = new DialogPopupUI();
        /// <summary>  : 디버그 메뉴 UI.</summary>
        public DebugMenuUI _debugMenu = new DebugMenuUI();
        public DebugWindowUI _debugWindowUI = new DebugWindowUI();
        public DebugWindowLobbyUI _debugWindowLobbyUI = new DebugWindowLobbyUI();

        /// <summary>
        /// Calls each reset in turn, and _wholeShopUI exposes ClearUI rather than Clear. Any new
        /// wrapper that holds state must be added here to be reset as well.
        /// </summary>
        public void Clear()
        {
            this._gunshipTreeUI.Clear();
            this._gunshipSelectUI.Clear();
            this._wholeShopUI.ClearUI();
            this._debugMenu.Clear();
        }
    }
}
