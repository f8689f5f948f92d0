/*
 * Condition that passes only while the agent's PvPAttackType is eStrafeAttack, letting the graph
 * choose that attack pattern over the other PvP types.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
    public class IsStartStrafeAttackAction : ConditionTask<AIAgent>
    {
        public IsStartStrafeAttackAction() : base()
        { }

        protected override bool OnCheck()
        {
            if(agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.eStrafeAttack)
            {
                return true;
            }
            return false;
        }
    }
}
