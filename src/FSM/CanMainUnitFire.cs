/*
 * Condition that passes exactly when the agent's canMainUnitFire flag is set, the flag
 * UnitFireEvaluator turns back on after its countdown.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class CanMainUnitFire : ConditionTask<AIAgent>
	{
        public CanMainUnitFire() : base()
        {}

		protected override bool OnCheck()
		{
            if (agent.canMainUnitFire)
            {
                return true;
            }
			return false;
		}

    }
}
