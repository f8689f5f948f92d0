/*
 * Passes when an enemy transform exists and its position lies within a straight-line distance of
 * 50 world units from the agent.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsWithInDistance : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            if (agent.GetEnemyTransform() == null)
            {
                return false;
            }

            float fDist = UnityEngine.Vector3.Distance(agent.transform.position, agent.GetEnemyTransform().position);
            // The limit is inclusive, so exactly 50 units still passes.
            if (fDist <= 50)
            {
                return true;
            }

            return false;
        }
    }
}
