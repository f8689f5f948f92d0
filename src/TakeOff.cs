/*
 * Runs the agent's TakeoffMovement component until it reports completion, ending at once if the
 * component is missing or already complete. During the takeoff the move mode is eFiexed and the
 * movement height check is off; OnStop undoes both and calls OnStopTakeoff.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class TakeOff : ActionTask<AIAgent> 
    {
        TakeoffMovement _takeoffMovement;

        protected override void OnExecute()
        {
            _takeoffMovement = agent.GetComponent<TakeoffMovement>();
            if (_takeoffMovement == null)
            {
                EndAction();
                return;
            }

            if (_takeoffMovement.IsComplete())
            {
                EndAction();
                return;
            }

            agent.MoveDirection = EMoveDirection.eFiexed;
            _takeoffMovement.OnAwakeTakeoff();
            // Stays off until OnStop switches it back on.
            agent.movement.CheckHeight = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_takeoffMovement.IsComplete())
            {
                EndAction();
                return;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (_takeoffMovement != null)
            {
                _takeoffMovement.OnStopTakeoff();
            }

            agent.MoveDirection = EMoveDirection.eForward;
            agent.movement.CheckHeight = true;
        }
    }
}
