/*
 * Condition that passes when canStartAction is set and the pending performAction is an attack; the
 * null check comes first, so a missing action returns false.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
    public class IsStartAttackAction : ConditionTask<AIAgent>
    {
        public IsStartAttackAction() : base()
        { }

        protected override bool OnCheck()
        {
            if (agent.canStartAction && agent.performAction != null && agent.performAction.actionType == PerformAction.EActionType.eAttack)
            {
                return true;
            }

            return false;
        }
    }
}
