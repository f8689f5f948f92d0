/*
 * Passes while the agent's GetEnemyTransform result is non-null and changes no state.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class HasEnemy : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            return agent.GetEnemyTransform() != null;
        }
    }
}
