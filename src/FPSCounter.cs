using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class FPSCounter : MonoBehaviour {
        /// <summary>
        /// Seconds between display refreshes; ShowFps resets it to 0.5 each time the display turns
        /// on.
        /// </summary>
        private float _updateInterval = 0.5f;

        private Text _fpsText;
        private float _accum; // FPS accumulated over the interval
        private int _frames; // Frames drawn over the interval
        private float _timeLeft; // Left time for current interval
        private float _deltaTime = 0.0f;

        public Vector3 Axis = Vector3.zero;

        /// <summary>
        /// Public field, so it can be set in the inspector; Start still disables the text, so
        /// ShowFps toggling is what shows it.
        /// </summary>
        public bool _isShow = false;

        public bool isShow {
            get { return _isShow; }
        }

        // Use this for initialization
        void Start () {
            _fpsText = this.GetComponent<Text>();
            _fpsText.enabled = false;
        }

        // Update is called once per frame
        void Update () {
            if (_isShow) {
                UpdateFPS();
            }
        }

        public void ShowFps() {
            // Toggles; each time it turns on, counters restart so the first reading covers only
            // fresh frames.
            _isShow = !_isShow;

            if (_isShow) {
                _updateInterval = 0.5f;

                _accum = 0.0f;
                _frames = 0;
                // Zero makes the first frame finish an interval immediately and show a value at
                // once.
                _timeLeft = 0f;

                _fpsText.enabled = true;
            }
            else {
                _fpsText.enabled = false;
            }
        }

        /* 정확성 보다 꾸준함의 미학 */
        void UpdateFPS() {
            /* 출처 : https://docs.unity3d.com/kr/530/ScriptReference/Time.html */
            _timeLeft -= Time.unscaledDeltaTime;
            _accum += Time.unscaledDeltaTime;
            ++_frames;

            // Interval ended - update GUI text and start new interval
            if ( _timeLeft <= 0.0 ) {
                // display two fractional digits (f2 format)
                float fps = _frames / _accum;
                _fpsText.text = string.Format("FPS : {0:F2}", fps);

                // Added, not reset, so overshoot carries into the next interval.
                _timeLeft += _updateInterval;
                _accum = 0f;
                _frames = 0;
            }
        }

        void UpdateFPS2() {
            // Exponential smoothing with factor 0.1; at a steady 20 ms per frame it settles at
            // 20.0 ms (50 fps).
            _deltaTime += (Time.deltaTime - _deltaTime) * 0.1f;
            float msec = _deltaTime * 1000.0f;
            float fps = 1.0f / _deltaTime;

            _fpsText.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        }
    }
}
