/*
 * Fades a logo with an alpha curve and raises a one-time middle action once the curve's play time
 * passes eventTime, then an end action through the callback handed to the curve. PlayLogo starts
 * it, and UpdateProcess must run every frame for the middle action to fire.
 */
using System;
using UnityEngine;

namespace TELRATO
{
    public class Panel_Logo : TELRATO.UI.Panel
    {
        [Header("Panel_Logo")]
        [SerializeField]
        private UIAlphaCurve _alphaCurve;

        public Action _onEffectEnd = null;
        public Action _middleEffect = null;

        [SerializeField]
        private float eventTime = 0.7f;

        [SerializeField]
        private bool _onEffect = true;

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            if (_alphaCurve.IsPlay() == true && _onEffect == true && _alphaCurve.PlayTime() > eventTime)
            {
                // Cleared before invoking so the middle action fires once; nothing here sets it
                // back to true, so a later PlayLogo won't raise it again.
                _onEffect = false;

                if (_middleEffect != null )
                    _middleEffect();
            }
        }
        public void PlayLogo()
        {
            _alphaCurve.Play(0, OnEffectEnd);
        }
        public void OnEffectEnd()
        {
            if (_onEffectEnd != null)
                _onEffectEnd();
        }
    }
}
