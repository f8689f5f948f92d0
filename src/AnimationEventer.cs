/*
 * Gives an object's legacy Animation component public calls that pause, resume or restart its
 * default clip, play a named sound through SoundManager, or run a callback that other code assigns
 * to _onAnimationEventAction.
 */
using UnityEngine;
using System;

namespace TELRATO {
    public class AnimationEventer : MonoBehaviour {
        /// <summary>
        /// Left null, SetEndEvent does nothing.
        /// </summary>
        public Action _onAnimationEventAction = null;

        public void SetEndEvent() {
            if (_onAnimationEventAction != null) {
                _onAnimationEventAction();
            }
        }

        public void SetPause() {
            Animation am = this.gameObject.GetComponent<Animation>();
            am[am.clip.name].speed = 0f;
        }

        public void OnPlay() {
            Animation am = this.gameObject.GetComponent<Animation>();
            am[am.clip.name].speed = 1f;
        }

        public void OnStart(float time = 0f)
        {
            Animation am = this.gameObject.GetComponent<Animation>();
            am.Stop();
            // Setting the time between Stop and Play starts playback at that offset, 0 by default.
            am[am.clip.name].time = time;
            am.Play();
        }

        public void OnFxSound(string name) {
            Singleton<SoundManager>.instance.Play(name, false, true);
        }
    }
}
