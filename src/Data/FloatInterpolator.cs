using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Moves a value linearly from one number to another over a time, one Update a frame.
    /// </summary>
    public class FloatInterpolator
    {
        private float _fFrom = 0.0f;
        private float _fTo = 0.0f;
        private float _fDuration = 0.0f;
        private float _fElapsedTime = 0.0f;
        private bool _bRunning = false;

        public float curValue { get; private set; }

        public FloatInterpolator()
        {
        }

        /// <summary>
        /// Stops and sets the value back to 0.
        /// </summary>
        public void Reset()
        {
            _fFrom = 0.0f;
            _fTo = 0.0f;
            _fDuration = 0.0f;
            _fElapsedTime = 0.0f;
            _bRunning = false;
            curValue = 0.0f;
        }

        public void Init(float from, float to)
        {
            _fFrom = from;
            _fTo = to;
            curValue = from;
        }

        /// <summary>
        /// Runs from the Init values over duration seconds (0 or less: reaches the end on the next
        /// Update).
        /// </summary>
        public void Start(float duration)
        {
            _fDuration = duration;
            _fElapsedTime = 0.0f;
            curValue = _fFrom;
            _bRunning = true;
        }

        /// <summary>
        /// Advances by this frame's time. True while running, the frame that reaches the end
        /// included (curValue is then the end value); false afterwards.
        /// </summary>
        public bool Update()
        {
            if (!_bRunning)
            {
                return false;
            }

            _fElapsedTime += Time.deltaTime;
            float t = (_fDuration > 0.0f) ? Mathf.Clamp01(_fElapsedTime / _fDuration) : 1.0f;
            curValue = Mathf.Lerp(_fFrom, _fTo, t);
            if (t >= 1.0f)
            {
                _bRunning = false;
            }
            return true;
        }
    }
}
