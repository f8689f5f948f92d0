/*
 * Popup with two mutually exclusive views, arcade and simulation, and two buttons whose clicks
 * Awake routes to _onSelectBtn and _onTutorialBtn.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_ControlPopup : UI.Panel
    {
        [System.Serializable]
        public class Inspector
        {
            public GameObject _Arcade;
            public GameObject _Simulation;

            public Button _SelectBtn;
            public Button _TutorialBtn;
        }

        [SerializeField]
        private Inspector _inspector = new Inspector();

        public System.Action _onSelectBtn;
        public System.Action _onTutorialBtn;

        /// <summary>
        /// base.Awake runs first, and then the listeners are added once. The callbacks are read at
        /// click time, so they can be assigned after Awake but must be set before the first click.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            _inspector._SelectBtn.onClick.AddListener(OnSelectBtn);
            _inspector._TutorialBtn.onClick.AddListener(OnTutorialBtn);
        }

        /// <summary>
        /// Each Show method turns one view on and the other off, so only one view is visible at a
        /// time.
        /// </summary>
        public void ShowArcadePopup()
        {
            _inspector._Simulation.SetActive(false);
            _inspector._Arcade.SetActive(true);
        }

        public void ShowSimulationPopup()
        {
            _inspector._Simulation.SetActive(true);
            _inspector._Arcade.SetActive(false);
        }

        private void OnSelectBtn()
        {
            _onSelectBtn();
        }

        private void OnTutorialBtn()
        {
            _onTutorialBtn();
        }
    }
}
