/*
 * Plays an opening animation and reports its end: Awake routes the animation event to SetEndEvent,
 * which calls _onDirectingEnd only when assigned.
 */
using System;
using UnityEngine;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_StartDirecting : Panel
    {
        [SerializeField] protected Animation _animation;
        [SerializeField] protected GameObject _root;
        [SerializeField] protected AnimationEventer     _animationEventer;

        public Action _onDirectingEnd = null;
        // ============================================================================= //
    
        public override void Awake()
        {
            base.Awake();

            _animationEventer._onAnimationEventAction = SetEndEvent;
        }

        private void SetEndEvent()
        {
            if (_onDirectingEnd != null)
                _onDirectingEnd();
        }

        public void Play()
        {
            // Plays the Animation component's default clip.
            _animation.Play();
        }
    }
}
