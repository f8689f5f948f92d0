/*
 * Re-enables canMainUnitFire five seconds after finding it false, and never ends on its own.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class UnitFireEvaluator : ActionTask<AIAgent>
    {
        StopWatchTimer _timer = new StopWatchTimer();
        float _CountDownDuration = 5.0f;

        protected override void OnExecute()
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            // While firing is allowed the timer is left alone, so a countdown already running
            // carries on if the flag drops again.
            if (agent.canMainUnitFire)
            {
                return;
            }

            if (_timer.IsStarted() == false)
            {
                _timer.Start(_CountDownDuration);
            }

            if (_timer.IsTimedOut())
            {
                _timer.Stop();
                agent.canMainUnitFire = true;
            }
        }
    }
}
