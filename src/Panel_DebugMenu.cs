/*
 * A debug menu panel that turns button clicks into calls on public Action fields, which other code
 * assigns to carry out each debug command. Awake binds the buttons in the serialized Inspactor
 * group to matching handlers, and each handler forwards to its Action. Most handlers return
 * quietly when no Action is set, so a command can be left unassigned. The show-fps and exit
 * handlers call their Action directly, so those two Actions need to be set. ChangeFpsStatus is the
 * only method that writes back to the UI, and it updates the fps button label.
 */
using TELRATO.UI;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_DebugMenu : Panel
    {
        /// <summary>
        /// Scene references set in the Inspector. Awake reads them, so they must be filled in
        /// before the panel wakes.
        /// </summary>
        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// Groups the panel's UI references. A button name does not always match the Action it ends
        /// up firing: _stageButtonOpen drives _stageOpen and _testbuy_1 drives _buyProduct_1.
        /// </summary>
        [Serializable]
        public class Inspactor
        {
            /// <summary>
            /// The fps toggle's label. It may be left empty, because ChangeFpsStatus skips it when
            /// unset.
            /// </summary>
            public Text _fpsStatus;
            public Button _showfpsBtn;

            public Button _gunshipInvincible;
            public Button _weaponInfinite;
            public Button _exitBtn;
            public Button _createMoney;
            public Button _createItem;
            public Button _stageButtonOpen;
            public Button _systemReset;
            public Button _createItems;
            public Button _stageSuccess;
            public Button _debugWindow;
            public Button _highPower;
            public Button _testbuy_1;
            public Button _testbuy_2;
        }

        /// <summary>
        /// Callbacks filled in by the code that owns this menu, each invoked by its matching
        /// handler below. This _exitBtn is the Action, not the Inspactor button with the same name.
        /// </summary>
        public Action _exitBtn;
        public Action _showfpsBtn;

        public Action _gunshipInvincible;
        public Action _weaponInfinite;
        public Action _createMoney;
        public Action _createItem;
        public Action _stageOpen;
        public Action _systemReset;
        public Action _createItems;
        public Action _stageSuccess;
        public Action _debugWindow;
        public Action _highPower;

        public Action _buyProduct_1;
        public Action _buyProduct_2;

        /// <summary>
        /// base.Awake runs first so the Panel base is set up before any listeners are added.
        /// </summary>
        public override void Awake()
        {
            base.Awake();

            _inspactor._showfpsBtn.onClick.AddListener(OnShowFpsBtn);
            _inspactor._gunshipInvincible.onClick.AddListener(OnGunshipInvincible);
            _inspactor._weaponInfinite.onClick.AddListener(OnWeaponInfinite);
            _inspactor._exitBtn.onClick.AddListener(OnExitBtn);
            _inspactor._createMoney.onClick.AddListener(OnCreateMoney);
            _inspactor._createItem.onClick.AddListener(OnCreateItem);
            _inspactor._stageButtonOpen.onClick.AddListener(AllStageOpen);
            _inspactor._systemReset.onClick.AddListener(SystemReset);

            // _createItems, _stageSuccess and _highPower are the only buttons checked for null
            // here. Every other button is dereferenced directly, so it must be assigned in the
            // Inspector.
            if (_inspactor._createItems != null)
            {
                _inspactor._createItems.onClick.AddListener(OnCreateItems);
            }

            if (_inspactor._stageSuccess != null)
            {
                _inspactor._stageSuccess.onClick.AddListener(OnStageSuccess);
            }

            _inspactor._debugWindow.onClick.AddListener(OnDebugWindow);

            if (_inspactor._highPower != null)
            {
                _inspactor._highPower.onClick.AddListener(OnHighPower);
            }

            _inspactor._testbuy_1.onClick.AddListener(OnBuyProduct_1); 
            _inspactor._testbuy_2.onClick.AddListener(OnBuyProduct_2);
        }

        public void OnShowFpsBtn()
        {
            _showfpsBtn();
        }

        public void OnExitBtn()
        {
            _exitBtn();
        }

        /// <summary>
        /// The label names what the next click will do, so it is the opposite of the current state:
        /// show true (fps visible) gives "hide fps", false gives "show fps".
        /// </summary>
        public void ChangeFpsStatus(bool show)
        {
            if (_inspactor._fpsStatus == null)
                return;

            if (show)
                _inspactor._fpsStatus.text = "hide fps";
            else
                _inspactor._fpsStatus.text = "show fps";
        }

        /// <summary>
        /// This handler and the ones below share one pattern: an unset Action makes the click a
        /// no-op rather than a call through null.
        /// </summary>
        public void OnGunshipInvincible()
        {
            if (_gunshipInvincible == null)
                return;

            _gunshipInvincible();
        }

        public void OnWeaponInfinite()
        {
            if (_weaponInfinite == null)
                return;

            _weaponInfinite();
        }

        public void OnCreateMoney()
        {
            if (_createMoney == null)
                return;

            _createMoney();
        }

        public void OnCreateItem()
        {
            if (_createItem == null)
                return;

            _createItem();
        }

        public void SystemReset()
        {
            if (_systemReset == null)
                return;

            _systemReset();
        }

        /// <summary>
        /// Fired by the _stageButtonOpen button, and forwards to _stageOpen.
        /// </summary>
        public void AllStageOpen()
        {
            if (_stageOpen == null)
                return;

            _stageOpen();
        }

        public void OnCreateItems()
        {
            if (_createItems == null)
                return;

            _createItems();
        }

        public void OnStageSuccess()
        {
            if (_stageSuccess == null)
                return;

            _stageSuccess();
        }

        public void OnDebugWindow()
        {
            if (_debugWindow == null)
                return;

            _debugWindow();
        }

        /// <summary>
        /// Private, unlike its siblings. It is reached only through the _highPower listener added
        /// in Awake.
        /// </summary>
        void OnHighPower()
        {
            if (_highPower == null)
                return;

            _highPower();
        }

        /// <summary>
        /// Bound to the _testbuy_1 button. _testbuy_2 drives OnBuyProduct_2 the same way.
        /// </summary>
        public void OnBuyProduct_1()
        {
            if (_buyProduct_1 == null)
                return;

            _buyProduct_1();
        }

        public void OnBuyProduct_2()
        {
            if (_buyProduct_2 == null)
                return;

            _buyProduct_2();
        }
    }
}
