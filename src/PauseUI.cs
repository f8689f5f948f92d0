/*
 * Runs the in-battle pause menu. Opening it blurs the camera, sets the game-wide pause flag and
 * hides the battle UI. Closing it undoes those steps and pushes the chosen sound, music and
 * control settings to the option manager. Moving between the menu, option, control and quit panels
 * goes through ChangeStep, which asks the InGameUI singleton to slide from the current panel to
 * the target and then records both the panel and the step. Init fills every caption from the
 * language table only once, guarded by a flag, so OnOpen can call it before Start has run without
 * repeating the work.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PauseUI : MonoBehaviour
    {
        public GameObject exitButton = null;
        public SlidePanel menuLayer = null;
        public SlidePanel optionLayer = null;
        public SlidePanel controlLayer = null;
        public SlidePanel exitLayer = null;

        public Text normalCaption = null;
        public Text controlCaption = null;
        public Text exitCaption = null;

        public Text soundCaption = null;
        public Text bgmCaption = null;
        public Text vibrationCaption = null;
        public Text controlTypeCaption = null;
        public Text sensitivityCaption = null;
        public Text reversCaption = null;
        public Text exitMessage = null;
        public Text yesLabel = null;
        public Text noLabel = null;

        /// <summary>
        /// The panel currently shown. It is passed to SetSlidLayer as the outgoing layer, so it
        /// must stay in step with _eStep.
        /// </summary>
        private SlidePanel _CurLayer = null;
        /// <summary>
        /// Starts at menu, matching Init pointing _CurLayer at menuLayer.
        /// </summary>
        private EStep _eStep = EStep.menu;

        /// <summary>
        /// Set at the end of Init's first run; any later Init call returns at once.
        /// </summary>
        protected bool _bInit = false;

        // Use this for initialization
        void Start()
        {
            Init();
        }

        void Init()
        {
            if (_bInit)
            {
                return;
            }
            normalCaption.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_General);
            controlCaption.text  = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Control);
            exitCaption.text  = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_BattleEnd);

            soundCaption.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Sound);
            bgmCaption.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Music);
            vibrationCaption.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Vibration);
            controlTypeCaption.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_ControlMethod);
            sensitivityCaption.text  = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_HorizontalReception);
            reversCaption.text  = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Inversion);
            exitMessage.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_BattleEndNotify);
            yesLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_Yes);
            noLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Pause_No);

            // Init leaves the blur off; OnOpen enables it right after calling Init.
            CameraManager._Instance.SetBlurEnable(false);

            // Only the menu panel stays active, so the first ChangeStep slides out from menuLayer.
            optionLayer.SetActive(false);
            controlLayer.SetActive(false);
            exitLayer.SetActive(false);

            _CurLayer = menuLayer;

            _bInit = true;
            if (optionLayer != null )
            {
                // The option panel's own setup runs once, after the init flag is set.
                optionLayer.Initialize();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // InGameUI advances the slide animation each frame; this component only requests
            // transitions through SetSlidLayer.
            if (Singleton<InGameUI>.instance != null)
            {
                Singleton<InGameUI>.instance.UpdateSlidPanel();
            }
        }

        /// <summary>
        /// Requesting the step that is already current does nothing. Example: at option,
        /// ChangeStep(EStep.control) slides optionLayer out and controlLayer in, then sets
        /// _CurLayer to controlLayer and _eStep to control.
        /// </summary>
        void ChangeStep(EStep step)
        {
            if (_eStep != step)
            {
                switch (step)
                {
                    case EStep.menu:
                        Singleton<InGameUI>.instance.SetSlidLayer(_CurLayer, menuLayer);
                        _CurLayer = menuLayer;
                        break;

                    case EStep.option:
                        Singleton<InGameUI>.instance.SetSlidLayer(_CurLayer, optionLayer);
                        _CurLayer = optionLayer;
                        break;

                    case EStep.control:
                        Singleton<InGameUI>.instance.SetSlidLayer(_CurLayer, controlLayer);
                        _CurLayer = controlLayer;
                        break;

                    case EStep.quit:
                        Singleton<InGameUI>.instance.SetSlidLayer(_CurLayer, exitLayer);
                        _CurLayer = exitLayer;
                        break;
                }
                _eStep = step;
            }
        }
        public void OnOpen()
        {
            // Init runs first, so the captions are filled even when the pause panel is opened
            // before its own Start.
            Init();
            gameObject.SetActive(true);
            CameraManager._Instance.SetBlurEnable(true);
            TSingleton<GameEnviroment>.instance.isPauseGame = true;

            // battle UI visible off
            Singleton<InGameUI>.instance.BattleUIVisible = false;

        }

        /// <summary>
        /// Back button. From a sub-panel it returns to the menu panel; from the menu itself it
        /// closes the pause screen.
        /// </summary>
        public void OnPrevMenu()
        {
            if(_eStep == EStep.menu)
            {
                OnClose();
            }
            else
            {
                ChangeStep(EStep.menu);
            }
        }

        /// <summary>
        /// index is cast straight to EStep, so button indices must match the enum values. The quit
        /// index saves user data instead of sliding to the exit panel, and the server save request
        /// is sent only while the user is online.
        /// </summary>
        public void OnSelectMenu(int index)
        {
            if (index == (int)EStep.quit)
            {
                //자동으로 저장렛고

                if (Singleton<UserData>.instance.Online == true)
                {
                    SaveRequest regist = new SaveRequest();
                    var msgHandler = TSingleton<GameMsgHandler>.instance;
                    msgHandler.OnSend(regist);
                }

                // The local save runs whether or not the server request was sent.
                Singleton<UserData>.instance.OnSave();
            }
            else
            {
                ChangeStep((EStep)index);
            }
        }

        /// <summary>
        /// Undoes OnOpen by clearing the blur and the pause flag and restoring the battle UI.
        /// Before that, it copies the option panel's values and the current input type into
        /// OptionMgr so that OnChangeOption applies them.
        /// </summary>
        public void OnClose()
        {
            CameraManager._Instance.SetBlurEnable(false);
            gameObject.SetActive(false);
            TSingleton<GameEnviroment>.instance.isPauseGame = false;

            OptionUI optionSlid = optionLayer.GetComponent<OptionUI>();
            if (optionSlid != null)
            {
                // Convert.ToInt32 rounds a fractional value to the nearest integer, with ties
                // going to the even one, so 48.5 becomes 48 and 49.5 becomes 50.
                Singleton<OptionMgr>.instance.SoundVolume = System.Convert.ToInt32(optionSlid.Sound.value);
                Singleton<OptionMgr>.instance.MusicVolume = System.Convert.ToInt32(optionSlid.BGM.value);
            }

            Singleton<OptionMgr>.instance.ControlType = GameManager.instance._eInputType;
            Singleton<OptionMgr>.instance.OnChangeOption();

            // battle UI visible on
            Singleton<InGameUI>.instance.BattleUIVisible = true;
            InGameUI.adjustUI.OnAdjustPanel();
        }
    }
}
