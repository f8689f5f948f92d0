/*
 * Behaviour-tree condition that passes exactly while the agent's canMainUnitFire flag is true; it
 * only reads the flag.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class CanMainUnitFire : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.canMainUnitFire)
            {
                return true;
            }

            return false;
        }
    }
}
