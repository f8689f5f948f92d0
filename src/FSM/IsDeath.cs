/*
 * Condition that passes exactly when the agent's isDeath flag is set, giving the graph a
 * transition test into its death handling.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
    public class IsDeath : ConditionTask<AIAgent>
    {
        public IsDeath() : base()
        { }

        protected override bool OnCheck()
        {
            if (agent.isDeath)
            {
                return true;
            }

            return false;
        }
    }

}
