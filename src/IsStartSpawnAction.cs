using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStartSpawnAction : ConditionTask<AIAgent>
    {
        /// <summary>
        /// Needs canStartAction and the eSpawn type. performAction is null-tested before its
        /// type is read.
        /// </summary>
        protected override bool OnCheck()
        {
            if (agent.canStartAction)
            {
                if (agent.performAction != null && agent.performAction.actionType == AI.PerformAction.EActionType.eSpawn)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
