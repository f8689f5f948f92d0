/*
 * Pages through controller description screens, one GameObject per page, in two modes: Daydream_v2
 * uses the _descArcade set and Daydream uses _descSimulation. When either mode toggle turns on, it
 * calls SetMode and then InitPage, which hides every page and jumps to page 0. The prev and next
 * buttons step currentIndex by one through OnModifyDesc. That method recomputes the page count for
 * the current mode, updates which buttons can be pressed, shows the single page, reports the index
 * through _descSlide and writes the page label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using TELRATO.Input;

namespace TELRATO
{
    public class Panel_ControlDesc : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[desc]")]
            public GameObject[] _descSimulation;
            public GameObject[] _descArcade;
            public Text _PageText;

            [Header("[Button]")]
            public Button _prevBtn;
            public Button _nextBtn;
            [Header("[Toggle]")]
            public Toggle _arcadeToggle;
            public Toggle _simulationToggle;
        }


        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action _backBtn;
        public Action<int> _descSlide;

        /// <summary>
        /// Index of the page last shown; it changes only when OnModifyDesc accepts a value in
        /// range.
        /// </summary>
        private int currentIndex;
        /// <summary>
        /// Page count of the current mode; the starting value of 1 is replaced on every
        /// OnModifyDesc call.
        /// </summary>
        private int MaxIndex = 1;

        /// <summary>
        /// Starts as Daydream, so the simulation page set is used until a toggle fires.
        /// </summary>
        private TELRATO.Input.Device.EType _curMode = TELRATO.Input.Device.EType.Daydream;
        public float PositionOffset = 450.0f;



        public override void Awake()
        {
            base.Awake();

            // Prev Btn
            if (_inspactor._prevBtn != null)
            {
                _inspactor._prevBtn.onClick.AddListener(OnPrevBtn);
                _inspactor._prevBtn.onClick.AddListener(OnClickSound);
            }

            // Next Btn
            if (_inspactor._nextBtn != null)
            {
                _inspactor._nextBtn.onClick.AddListener(OnNextBtn);
                _inspactor._nextBtn.onClick.AddListener(OnClickSound);
            }

            if (_inspactor._arcadeToggle != null)
            {
                _inspactor._arcadeToggle.onValueChanged.AddListener((result) =>
                {
                    if (result == true)
                    {
                        SetMode(TELRATO.Input.Device.EType.Daydream_v2);
                        InitPage();
                    }
                });
            }
            if (_inspactor._simulationToggle != null)
            {
                _inspactor._simulationToggle.onValueChanged.AddListener((result) =>
                {
                    if (result == true)
                    {
                        SetMode(TELRATO.Input.Device.EType.Daydream);
                        InitPage();
                    }
                });
            }
        }

        private void OnModifyDesc(int value)
        {
            // A mode other than these two leaves MaxIndex at its previous value.
            switch (_curMode)
            {
                case TELRATO.Input.Device.EType.Daydream_v2:
                    MaxIndex = _inspactor._descArcade.Length;
                    break;

                case TELRATO.Input.Device.EType.Daydream:
                    MaxIndex = _inspactor._descSimulation.Length;
                    break;
            }

            // prev and next btn checker
            if (_inspactor._prevBtn != null)
                _inspactor._prevBtn.interactable = !(value <= 0);
            if (_inspactor._nextBtn != null)
                _inspactor._nextBtn.interactable = !(value >= MaxIndex - 1);

            // over min index, over max index
            if (value < 0) return;
            // The buttons are updated before this range check, so an out-of-range value still
            // adjusts them but leaves the page, currentIndex and label unchanged. Example with 3
            // pages: value 2 shows the last page, disables next and labels it 3/3; value 3 also
            // disables next but returns here.
            if (value >= MaxIndex) return;

            SetDesc(value);

            // action
            if (_descSlide != null)
                _descSlide(value);

            // page index
            currentIndex = value;
            // The label is one-based: index 0 of 3 pages reads 1/3.
            if (_inspactor._PageText != null)
                _inspactor._PageText.text = string.Format("{0}/{1}", currentIndex + 1, MaxIndex);
        }

        /// <summary>
        /// Activates only the page at index in the current mode's set and deactivates the rest of
        /// that set. The other mode's set is not touched, which is why InitPage calls AllHide
        /// first.
        /// </summary>
        private void SetDesc(int index)
        {
            int max = 0;
            if (_curMode == TELRATO.Input.Device.EType.Daydream_v2)
            {
                max = _inspactor._descArcade.Length;

                for (int i = 0; i < max; i++)
                {
                    _inspactor._descArcade[i].SetActive(index == i);
                }
            }
            else
            {
                max = _inspactor._descSimulation.Length;

                for (int i = 0; i < max; i++)
                {
                    _inspactor._descSimulation[i].SetActive(index == i);
                }
            }
        }

        /// <summary>
        /// Prev and next only offset currentIndex by one; OnModifyDesc enforces the range.
        /// </summary>
        private void OnPrevBtn()
        {
            int value = currentIndex - 1;
            OnModifyDesc(value);
        }

        private void OnNextBtn()
        {
            int value = currentIndex + 1;
            OnModifyDesc(value);
        }



        /// <summary>
        /// Only stores the mode; callers follow it with InitPage to redraw.
        /// </summary>
        public void SetMode(TELRATO.Input.Device.EType mode)
        {
            _curMode = mode;
        }

        private void AllHide()
        {
            int max = _inspactor._descSimulation.Length;
            for (int i = 0; i < max; i++)
            {
                _inspactor._descSimulation[i].SetActive(false);
            }

            max = _inspactor._descArcade.Length;
            for (int i = 0; i < max; i++)
            {
                _inspactor._descArcade[i].SetActive(false);
            }
        }

        /// <summary>
        /// Resets to page 0 of the current mode and sets both toggles to match it. Setting isOn on
        /// a Unity Toggle raises onValueChanged when the value changes, so the listeners in Awake
        /// may call SetMode and InitPage again with the same mode.
        /// </summary>
        public void InitPage()
        {
            AllHide();

            OnModifyDesc(0);

            _inspactor._arcadeToggle.isOn = _curMode == TELRATO.Input.Device.EType.Daydream_v2;
            _inspactor._simulationToggle.isOn = _curMode == TELRATO.Input.Device.EType.Daydream;
        }
    }
}
