/*
 * Destroys the owner unit once agent.LifeSpan seconds have passed. A value of zero or less never
 * starts the timer, so nothing happens, and the action never ends by itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class LifeSpan : ActionTask<AIAgent>
    {
        float _fLifeSpan = 1.0f;
        StopWatchTimer _timer = new StopWatchTimer();

        public LifeSpan()
        {
        }


        protected override void OnExecute()
        {
            base.OnExecute();

            _fLifeSpan = agent.LifeSpan;
            if (_fLifeSpan > 0.0f)
            {
                _timer.Start(_fLifeSpan);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_timer.IsStarted() && _timer.IsTimedOut())
            {
                // Stopping the timer first keeps the destroy call from repeating on later frames.
                _timer.Stop();

                agent.Owner.DestoryOneSelf();
            }
        }
    }

}
