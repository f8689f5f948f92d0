/*
 * Control settings page of the pause screen: three buttons and two sliders forward user input to
 * public actions, and a set of curves plays at index 0 when the page opens and at index 1 when it
 * closes. EndAnimation hands the caller's completion action only to the horizontal animation, so
 * the close finishes on that curve's timing. The slider setters change range and value, and the
 * value change also raises the slider actions when the value differs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_PauseControl : TELRATO.UI.Panel
    {
        [Serializable]
        public class Inspactor
        {
            [Header("[Anim]")]
            public UIAnimationCurve _horizontalAnim;
            public UIAnimationCurve _verticalAnim;
            public UIAnimationCurve _invenLookAnim;
            public UIAnimationCurve _controlTypeAnim;
            public UIAlphaCurve     _horizontalAlphaCurve;
            public UIAlphaCurve     _verticalAlphaCurve;

            [Header("[Button]")]
            public Button _backBtn;
            public Button _invertLookBtn;
            public Button _controltypeBtn;

            public Slider _horizontalSlider;
            public Slider _verticalSlider;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        #region Action
        /// <summary>
        /// All five actions are invoked with no null check, so each must be assigned before its
        /// control can be used.
        /// </summary>
        public Action _backBtn = null;
        public Action _invertLookBtn = null;
        public Action _controltypeBtn = null;

        public Action<float> _horizontalSlider = null;
        public Action<float> _verticalSlider = null;
        #endregion

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();

            _inspactor._backBtn.onClick.AddListener(OnBackBtn);
            _inspactor._invertLookBtn.onClick.AddListener(OnInvertLookBtn);
            _inspactor._controltypeBtn.onClick.AddListener(OnControltypeBtn);

            // Sliders get no click sound; only the three buttons do.
            _inspactor._horizontalSlider.onValueChanged.AddListener(OnHorizontalSlider);
            _inspactor._verticalSlider.onValueChanged.AddListener(OnVerticalSlider);

            _inspactor._backBtn.onClick.AddListener(OnClickSound);
            _inspactor._invertLookBtn.onClick.AddListener(OnClickSound);
            _inspactor._controltypeBtn.onClick.AddListener(OnClickSound);

        }
        #endregion

        public void StartAnimation()
        {
            _inspactor._horizontalAnim.Play(0);
            _inspactor._verticalAnim.Play(0);
            _inspactor._invenLookAnim.Play(0);
            _inspactor._controlTypeAnim.Play(0);
            _inspactor._horizontalAlphaCurve.Play(0);
            _inspactor._verticalAlphaCurve.Play(0);
        }
        public void EndAnimation(Action _endAction)        
        {
            // Only this curve receives _endAction; the other five curves play without a callback.
            _inspactor._horizontalAnim.Play(1, _endAction);
            _inspactor._verticalAnim.Play(1);
            _inspactor._invenLookAnim.Play(1);
            _inspactor._controlTypeAnim.Play(1);
            _inspactor._horizontalAlphaCurve.Play(1);
            _inspactor._verticalAlphaCurve.Play(1);

        }

        public void VerticalSlider(float value, float min, float max)
        {
            // Range is set before value so the value is clamped against the new limits, e.g. value
            // 2 with min 0 and max 5 stays 2 rather than being clamped by an older max of 1.
            _inspactor._verticalSlider.minValue = min;
            _inspactor._verticalSlider.maxValue = max;

            _inspactor._verticalSlider.value = value;
        }

        public void HorizontalSlide(float value, float min, float max)
        {
            // Same order as VerticalSlider: limits first, then the value.
            _inspactor._horizontalSlider.minValue = min;
            _inspactor._horizontalSlider.maxValue = max;

            _inspactor._horizontalSlider.value = value;
        }

        private void OnHorizontalSlider(float value)
        {
            // Also runs when HorizontalSlide changes the value from code, not only on user drags.
            _horizontalSlider(value);
        }

        private void OnVerticalSlider(float value)
        {
            _verticalSlider(value);
        }

        private void OnInvertLookBtn()
        {
            _invertLookBtn();
        }
        private void OnControltypeBtn()
        {
            _controltypeBtn();
        }
        private void OnBackBtn()
        {
            _backBtn();
        }
    }
}
