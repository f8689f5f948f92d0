/*
 * Condition that ends an attack when the enemy transform is gone or the agent's canStartAttack
 * flag has been cleared; either one alone is enough.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class IsStopAttack : ConditionTask<AIAgent>
	{
        public IsStopAttack() : base()
        {}

		protected override bool OnCheck()
		{
            if(agent.GetEnemyTransform() == null)
            {
                return true;
            }

            if(!agent.canStartAttack)
            {
                return true;
            }

            return false;
		}
    }
}
