/*
 * For an agent whose owner is a Train unit, resets the train's cargo positions. Other agents and a
 * null agent are ignored, and the task finishes at once.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class TrainCargoSort : ActionTask
    {
        public BBParameter<AIAgent> _agent;     
        protected override void OnExecute()
        {
            AIAgent agent = _agent.value;
            if (agent != null )
            {
                // A Train agent's movement must be a TrainMovement, or the cast throws
                // InvalidCastException.
                if(agent.Owner.UnitType == EUnitType.Train)
                {
                    ((TrainMovement)agent.movement).CargoPositionReset();
                }
            }
            EndAction();
        }
    }
}
