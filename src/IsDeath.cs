/*
 * Condition that passes exactly while the agent's isDeath flag is true, reading the flag without
 * changing it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsDeath : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.isDeath)
            {
                return true;
            }

            return false;
        }
    }
}
