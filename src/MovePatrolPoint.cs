/*
 * Walks the agent along its patrol path. OnExecute builds agent.patrolPathList and sets state
 * eReached. UpdateReached waits TransitionDelayTime, then issues MoveTo for the point at
 * agent.CurrentPatrolIndex and switches to eMoveTo. ArrivedCallback, which is passed to MoveTo,
 * advances the index and returns to eReached. When the index passes the end, eOnce patrols mark
 * isCompletePatrol and end; other types rebuild the list with the inverse flag flipped and start
 * again at index 0.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System;
using System.Linq;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MovePatrolPoint : ActionTask<AIAgent>
    {
        enum EState
        {
            eStop,
            eMoveTo,
            eReached
        }

        private EState _state;
        private bool _moveInverse;
        private Vector3 _targetPos = Vector3.zero;

        private StopWatchTimer _idleTimer = new StopWatchTimer();

        public MovePatrolPoint()
        {
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            // The first build of each run always uses the inverse flag off.
            _moveInverse = false;

            BuildMovingPoints();

            // An empty path turns patrolling off by setting PatrolType to eNone before ending.
            if (agent.patrolPathList.Any() == false)
            {
                agent.PerformPatrolProperties.PatrolType = EAIMoveType.eNone;
                EndAction();
                return;
            }

            _idleTimer.Stop();

            agent.CurrentPatrolIndex = 0;
            _state = EState.eReached;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            switch (_state)
            {
                case EState.eMoveTo:
                    UpdateMove();
                    break;
                case EState.eReached:
                    UpdateReached();
                    break;
            }
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
            }

            base.OnStop();
        }

        public void ArrivedCallback()
        {
            agent.CurrentPatrolIndex++;
            _state = EState.eReached;           
        }

        private void UpdateMove()
        {
            // This only changes the state; the index itself advances in ArrivedCallback.
            if (agent.IsReachedTargetPos())
            {
                _state = EState.eReached;
                return;
            }
        }

        private void UpdateReached()
        {
            // A nonzero delay starts the idle timer once per stop; a delay of zero skips waiting.
            if(agent.PerformPatrolProperties.TransitionDelayTime != 0.0f)
            {
                if (!_idleTimer.IsStarted())
                    _idleTimer.Start(agent.PerformPatrolProperties.TransitionDelayTime);
            }

            if (agent.PerformPatrolProperties.TransitionDelayTime == 0.0f || (_idleTimer.IsStarted() && _idleTimer.IsTimedOut()))
            {
                _idleTimer.Stop();

                bool retry = false;

                // The body runs once per call because retry stays false. If MoveTo returns false,
                // the state stays eReached and a later update tries the same point again, after
                // the delay again if one is set.
                do
                {
                    if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
                    {
                        if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                        {
                            _state = EState.eStop;
                            agent.isCompletePatrol = true;
                            EndAction();
                            break;
                        }

                        BuildMovingPoints();

                        if (agent.patrolPathList.Any() == false)
                        {
                            EndAction();
                            break;
                        }

                        agent.CurrentPatrolIndex = 0;
                    }

                    PatrolPointAttribute patrolPointAttr = agent.patrolPathList[agent.CurrentPatrolIndex];
                    _targetPos = patrolPointAttr.vPos;

                    // Each point carries its own speed, which is applied before the move.
                    agent.SetVelocityControl(patrolPointAttr.fVelocity);
                    if (agent.MoveTo(_targetPos, ArrivedCallback))
                    {
                        retry = false;
                        _state = EState.eMoveTo;
                        Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                    }
                } while (retry);
            }
        }

        private void BuildMovingPoints()
        {
            PatrolPointerBuilder.Build(agent, agent.PerformPatrolProperties.PatrolPath, agent.PerformPatrolProperties.PatrolType, agent.patrolPathList, _moveInverse);
            // Flipping the flag after each build alternates the inverse flag passed to the next
            // build: false, then true, then false.
            _moveInverse = !_moveInverse;
        }
    }
}
