/*
 * Condition that passes only while the agent's PvPAttackType is eCubanAttack, letting the graph
 * choose that attack pattern over the other PvP attack types.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
namespace TELRATO.FSM
{
    public class IsStartCubanEightAttackAction : ConditionTask<AIAgent>
    {

        public IsStartCubanEightAttackAction()
            : base()
        {
        }

        protected override bool OnCheck()
        {
            if(agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.eCubanAttack)
            {
                return true;
            }

            return false;
        }
    }
}
