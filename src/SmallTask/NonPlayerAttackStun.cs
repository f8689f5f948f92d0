/*
 * Stops a non-player unit's attacks for a set time. Start raises an attack stun on the unit's AI
 * agent and starts a stopwatch, and Update completes the task once it times out. The completion
 * action then releases the stun, so each stun added here is matched by one release.
 */
using UnityEngine;

namespace TELRATO.SmallTask
{
    public class NonPlayerAttackStun : Task
    {
        private NonPlayerUnit _unit;
        private AIAgent _agent;

        private StopWatchTimer _timer = new StopWatchTimer();
        private float _duration = 1.0f;

        public NonPlayerAttackStun(NonPlayerUnit unit, float duration)
        {
            _unit = unit;
            _duration = duration;
            // The agent is read once here, so later changes to unit.agent are not seen by this
            // task.
            _agent = _unit.agent;
            _completeAction = CompleteAction;
        }

        public override void Start()
        {
            // With no agent there is nothing to stun, so the task completes at once and
            // CompleteAction's null check skips the release.
            if( _agent == null)
            {
                _state = EState.Complete;
            }
            else
            {
                _agent.AddAttkStun();
                _timer.Start(_duration);
                _state = EState.Update;
            }
        }


        protected override void Update()
        {
            if( _timer.IsStarted())
            {
                if( _timer.IsTimedOut())
                {
                    _timer.Stop();
                    _state = EState.Complete;
                }
            }
        }

        private void CompleteAction()
        {
            if( _agent != null)
            {
                _agent.ReleaseAttkStun();
            }
        }
    }
}
