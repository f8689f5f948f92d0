/*
 * Condition that returns the agent's HasParentUnit result unchanged, so the behaviour graph can
 * branch on whether a parent unit exists.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
    public class HasParentUnit : ConditionTask<AIAgent>
    {
        public HasParentUnit() : base()
        { }

        protected override bool OnCheck()
        {
            if(agent.HasParentUnit())
            {
                return true;
            }
            return false;
        }
    }
}
