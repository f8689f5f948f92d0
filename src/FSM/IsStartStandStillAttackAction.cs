/*
 * Condition that passes only while the agent's PvPAttackType is eStandStillAttack, letting the
 * graph choose that attack pattern over the other PvP attack types.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
namespace TELRATO.FSM
{
    public class IsStartStandStillAttackAction : ConditionTask<AIAgent>
    {
        public IsStartStandStillAttackAction()
            : base()
        {
        }

        protected override bool OnCheck()
        {
            if(agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.eStandStillAttack)
            {
                return true;
            }
            return false;
        }
    }

}
