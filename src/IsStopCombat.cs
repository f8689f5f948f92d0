/*
 * Condition that passes as soon as GetEnemyTransform returns null, so a present enemy keeps it
 * failing on every check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Conditions")]
    public class IsStopCombat : ConditionTask<AIAgent>
    {
        protected override bool OnCheck()
        {
            //Enemy가 없다면 사망하게 하기 위해
            if (agent.GetEnemyTransform() == null)
            {
                return true;
            }

            return false;
        }
    }
}
