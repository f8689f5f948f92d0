/*
 * Passes only when HasPerformMove2PointAttack returns true and forcedMoveInfo.requireNewInit is
 * set; if the first check fails, forcedMoveInfo is never read.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class RequireNewInitialize : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            bool bChecker = true;

            if (agent.HasPerformMove2PointAttack() == false)
            {
                return false;
            }

            return agent.forcedMoveInfo.requireNewInit == bChecker;
        }
    }
}
