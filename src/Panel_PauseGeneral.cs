/*
 * General pause settings: sound and BGM toggle arrays report each toggle's index and new state
 * through actions, and arcade and simulation buttons sit beside a popup with two alternative
 * contents. SelectSound and SelectBGM turn every toggle off and then the chosen one on, which
 * raises the actions for each toggle whose state changes. RefreshToggle marks the current input
 * device type with one of two images.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.Input;

namespace TELRATO
{
    public class Panel_PauseGeneral : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Toggle[] _sound;
            public Toggle[] _bgm;

            public Button _arcadeBtn;
            public Button _simulationBtn;
            public GameObject _popup;
            public GameObject _arcade;
            public GameObject _simulation;

            public Image _arcadeImg;
            public Image _simulationImg;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();
        #region Action
        public Action<int,bool> _onSoundBtn = null;
        public Action<int,bool> _onBgmBtn = null;

        public Action<int,bool> _onModeBtn = null;
        public Action _onArcadeBtn = null;
        public Action _onSimulationBtn = null;
        #endregion

        public float PositionOffset = 450f;

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();

            for (int i = 0; i < _inspactor._sound.Length; i++)
            {
                // A fresh copy per iteration, because a for-loop variable is shared by the lambdas
                // and they would all report the final index.
                int j = i;
                // _onSoundBtn must be assigned before a toggle changes, since the lambda calls it
                // with no null check.
                _inspactor._sound[i].onValueChanged.AddListener((result) => { _onSoundBtn(j, result); });
            }

            for (int i = 0; i < _inspactor._bgm.Length; ++i)
            {
                int j = i;
                _inspactor._bgm[i].onValueChanged.AddListener((result) => { _onBgmBtn(j, result); });
            }

            // Both buttons are optional; Unity's object truth check skips unassigned ones.
            if (_inspactor._arcadeBtn)
            {
                _inspactor._arcadeBtn.onClick.AddListener(OnArcadeBtn);
            }
            if (_inspactor._simulationBtn)
            {
                _inspactor._simulationBtn.onClick.AddListener(OnSimulationBtn);
            }
        }
        #endregion

        public void ShowSimulationPopup()
        {
            _inspactor._popup.SetActive(true);
            _inspactor._arcade.SetActive(false);
            _inspactor._simulation.SetActive(true);
        }
        public void ShowArcadePopup()
        {
            _inspactor._popup.SetActive(true);
            _inspactor._arcade.SetActive(true);
            _inspactor._simulation.SetActive(false);
        }
        public bool IsPopup()
        {
            // Reports the popup's own active flag, not whether it is visible in the hierarchy.
            return _inspactor._popup.activeSelf;
        }
        public void HidePopup()
        {
            _inspactor._popup.SetActive(false);
        }
        public void SelectSound(int idex)
        {
            // All toggles go off first: for index 2 of three, toggles 0 and 1 turn off (raising
            // _onSoundBtn(i, false) for any that were on), then 2 turns on. idex must be a valid
            // array index.
            for (int i = 0; i < _inspactor._sound.Length; ++i)
            {
                _inspactor._sound[i].isOn = false;
            }
            _inspactor._sound[idex].isOn = true;
        }
        public void SelectBGM(int idex)
        {
            for (int i = 0; i < _inspactor._bgm.Length; ++i)
            {
                _inspactor._bgm[i].isOn = false;
            }
            _inspactor._bgm[idex].isOn = true;
        }
        #region Button
        void OnArcadeBtn()
        {
            _onArcadeBtn();
        }
        void OnSimulationBtn()
        {
            _onSimulationBtn();
        }
        #endregion

        public void RefreshToggle()
        {
            // Each image is enabled only for its own device type, so with any other type both are
            // off.
            _inspactor._simulationImg.enabled = InputManager.instance.GetCurrentType() == Input.Device.EType.Daydream;
            _inspactor._arcadeImg.enabled = InputManager.instance.GetCurrentType() == Input.Device.EType.Daydream_v2;
        }
    }
}
