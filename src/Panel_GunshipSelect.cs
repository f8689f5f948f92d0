/*
 * Two arrow buttons for stepping through gunships. Clicks go to _onLeftBtn and _onRightBtn, each
 * followed by the base panel's click sound. The owner can hide either arrow, or keep it visible
 * but disabled.
 */
using System;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipSelect : Panel
    {
        [System.Serializable]
        public class Inspactor
        {
            public Button _leftBtn;
            public Button _rightBtn;
        }
        [UnityEngine.SerializeField]
        Inspactor _inspactor = new Inspactor();

        public Action _onLeftBtn;
        public Action _onRightBtn;

        public override void Awake()
        {
            base.Awake();

            _inspactor._leftBtn.onClick.AddListener(OnLeft);
            _inspactor._rightBtn.onClick.AddListener(OnRight);

            // Added after the forwarding listeners, so the sound plays after the callback returns.
            _inspactor._leftBtn.onClick.AddListener(this.OnClickSound);
            _inspactor._rightBtn.onClick.AddListener(this.OnClickSound);
        }

        /// <summary>
        /// Hides the whole button object. GunshipLeftButtonActive and GunshipRightButtonActive
        /// instead keep the button shown and only switch whether it accepts clicks.
        /// </summary>
        public void SetActiveLeft(bool active)
        {
            _inspactor._leftBtn.gameObject.SetActive(active);
        }

        public void SetActiveRight(bool active)
        {
            _inspactor._rightBtn.gameObject.SetActive(active);
        }

        /// <summary>
        /// Both callbacks are invoked without a null check, so they must be assigned before the
        /// first click.
        /// </summary>
        void OnLeft()
        {
            _onLeftBtn();
        }

        void OnRight()
        {
            _onRightBtn();
        }

        public void GunshipLeftButtonActive(bool isActive)
        {
            _inspactor._leftBtn.interactable = isActive;
        }

        public void GunshipRightButtonActive(bool isActive)
        {
            _inspactor._rightBtn.interactable = isActive;
        }
    }
}
