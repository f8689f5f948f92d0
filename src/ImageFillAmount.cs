/*
 * Sets or animates an Image's fillAmount. FillAmount applies a value at once and cancels any
 * animation; the Animation overloads start a linear blend from _startFillAmount to a target over a
 * given time, and Update advances it each frame.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class ImageFillAmount : MonoBehaviour {
        Image _this = null;

        float _accumTime = 0.0f;
        float _maxTime = 1.0f;

        bool _updateMotion = false;

        float _startFillAmount = 0.0f;
        float _targetFillAmount = 0.0f;

        void Awake() {
            _this = gameObject.GetComponent<Image>();
        }

        // Update is called once per frame 
        void Update() {
            if (_this == null) {
                return;
            }

            if(_updateMotion == false) {
                return;
            }

            _accumTime += Time.deltaTime;
            if(_accumTime > _maxTime) {
                _accumTime = _maxTime;
                _updateMotion = false;
            }

            // Example: start 0.2, target 0.8, time 1 s; after 0.5 s the fill is 0.2 + 0.6 × 0.5 =
            // 0.5.
            _this.fillAmount = _startFillAmount + ((_targetFillAmount - _startFillAmount) * (_accumTime / _maxTime));
        }

        public void FillAmount(float FillAmount) {
            if(_this == null) {
                // Covers calls that arrive before Awake has cached the Image.
                _this = gameObject.GetComponent<Image>();
            }

            _updateMotion = false;
            _this.fillAmount = FillAmount;
        }

        /// <summary>
        /// Keeps the previous _startFillAmount, 0 until the three-argument overload sets it, rather
        /// than the current fill.
        /// </summary>
        public void Animation(float targetFillAmount, float maxTime = 1.0f) {
            _updateMotion = true;
            _accumTime = 0.0f;

            _maxTime = maxTime;

            _targetFillAmount = targetFillAmount;
        }

        public void Animation(float startFillAmount, float targetFillAmount, float maxTime) {
            _updateMotion = true;
            _accumTime = 0.0f;

            _maxTime = maxTime;

            _targetFillAmount = targetFillAmount;
            _startFillAmount = startFillAmount;
        }

        public void Animation() {
            _updateMotion = true;
            _accumTime = 0.0f;
        }
    }
}
