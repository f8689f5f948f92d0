using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Types out the text of its MessageBox (or of its own Text) one letter at a time, then holds
    /// it for a while; IsPlay is true until both are over.
    /// </summary>
    public class TypeWrite : MonoBehaviour
    {
        private Text _text = null;
        private string _fullText = string.Empty;
        private float _fLetterTime = 0.0f;
        private float _fStopTime = 0.0f;
        private float _fElapsedTime = 0.0f;
        private bool _bPlay = false;

        /// <summary>
        /// letterTime: seconds per letter (0 or less shows the whole text at once); stopTime:
        /// seconds the full text stays before the play ends.
        /// </summary>
        public void Play(float letterTime, float stopTime)
        {
            _text = FindText();
            _fullText = (_text != null && _text.text != null) ? _text.text : string.Empty;
            _fLetterTime = letterTime;
            _fStopTime = stopTime;
            _fElapsedTime = 0.0f;
            _bPlay = true;
            ShowLetters();
        }

        public bool IsPlay()
        {
            return _bPlay;
        }

        void Update()
        {
            if (!_bPlay)
            {
                return;
            }

            _fElapsedTime += Time.deltaTime;
            ShowLetters();
        }

        private void ShowLetters()
        {
            float typeTime = (_fLetterTime > 0.0f) ? _fLetterTime * _fullText.Length : 0.0f;
            int count = _fullText.Length;
            if (_fLetterTime > 0.0f && _fElapsedTime < typeTime)
            {
                count = Mathf.Min(_fullText.Length, (int)(_fElapsedTime / _fLetterTime));
            }

            if (_text != null)
            {
                _text.text = _fullText.Substring(0, count);
            }

            if (_fElapsedTime >= typeTime + _fStopTime)
            {
                _bPlay = false;
            }
        }

        private Text FindText()
        {
            MessageBox box = GetComponent<MessageBox>();
            if (box != null && box.message != null)
            {
                return box.message;
            }
            return GetComponentInChildren<Text>();
        }
    }
}
