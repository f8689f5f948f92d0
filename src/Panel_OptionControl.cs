/*
 * Pages through control-layout screens in two modes: Daydream uses _listSimulation and Daydream_v2
 * uses _listArcade. The page index is kept by the owner, not by the panel. The left and right
 * buttons ask the owner to move by -1 or +1 through _movePage, and SetVisible takes the index to
 * show. SetMode, which runs when either mode toggle turns on, asks the owner to reset its index
 * through _initIndex, sets the toggles, hides both lists and shows page 0. GetControlCount gives
 * the owner the page count for the current mode.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_OptionControl : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public GameObject[] _listSimulation;
            public GameObject[] _listArcade;

            public Button _leftPage;
            public Button _rightPage;
            public Text _pageText;

            public Toggle _arcadeToggle;
            public Toggle _simulationToggle;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        public Action<int> _movePage;

        public Action _initIndex;



        /// <summary>
        /// Defaults to Daydream; any other value selects the arcade list in SetVisible and
        /// GetControlCount.
        /// </summary>
        private TELRATO.Input.Device.EType _curMode = TELRATO.Input.Device.EType.Daydream;


        public override void Awake()
        {
            base.Awake();

            // Only the simulation list is hidden here; AllHide, called from SetMode, also hides
            // the arcade list.
            for (int i = 0; i < _inspactor._listSimulation.Length; i++)
            {
                _inspactor._listSimulation[i].gameObject.SetActive(false);
            }

            _inspactor._leftPage.onClick.AddListener(OnClickSound);
            _inspactor._rightPage.onClick.AddListener(OnClickSound);

            _inspactor._leftPage.onClick.AddListener(OnLeftPage);
            _inspactor._rightPage.onClick.AddListener(OnRightPage);
            _inspactor._arcadeToggle.onValueChanged.AddListener((result) =>
            {
                if (result == true)
                {
                    OnClickSound();
                    SetMode(TELRATO.Input.Device.EType.Daydream_v2);
                }
            });
            _inspactor._simulationToggle.onValueChanged.AddListener((result) =>
            {
                if (result == true)
                {
                    OnClickSound();
                    SetMode(TELRATO.Input.Device.EType.Daydream);
                }
            });
        }

        void OnLeftPage()
        {
            _movePage(-1);
        }

        void OnRightPage()
        {
            _movePage(1);
        }

        /// <summary>
        /// The order is: reset the owner's index through _initIndex, set the toggles, then redraw
        /// at page 0. Setting isOn can raise onValueChanged, but the listeners act only on true, so
        /// turning the other toggle off does not enter SetMode again.
        /// </summary>
        public void SetMode(TELRATO.Input.Device.EType mode)
        {
            _curMode = mode;

            _initIndex();
            _inspactor._arcadeToggle.isOn = _curMode == TELRATO.Input.Device.EType.Daydream_v2;
            _inspactor._simulationToggle.isOn = _curMode == TELRATO.Input.Device.EType.Daydream;

            AllHide();
            SetVisible(0);
        }


        /// <summary>
        /// Shows only the page at index in the current mode's list and updates the label and
        /// buttons. Example with 4 pages: index 0 gives 1 / 4 with left disabled, and index 3 gives
        /// 4 / 4 with right disabled. An index outside the list leaves every page hidden.
        /// </summary>
        public void SetVisible(int index)
        {
            int maxIndex = 0;

            if(_curMode == TELRATO.Input.Device.EType.Daydream)
            {
                maxIndex = _inspactor._listSimulation.Length;

                for (int i = 0; i < maxIndex; i++)
                {
                    _inspactor._listSimulation[i].gameObject.SetActive(i == index);
                }
            }
            else
            {
                maxIndex = _inspactor._listArcade.Length;

                for (int i = 0; i < maxIndex; i++)
                {
                    _inspactor._listArcade[i].gameObject.SetActive(i == index);
                }
            }

            _inspactor._pageText.text = (index + 1).ToString() + " / " + maxIndex.ToString();

            if (index == 0)
            {
                _inspactor._leftPage.interactable = false;
            }
            else
            {
                _inspactor._leftPage.interactable = true;
            }

            if (index + 1 == maxIndex)
            {
                _inspactor._rightPage.interactable = false;
            }
            else
            {
                _inspactor._rightPage.interactable = true;
            }
        }

        public void AllHide()
        {
            int max = 0;

            max = _inspactor._listSimulation.Length;
            for (int i = 0; i < max; i++)
            {
                _inspactor._listSimulation[i].gameObject.SetActive(false);
            }

            max = _inspactor._listArcade.Length;
            for (int i = 0; i < max; i++)
            {
                _inspactor._listArcade[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Page count of the current mode's list, the same count that SetVisible uses as maxIndex.
        /// </summary>
        public int GetControlCount()
        {
            int max = 0;

            if (_curMode == TELRATO.Input.Device.EType.Daydream)
            {
                max = _inspactor._listSimulation.Length;
            }
            else
            {
                max = _inspactor._listArcade.Length;
            }

            return max;
        }
    }
}
