/*
 * Re-enables main-unit fire after a cooldown. Whenever canMainUnitFire is false, OnUpdate starts a
 * five-second timer and sets the flag back to true when it expires. The action never ends itself,
 * so it keeps watching for as long as the graph stays in this state.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace TELRATO.FSM
{
    public class UnitFireEvaluator : ActionTask<AIAgent>
    {
        StopWatchTimer _timer = new StopWatchTimer();
        float _CountDownDuration = 5.0f;
        //================================
        public UnitFireEvaluator() : base()
        { }

        protected override void OnExecute()
        {
            base.OnExecute();
        }

        protected override void OnUpdate()
        {
            if(agent.canMainUnitFire)
            {
                return;
            }

            if(!_timer.IsStarted())
            {
                _timer.Start(_CountDownDuration);
            }

            if(_timer.IsTimedOut())
            {
                _timer.Stop();
                agent.canMainUnitFire = true;
            }
        }

    }
}
