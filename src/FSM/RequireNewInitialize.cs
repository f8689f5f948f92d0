/*
 * Condition that passes only when HasPerformMove2PointAttack reports true and
 * forcedMoveInfo.requireNewInit is set; otherwise it returns false without reading forcedMoveInfo.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
    public class RequireNewInitialize : ConditionTask<AIAgent>
    {
        public RequireNewInitialize() : base()
        { }

        protected override bool OnCheck()
        {
            bool IsTrue = true;
            if( agent.HasPerformMove2PointAttack() == false)
            {
                return false;
            }

            return (agent.forcedMoveInfo.requireNewInit == IsTrue) ? true : false;
        }
    }
}
