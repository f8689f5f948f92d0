/*
 * Scrolls the credits ScrollRect downward on every UpdateProcess and wraps back to the top at the
 * end. Press doubles the speed while it is set, and ResetScrollPos returns the view to the top.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_OptionCredit : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            public ScrollRect _scrollRect;
        }

        [SerializeField]
        private float _speed = 0.1f;
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        private bool _press = false;
        public void Press(bool press)
        {
            _press = press;
        }

        /// <summary>
        /// The wrap test subtracts the raw deltaTime rather than the scaled step, so the jump to
        /// the top (1.0) happens once the position is within one frame time of 0. With _speed 0.1,
        /// a 0.02 s frame moves the position by 0.002, or by 0.004 while pressed.
        /// </summary>
        public override void UpdateProcess()
        {
            if ((_inspactor._scrollRect.verticalNormalizedPosition - Time.deltaTime) <= 0)
            {
                _inspactor._scrollRect.verticalNormalizedPosition = 1.0f;
            }
            else
            {
                if (_press==false)
                    _inspactor._scrollRect.verticalNormalizedPosition -= Time.deltaTime * _speed;
                else
                    _inspactor._scrollRect.verticalNormalizedPosition -= Time.deltaTime * _speed * 2;
            }
        }

        public void ResetScrollPos()
        {
            _inspactor._scrollRect.verticalNormalizedPosition = 1.0f;
        }
    }
}
