/*
 * Fires at the current enemy without moving for PerformStandStillProperties.Duration seconds,
 * turning to face it each update, and ends early when the enemy is gone. OnStop stops fire,
 * reports DoneAction and clears canStartAttack.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class StandStillAttackAction : ActionTask<AIAgent>
    {
        private TELRATO.AI.PerformAttackProp _performAction;
        private StopWatchTimer _timer = new StopWatchTimer();

        protected override void OnExecute()
        {
            base.OnExecute();
            _performAction = agent.performAction as TELRATO.AI.PerformAttackProp;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            agent.canStartAction = false;
            // Agents with a PerformAchillesAttackSelector pick a weapon and apply its attack
            // property instead of calling StartFire.
            PerformAchillesAttackSelector com = agent.gameObject.GetComponent<PerformAchillesAttackSelector>();
            if (com != null)
            {
                int index = agent.SelectWeapon();
                agent.SetAttackProperty(index, true);
            }
            else
            {
                agent.StartFire();
            }

            _timer.Start(agent.PerformStandStillProperties.Duration);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // The timer is checked before the enemy, so an expired timer ends the action even
            // while an enemy is present.
            if (_timer.IsStarted() && _timer.IsTimedOut())
            {
                EndAction();
                return;
            }

            if (agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }

            agent.RotateTo(agent.GetEnemyTransform().position);

        }

        protected override void OnStop()
        {
            base.OnStop();

            _timer.Stop();
            agent.StopFire();
            agent.DoneAction();
            agent.canStartAttack = false;
        }
	}
}
