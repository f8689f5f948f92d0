using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Reveals the text of the MessageBox beside it a few characters at a time, then keeps it up
    /// for the stop time.
    /// </summary>
    public class TypeWrite : MonoBehaviour
    {
        public Text _text;

        private string _fullText = string.Empty;
        private float _speed = 0f;
        private float _stopTime = 0f;
        private float _elapsedTime = 0f;
        private bool _play = false;

        /// <summary>
        /// speed is characters per second; 0 or less shows the whole text at once.
        /// </summary>
        public void Play(float speed, float stopTime)
        {
            if (_text == null)
            {
                MessageBox box = GetComponent<MessageBox>();
                if (box != null)
                {
                    _text = box.message;
                }
            }
            if (_text == null)
            {
                return;
            }

            _fullText = _text.text ?? string.Empty;
            _speed = speed;
            _stopTime = stopTime;
            _elapsedTime = 0f;
            _play = true;
            UpdateText();
        }

        public bool IsPlay()
        {
            return _play;
        }

        void Update()
        {
            if (_play == false)
            {
                return;
            }

            _elapsedTime += Time.deltaTime;
            UpdateText();
        }

        void UpdateText()
        {
            float writeTime = (_speed > 0f) ? _fullText.Length / _speed : 0f;
            if (_elapsedTime >= writeTime)
            {
                _text.text = _fullText;
                // The text stays whole for the stop time, then the play ends.
                if (_elapsedTime >= writeTime + _stopTime)
                {
                    _play = false;
                }
            }
            else
            {
                int count = (int)(_elapsedTime * _speed);
                _text.text = _fullText.Substring(0, count);
            }
        }
    }
}
