/*
 * Condition that passes only when the agent's PvPAttackType equals ePatrolAttack; every other
 * attack type makes it fail.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsPatrolAttackAction : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.ePatrolAttack)
            {
                return true;
            }

            return false;
        }
    }
}
