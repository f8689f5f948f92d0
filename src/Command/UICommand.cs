/*
 * Base class for button-like UI commands. Execute turns a per-call intensity into press and
 * release edges, and a static one-frame lock is checked by the click handling.
 */
using TELRATO.Input.Command;
using UnityEngine;

namespace TELRATO.Command
{
    public class UICommand : ICommand
    {
        private bool _press;

        /// <summary>
        /// Frame number stored by lockClick. IsLockClick stays true until Time.frameCount passes
        /// it, so a lock set in frame 100 blocks frame 100 only.
        /// </summary>
        public static int _lockFrame = 0;

        public static void lockClick()
        {
            _lockFrame = Time.frameCount;
        }

        public static bool IsLockClick()
        {
            if( _lockFrame < Time.frameCount)
			{
				return false;
			}
			
			return true;
        }

        /// <summary>
        /// Clears the press state without calling ButtonUp.
        /// </summary>
        public override void Reset()
        {
            _press = false;
        }

        public override void Execute(float intensity)
        {
            // Any positive intensity counts as a press: the first such call fires ButtonDown and
            // every one fires Button. Zero or negative intensity after a press fires ButtonUp
            // once.
            if (intensity > 0.0f)
            {
                if (_press == false)
                {
                    _press = true;
                    ButtonDown();
                }
                Button();
            }
            else
            {
                if (_press == true)
                {
                    _press = false;
                    ButtonUp();
                }
            }
        }

        public virtual void Button()
        {

        }

        public virtual void ButtonDown()
        {

        }

        public virtual void ButtonUp()
        {

        }
    }
}
