/*
 * Condition that passes once the agent's isCompletePatrol flag is set; CanStartPatrol reads the
 * same flag to stop eOnce patrols.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class IsCompletePatrol : ConditionTask<AIAgent>
	{
        public IsCompletePatrol() : base()
        {}

		protected override bool OnCheck()
		{
            if(agent.isCompletePatrol)
            {
                return true;
            }
			return false;
		}

    }
}
