/*
 * Condition that passes only while the agent's PvPAttackType is ePatrolAttack; sibling conditions
 * test the other PerformAttack attack types the same way.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
namespace TELRATO.FSM
{
    public class IsPatrolAttackAction : ConditionTask<AIAgent>
    {

        public IsPatrolAttackAction()
            : base()
        {
        }

        protected override bool OnCheck()
        {
            if (agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.ePatrolAttack)
            {
                return true;
            }

            return false;
        }
    }
}
