/*
 * Passes when either the agent has no enemy transform or canStartAttack is false. It fails only
 * with a target present and attacking allowed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStopAttack : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.GetEnemyTransform() == null)
            {
                return true;
            }

            if (agent.canStartAttack == false)
            {
                return true;
            }
           
            return false;
        }
    }
}
