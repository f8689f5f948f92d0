/*
 * Passes only when canStartAction is set and performAction is non-null with actionType eDodge. The
 * inner tests run only after the null check succeeds.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStartDodgeAction : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.canStartAction)
            {
                if (agent.performAction != null)
                {
                    if (agent.performAction.actionType == AI.PerformAction.EActionType.eDodge)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
