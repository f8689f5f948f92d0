/*
 * Condition that hands the agent's HasParentUnit result to the behaviour tree unchanged, reading
 * no other state.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class HasParentUnit : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.HasParentUnit())
            {
                return true;
            }

            return false;
        }
    }
}
