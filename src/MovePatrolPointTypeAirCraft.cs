/*
 * Flies the agent through its patrol points without pausing. The list is built once as a repeating
 * path; on each arrival the index advances and FindNextMovePoint issues the move to the next point
 * with that point's velocity. Past the last point, an eOnce PatrolType marks the patrol complete
 * and ends the action; otherwise the index wraps to 0. Unlike MovePatrolPoint, the list is never
 * rebuilt or reversed.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MovePatrolPointTypeAirCraft : ActionTask<AIAgent>
    {

        private Vector3 _targetPos = Vector3.zero;

        public MovePatrolPointTypeAirCraft()
        {
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            // eRepeat is passed whatever PatrolType is configured; the configured type is only
            // read when the index wraps.
            PatrolPointerBuilder.Build(agent, agent.PerformPatrolProperties.PatrolPath, EAIMoveType.eRepeat, agent.patrolPathList, false);
            if (agent.patrolPathList.Any() == false)
            {
                agent.PerformPatrolProperties.PatrolType = EAIMoveType.eNone;
                EndAction();
                return;
            }
            // CurrentPatrolIndex is not reset here, so flying resumes from the agent's stored
            // index and wraps if that index is past the end.
            FindNextMovePoint();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            UpdateMove();
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
            }

            base.OnStop();
        }

        private void UpdateMove()
        {
            var isComplete = agent.IsReachedTargetPos();

            if (isComplete)
            {
                agent.CurrentPatrolIndex++;
                FindNextMovePoint();
            }
        }

        void FindNextMovePoint()
        {
            // MOVE
            bool retry = false;
            do
            {
                if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
                {
                    if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                    {
                        agent.isCompletePatrol = true;
                        EndAction();
                        break;
                    }

                    if (agent.patrolPathList.Any() == false)
                    {
                        EndAction();
                        break;
                    }

                    agent.CurrentPatrolIndex = 0;
                }

                PatrolPointAttribute currenIdx = agent.patrolPathList[agent.CurrentPatrolIndex];
                _targetPos = currenIdx.vPos;

                // Each point's own velocity is applied before its move is issued.
                agent.SetVelocityControl(currenIdx.fVelocity);
                if (agent.MoveTo(_targetPos, null))
                {
                    retry = false;
                    Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                }

            } while (retry);
        }
    }
}
