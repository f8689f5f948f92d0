/*
 * Condition that passes exactly while the agent's isCompletePatrol flag is true; it reads the flag
 * and changes nothing.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsCompletePatrol : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.isCompletePatrol)
            {
                return true;
            }

            return false;
        }
    }
}
