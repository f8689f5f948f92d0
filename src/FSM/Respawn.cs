/*
 * Waits one second on a StopWatchTimer and then ends. While the timer runs, it keeps _count equal
 * to the remaining time floored to whole seconds.
 */
using System;
using UnityEngine;


namespace TELRATO.FSM
{
	/// <summary>
	/// 重生动作
	/// </summary>
	public class Respawn : ActionTask<AIAgent> 
	{
		public Respawn()
		{

		}

        StopWatchTimer _timer = new StopWatchTimer();
        /// <summary>
        /// The last floored remaining-seconds value; it is reset to 0 on each execute.
        /// </summary>
        int    _count = 0;

        /// <summary>
        /// 开始重生倒计时
        /// </summary>
		protected override void OnExecute()
		{
            base.OnExecute();

            _timer.Start(1.0f);
            _count = 0;
        }

        /// <summary>
        /// 动作跟新
        /// </summary>
		protected override void OnUpdate()
		{
            base.OnUpdate();

            // The task also ends when the timer was never started.
            if (_timer.IsStarted() && !_timer.IsTimedOut() )
            {
                int count = System.Convert.ToInt32(Mathf.FloorToInt(_timer.GetTimeLeft()));

                if (count != _count)
                {
                    _count = count;
                }
            }
            else
            {
                // The timer is stopped before ending, so it does not stay started into the next
                // execution.
                _timer.Stop();
                EndAction();
            }
        }

        /// <summary>
        /// 动作退出一次
        /// </summary>
		protected override void OnStop()
		{
            base.OnStop();


        }
	}
}
