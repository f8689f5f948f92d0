/*
 * Condition that passes only when the agent's PvPAttackType equals eStandStillAttack; any other
 * value, including the other PvP attack types, fails.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStartStandStillAttackAction : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.PvPAttackType == AI.PerformAttack.EPvPAttackType.eStandStillAttack)
            {
                return true;
            }

            return false;
        }
    }
}
