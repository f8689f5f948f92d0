/*
 * Reveals a Text string one character at a time. Play stores the full string, clears the display
 * and restarts the clock. Each Update adds deltaTime times _speed, and each time the sum passes 1,
 * one more character is shown until the end callback fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class UITextSlide : MonoBehaviour
    {
        [SerializeField]
        private float _speed = 1.0f;

		bool	_play = false;
		float	_ticTime = 0.0f;
        private Text _text = null;
        private string _string = null;
        private int _cursor = 0;
        private Action _endAction = null;

		void Awake()
		{
            _text = GetComponent<Text>();
        }

        public void Play(Action endAction = null)
        {
            if (_text != null)
            {
                Play(_text.text, endAction);
            }
        }

        public void Play(string text, Action endAction = null)
        {
            if (_text == null)
            {
                return;
            }

            _play = true;
            _ticTime = 0.0f;
            _cursor = 0;
            _string = text;
            _text.text = string.Empty;
            _endAction = endAction;

            ProcessAnimation();
		}

		public void ProcessAnimation()
		{
			if (!_play)
			{
				return;
			}

            // The sum resets to 0 instead of subtracting 1, so at most one character appears per
            // frame. With _speed 20 and 0.02 s frames, a character appears every third frame,
            // about 17 per second.
            _ticTime += Time.deltaTime * _speed;
			if (_ticTime > 1.0f)
			{
				_ticTime = 0.0f;
                ++_cursor;
                // The end action runs before the final substring is written. For an empty string,
                // cursor 1 already passes the length, so play stops at once and the guard below
                // skips Substring.
                if(_cursor >= _string.Length)
                {
                    _play = false;
                    
                    if (_endAction != null)
                    {
                        _endAction.Invoke();
                    }
                }

                if (_string.Length > 0)
                {
                    _text.text = _string.Substring(0, _cursor);
                }
            }
        }

        /// <summary>
        /// Jumps to the full string and stops without invoking the end action.
        /// </summary>
        public void LastAnimation()
        {
			_play = false;
            _text.text = _string;
		}

        public void Update()
        {
            ProcessAnimation();
        }
    }

}
