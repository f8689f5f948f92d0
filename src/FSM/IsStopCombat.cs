/*
 * Condition that is true when the agent no longer resolves an enemy transform, the exact inverse
 * of HasEnemy.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class IsStopCombat : ConditionTask<AIAgent>
	{
        public IsStopCombat() : base()
        {}

		protected override bool OnCheck()
		{
            return (agent.GetEnemyTransform() == null) ? true : false;
		}
    }
}
