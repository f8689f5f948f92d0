/*
 * Pause main menu with a start state that shows the title, a menu of general, control and exit
 * buttons, and an exit confirmation with yes and no. Each state method toggles the two roots,
 * plays its animations, picks a default selectable on GearVR, calls SelectableBaseObj and records
 * the state. While a state's entrance animation runs, a flag set at its start and cleared by one
 * curve's callback makes that state's buttons ignore clicks. Button handlers only forward to
 * public actions, which the owner must assign.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_PauseMain : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Anim]")]
            public UIScaleCurve _generalScaleCurve;
            public UIScaleCurve _controlScaleCurve;
            public UIScaleCurve _exitScaleCurve;
            public UIScaleCurve _exitYesScaleCurve;
            public UIScaleCurve _exitNoScaleCurve;
            public UITextSlide _titleTextSlide;
            public UITextSlide _descTextSlide;

            [Header("[Root]")]
            public GameObject _menuRoot;
            public GameObject _exitRoot;

            [Header("[Desc]")]
            public Text _title;
            public Text _desc;

            [Header("[Button]")]
            public Button _generalBtn;
            public Button _controlBtn;
            public Button _exitBtn;
            public Button _exitYesBtn;
            public Button _exitNoBtn;
            public Button _backBtn;
            public Button _debugBtn;
            public Button _deadzoneBtn;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action _startEffectEnd = null;

        /// <summary>
        /// SetStartState stores Menu, so IsMenuState returns true after either the start or the
        /// menu state.
        /// </summary>
        enum EState { Start, Menu, Exit }

        #region Action
        public Action _generalBtn = null;
        public Action _controlBtn = null;
        public Action _exitBtn = null;
        public Action _exitYesBtn = null;
        public Action _exitNoBtn = null;
        public Action _backBtn = null;
        public Action _deadzoneBtn = null;
        #endregion

        /// <summary>
        /// Each flag is set when an entrance animation begins and cleared by one scale curve's
        /// callback; the menu flag guards general, control, exit and back, the exit flag guards yes
        /// and no.
        /// </summary>
        private bool _MenuEffecting = false;
        private bool _ExitEffecting = false;

        private EState _state = EState.Menu;
        public float PositionOffset = 450f;

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();

            _inspactor._generalBtn.onClick.AddListener(OnGeneralBtn);
            _inspactor._controlBtn.onClick.AddListener(OnControlBtn);
            _inspactor._exitBtn.onClick.AddListener(OnExitBtn);
            _inspactor._exitYesBtn.onClick.AddListener(OnExitYesBtn);
            _inspactor._exitNoBtn.onClick.AddListener(OnExitNoBtn);
            _inspactor._backBtn.onClick.AddListener(OnBackBtn);

            _inspactor._generalBtn.onClick.AddListener(OnClickSound);
            _inspactor._controlBtn.onClick.AddListener(OnClickSound);
            _inspactor._exitBtn.onClick.AddListener(OnClickSound);
            _inspactor._exitYesBtn.onClick.AddListener(OnClickSound);
            _inspactor._exitNoBtn.onClick.AddListener(OnClickSound);
            _inspactor._backBtn.onClick.AddListener(OnClickSound);


            // Deadzone and debug buttons are optional and hidden at start; the deadzone button
            // gets no listener here.
            if (_inspactor._deadzoneBtn != null)
                _inspactor._deadzoneBtn.gameObject.SetActive(false);

            if (_inspactor._debugBtn != null)
                _inspactor._debugBtn.gameObject.SetActive(false);
        }
        #endregion

        public void SetStartState()
        {
            var desc = TableManager.instance.language.GetLanguage(203002);

            // Title gets the same localized string SetMenuState uses; the description is shown but
            // emptied before both text slides play.
            _inspactor._title.text = desc;
            _inspactor._desc.gameObject.SetActive(true);
            _inspactor._desc.text = string.Empty;

            _inspactor._titleTextSlide.Play(null);
            _inspactor._descTextSlide.Play(null);

            _inspactor._menuRoot.SetActive(false);
            _inspactor._exitRoot.SetActive(false);

            // Only on GearVR is the default selection changed; elsewhere _selectable keeps its
            // earlier value when SelectableBaseObj is called.
            if (Framework.instance._platform == Framework.Platform.GearVR)
            {
                _selectable = _inspactor._controlBtn;
            }
            SelectableBaseObj();

            // Raised within this call, before the state is set, not from an animation callback.
            if (_startEffectEnd != null)
                _startEffectEnd();

            _state = EState.Menu;
        }

        public void SetMenuState()
        {
            AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Pause_Main);
            // Set before the curves start, and only the general curve's callback clears it, so the
            // menu buttons unlock when that curve ends.
            _MenuEffecting = true;
            _inspactor._desc.gameObject.SetActive(false);
            var desc = TableManager.instance.language.GetLanguage(203002);
            _inspactor._title.text = desc;
            _inspactor._menuRoot.SetActive(true);
            _inspactor._exitRoot.SetActive(false);

            _inspactor._generalScaleCurve.Play(0, ()=> { _MenuEffecting = false; });
            _inspactor._controlScaleCurve.Play(0);
            _inspactor._exitScaleCurve.Play(0);

            if (Framework.instance._platform == Framework.Platform.GearVR)
            {
                _selectable = _inspactor._generalBtn;
            }
            SelectableBaseObj();

            _state = EState.Menu;
        }

        public void SetExitState()
        {
            AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Pause_AbortMission);
            _ExitEffecting = true;
            var desc = TableManager.instance.language.GetLanguage(203008);
            // The title changes through the slide with the new string, whereas SetMenuState
            // assigns the title text directly.
            _inspactor._titleTextSlide.Play(desc,null);
            _inspactor._menuRoot.SetActive(false);
            _inspactor._exitRoot.SetActive(true);

            _inspactor._exitYesScaleCurve.Play(0, ()=> { _ExitEffecting = false; });
            _inspactor._exitNoScaleCurve.Play(0);

            if (Framework.instance._platform == Framework.Platform.GearVR)
            {
                _selectable = _inspactor._exitYesBtn;
            }

            SelectableBaseObj();

            _state = EState.Exit;
        }

        public bool IsMenuState()
        {
            return _state == EState.Menu;
        }

        #region Button
        private void OnGeneralBtn()
        {
            // Ignored while the menu entrance animation plays; _generalBtn must be assigned or the
            // call fails.
            if (_MenuEffecting == true)
                return;

            _generalBtn();
        }
        private void OnControlBtn()
        {
            if (_MenuEffecting == true)
                return;

            _controlBtn();
        }
        private void OnExitBtn()
        {
            if (_MenuEffecting == true)
                return;

            _exitBtn();
        }
        private void OnExitYesBtn()
        {
            if (_ExitEffecting == true)
                return;

            _exitYesBtn();
        }
        private void OnExitNoBtn()
        {
            if (_ExitEffecting == true)
                return;

            _exitNoBtn();
        }
        private void OnBackBtn()
        {
            // Back uses the menu flag, so the exit animation does not block it.
            if (_MenuEffecting == true)
                return;

            _backBtn();
        }

        public void OnDeadZoneBtn()
        {
        }
        #endregion

        public void ShowDebugMenu()
        {
            // Nothing in this class wires this to the debug button, which Awake hides.
            ContentsManager.instance._debugMenu.Show();
        }
    }
}
