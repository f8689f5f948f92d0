/*
 * Needs three things in order: canStartAction true, performAction present, and its actionType
 * eSkill. Failing any of them returns false.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStartSkillAction : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.canStartAction)
            {
                if (agent.performAction != null)
                {
                    if (agent.performAction.actionType == AI.PerformAction.EActionType.eSkill)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
