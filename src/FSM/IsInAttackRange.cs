/*
 * Condition that passes when an enemy transform exists and lies within a fixed distance of the
 * owner's position.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class IsInAttackRange : ConditionTask<AIAgent>
	{
        public IsInAttackRange() : base()
        {}

		protected override bool OnCheck()
		{
            if(agent.GetEnemyTransform() == null)
            {
                return false;
            }

            float fDist = Vector3.Distance(agent.Owner.transform.position, agent.GetEnemyTransform().position);
            // The range is fixed in code rather than read from properties: an enemy 3.0 units away
            // counts as in range, one at 3.01 does not.
            float performAttackDistance = 3.0f;
            if (fDist <= performAttackDistance)
            {
                return true;
            }

            return false;
		}
    }
}
