/*
 * Condition that lets patrolling start only when the agent has no enemy and its patrol type still
 * calls for movement.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
    public class CanStartPatrol : ConditionTask<AIAgent>
    {
        public CanStartPatrol() : base()
        { }

        protected override bool OnCheck()
		{
            // 파트롤 중인데, 전투 상황이면 파트롤 하지 말자.
            if(agent.GetEnemy() != null)
            {
                return false;
            }

            // A one-shot eOnce patrol passes until isCompletePatrol is set, eStop never passes,
            // and any other patrol type always passes.
            if(agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
            {
                if (!agent.isCompletePatrol)
                {
                    return true;
                }
            }
            else if(agent.PerformPatrolProperties.PatrolType != EAIMoveType.eStop)
            {
                return true;
            }

            return false;
		}
    }
}
