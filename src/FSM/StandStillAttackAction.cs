/*
 * Keeps the agent in place firing at its enemy for PerformStandStillProperties.Duration seconds,
 * turning toward the enemy each frame. OnStop ends firing and reports the action done.
 */
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM
{
	public class StandStillAttackAction : ActionTask<AIAgent>
	{
        PerformAttackProp _performAction;

        StopWatchTimer _timer = new StopWatchTimer();

		public StandStillAttackAction()
		{
		}

		/// <summary>
		/// 动作执行一次
		/// </summary>
		protected override void OnExecute()
		{
            base.OnExecute();

            // Falls back to the first PerformAttackProperties entry when the agent has no current
            // action.
            _performAction = (PerformAttackProp)agent.performAction;
            if( _performAction == null )
            {
                _performAction = agent.PerformAttackProperties[0] as PerformAttackProp;
            }

            agent.canStartAction = false;

            var comp = agent.gameObject.GetComponent<PerformAchillesAttackSelector>();

            // Agents with a PerformAchillesAttackSelector pick a weapon and set its attack
            // property instead of calling StartFire directly.
            if (comp != null)
            {
                int index = agent.SelectWeapon();
                agent.SetAttackProperty( index, true );
            }
            else
            {
                agent.StartFire();
            }

            // 设置原地开炮的时间
            _timer.Start( agent.PerformStandStillProperties.Duration );
        }

		/// <summary>
		/// 动作跟新
		/// </summary>
		protected override void OnUpdate()
        {
            base.OnUpdate();

            // Ends when the timer was never started or has run out.
            if (_timer.IsStarted())
            {
                if (_timer.IsTimedOut() )
                {
                    EndAction();
                    return;
                }
            }
            else
            {
                EndAction();
                return;
            }

            // Losing the enemy ends the attack early.
            if( agent.GetEnemyTransform() == null )
            {
                EndAction();
                return;
            }

            agent.RotateTo( agent.GetEnemyTransform().position );


        }

		/// <summary>
		/// 动作退出一次
		/// </summary>
		protected override void OnStop()
		{
            base.OnStop();

            _timer.Stop();

            // Firing stops before the action is reported done and canStartAttack is cleared.
            agent.StopFire();


            agent.DoneAction();
            agent.canStartAttack = false;
        }
	}
}
