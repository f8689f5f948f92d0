/*
 * Condition that is true whenever the agent resolves an enemy transform; IsStopCombat tests the
 * same call inverted.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
    public class HasEnemy : ConditionTask<AIAgent>
    {
        public HasEnemy() : base()
        { }

        protected override bool OnCheck()
        {
            return (agent.GetEnemyTransform() != null) ? true : false;
        }
    }
}
