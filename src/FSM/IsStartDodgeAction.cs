/*
 * Condition that passes when canStartAction is set and the pending performAction is a dodge; the
 * null check comes first, so a missing action returns false.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
    public class IsStartDodgeAction : ConditionTask<AIAgent>
    {
        public IsStartDodgeAction() : base()
        { }

        protected override bool OnCheck()
        {
            if (agent.canStartAction && agent.performAction != null && agent.performAction.actionType == PerformAction.EActionType.eDodge)
            {
                return true;
            }
            return false;
        }
    }
}
