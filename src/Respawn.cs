/*
 * Waits about one second on a StopWatchTimer started at execute, then stops the timer and ends;
 * _count tracks the whole seconds left.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class Respawn : ActionTask<AIAgent>
    {
        private int _count;
        private StopWatchTimer _timer;

        public Respawn()
        {
            _timer = new StopWatchTimer();
        }

        protected override void OnExecute()
        {
            base.OnExecute();            
            
            _timer.Start(1.0f);
            _count = 0;
        }

        protected override void OnUpdate() 
        {
            base.OnUpdate();

            // Ends once the timer has run out, or if it was never started.
            if (_timer.IsStarted() && !_timer.IsTimedOut())
            {
                // Whole seconds remaining, rounded down.
                int _time = Mathf.FloorToInt(_timer.GetTimeLeft());
                if (_time != _count)
                {
                    _count = _time;
                }
            }
            else
            {
                _timer.Stop();

                EndAction();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
        }
    }
}
