/*
 * Patrol start condition. Any enemy blocks it; otherwise eOnce passes only until isCompletePatrol
 * is set, eStop never passes, and every other patrol type passes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class CanStartPatrol : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            // Checked first, so a present enemy overrides every patrol setting.
            if (agent.GetEnemy() != null)
            {
                return false;
            }

            if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
            {
                if (agent.isCompletePatrol == false)
                {
                    return true;
                }
            }
            else if (agent.PerformPatrolProperties.PatrolType != EAIMoveType.eStop)
            {
                //loop, yo-yo
                return true;
            }

            return false;
        }
    }
}
