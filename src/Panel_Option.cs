/*
 * Main options panel with rows of toggles for sound and BGM levels, buttons that lead to the
 * language, control, credit and save/load screens, and arcade and simulation mode buttons. Awake
 * wires every control to OnClickSound and to a public callback, so the panel only reports choices
 * and leaves acting on them to its owner. SelectSound and SelectBGM let the owner push a stored
 * choice back into the toggles. RefreshToggle marks the mode that InputManager reports.
 */
using UnityEngine;





using System;
using UnityEngine.UI;
using UnityEngine.Events;


namespace TELRATO
{
    public class Panel_Option : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Toggle[] _sound;
            public Toggle[] _bgm;

            public Button _languageBtn;
            public Button _controlBtn;
            public Button _creditBtn;
            public Button _saveLoadBtn;

            public Button _arcadeBtn;
            public Button _simulationBtn;

            public Image _arcadeImg;
            public Image _simulationImg;
        }


       [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action<int,bool> _onSoundBtn;
        public Action<int,bool> _onBgmBtn;


        public Action _onLanguageBtn;
        public Action _onControlBtn;
        public Action _onCreditBtn;
        public Action _onSaveLoadBtn;

        public Action _onSimulationBtn;
        public Action _onArcadeBtn;



        public override void Awake()
        {
            base.Awake();

      
            for (int i = 0; i < _inspactor._sound.Length; i++)
            {
                // Copying i into a local made fresh on each pass lets each closure report its own
                // toggle position; the for loop variable is shared by every pass and would read
                // the final length.
                var index = i;
                // The callback receives the toggle's index and its new state, so it runs when a
                // toggle turns off as well as when one turns on.
                _inspactor._sound[i].onValueChanged.AddListener((bool result) => { _onSoundBtn(index, result); });
                _inspactor._sound[i].onValueChanged.AddListener((bool result) => { OnClickSound(); });
            }
            
            for (int i = 0; i < _inspactor._bgm.Length; i++)
            {
                var index = i;
                _inspactor._bgm[i].onValueChanged.AddListener((bool result) => { _onBgmBtn(index, result); });
                _inspactor._bgm[i].onValueChanged.AddListener((bool result) => { OnClickSound(); });
            }
        


            _inspactor._languageBtn.onClick.AddListener(OnClickSound);
            _inspactor._controlBtn.onClick.AddListener(OnClickSound);
            _inspactor._creditBtn.onClick.AddListener(OnClickSound);
            _inspactor._saveLoadBtn.onClick.AddListener(OnClickSound);

            _inspactor._arcadeBtn.onClick.AddListener(OnClickSound);
            _inspactor._simulationBtn.onClick.AddListener(OnClickSound);



            _inspactor._languageBtn.onClick.AddListener(OnLanguage);
            _inspactor._controlBtn.onClick.AddListener(OnControl);
            _inspactor._creditBtn.onClick.AddListener(OnCredit);
            _inspactor._saveLoadBtn.onClick.AddListener(OnSaveLoad);

            _inspactor._arcadeBtn.onClick.AddListener(OnArcade);
            _inspactor._simulationBtn.onClick.AddListener(OnSimulation);

        }

        /// <summary>
        /// Clears every toggle and then turns on the one at idex; an idex outside the array throws.
        /// Each isOn change raises onValueChanged, so moving from toggle 2 to toggle 0 reports
        /// (2,false) and then (0,true) to _onSoundBtn, and OnClickSound runs for each.
        /// </summary>
        public void SelectSound(int idex)
        {
            for (int i = 0; i < _inspactor._sound.Length; i++)
            {
                _inspactor._sound[i].isOn = false;
            }

            _inspactor._sound[idex].isOn = true;
        }

        /// <summary>
        /// Same clear-then-set steps for the BGM row, reporting through _onBgmBtn.
        /// </summary>
        public void SelectBGM(int idex)
        {
            for (int i = 0; i < _inspactor._bgm.Length; i++)
            {
                _inspactor._bgm[i].isOn = false;
            }
            
            _inspactor._bgm[idex].isOn = true;
        }

        

        


        private void OnLanguage()
        {
            _onLanguageBtn();
        }

        private void OnControl()
        {
            _onControlBtn();
        }

        private void OnCredit()
        {
            _onCreditBtn();
        }

        private void OnSaveLoad()
        {
            _onSaveLoadBtn();
        }

        private void OnArcade()
        {
            _onArcadeBtn();
        }
        private void OnSimulation()
        {
            _onSimulationBtn();
        }



        /// <summary>
        /// Each image is shown only when InputManager's current type matches its mode; a type that
        /// is neither Daydream nor Daydream_v2 hides both.
        /// </summary>
        public void RefreshToggle()
        {
            _inspactor._simulationImg.enabled = InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream;
            _inspactor._arcadeImg.enabled = InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2;
        }
    }
}
