/*
 * Two-button selector panel. Each click is forwarded to _onLeftBtn or _onRightBtn, which must be
 * assigned first, and then plays the click sound. SetEnableLeftBtn and SetEnableRightBtn lock or
 * unlock each button on its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipBuySelect : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Button _leftBtn;
            public Button _rightBtn;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public System.Action _onLeftBtn;
        public System.Action _onRightBtn;

        public override void Awake()
        {
            base.Awake();
            // The forwarding listeners are registered before the sound listeners, so the owner's
            // callback runs first on each click.
            _inspactor._leftBtn.onClick.AddListener(OnLeft);
            _inspactor._rightBtn.onClick.AddListener(OnRight);
            _inspactor._leftBtn.onClick.AddListener(OnClickSound);
            _inspactor._rightBtn.onClick.AddListener(OnClickSound);
        }

        private void OnLeft()
        {
            _onLeftBtn();
        }

        private void OnRight()
        {
            _onRightBtn();
        }

        public void SetEnableLeftBtn(bool isEnable)
        {
            // A non-interactable button raises no onClick, so neither the callback nor the sound
            // fires.
            _inspactor._leftBtn.interactable = isEnable;
        }

        public void SetEnableRightBtn(bool isEnable)
        {
            _inspactor._rightBtn.interactable = isEnable;
        }
    }

}
