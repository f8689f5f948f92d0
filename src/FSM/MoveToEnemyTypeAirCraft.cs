/*
 * Runs an attack for aircraft-type movement. It selects a weapon, starts firing either at once or
 * after a random prewarm delay, and flies through agent.attackMovePathList one point at a time.
 * FindNextMovePoint sets each point's velocity and issues the move, while UpdateMove polls for
 * arrival and asks for the next point. Past the last point the path wraps to the first, unless the
 * move type is eOnce. The action ends when the enemy is lost, on its Duration timer, on
 * reserveTerminate at an arrival, or after the last point of an eOnce path.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


namespace TELRATO.FSM
{
    public class MoveToEnemyTypeAirCraft : ActionTask<AIAgent>
    {
        private PerformAttackProp _performAction;
        
        /// <summary>
        /// Next index into agent.attackMovePathList. It moves forward before MoveTo, so a failed
        /// MoveTo still skips that point.
        /// </summary>
        private int _curArrayIndex;
        private int _curWeaponIndex;

        private Vector3 _targetPos = Vector3.zero;

        private List<Vector3> _pointList = new List<Vector3>();

        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();

        protected override void OnExecute()
        {
            base.OnExecute();
            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            // The path is rebuilt on every execute; with no points the action ends at once.
            BuildAttackMovePathList();

            if (agent.attackMovePathList.Any() == false)
            {
                EndAction();
                return;
            }

            _pointList.Clear();
            _curArrayIndex = 0;
            // Issues the move to the first point, leaving _curArrayIndex at 1.
            FindNextMovePoint();
            agent.canStartAction = false;

            // Weapon selection happens before either StartFire call, and both calls pass no
            // AttackProperty.
            SelectWeapon();

            if (_performAction.PrewarmTimeMin != 0 || _performAction.PrewarmTimeMax != 0)
            {
                // The 0.001 scaling turns Min 500 and Max 1500 into a random delay between 0.5 and
                // 1.5.
                float randomTime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(randomTime);
            }
            else
            {
                agent.StartFire();
            }

            if (_performAction.Duration != 0)
            {
                _duration.Start(_performAction.Duration * 0.001f);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // This check comes before the prewarm, so the time limit still applies while firing is
            // pending.
            if (_duration.IsStarted() && _duration.IsTimedOut())
            {
                EndAction();
                return;
            }

            // 프리워밍 시작
            if (_prewarmTimer.IsStarted())
            {
                // 예약사격으로 멈춘 상태인가
                if (_prewarmTimer.IsTimedOut() == false)
                {
                    // While the prewarm is pending, movement does not advance.
                    return;
                }
                else
                {
                    _prewarmTimer.Stop();
                    agent.StartFire();
                }
            }

            // A lost enemy ends the action. This is checked every frame once the prewarm is over.
            if (agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }

            UpdateMove();
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
                agent.StopFire();
                agent.DoneAction();
            }

            _prewarmTimer.Stop();
            _duration.Stop();

            base.OnStop();
        }

        /// <summary>
        /// MoveTo gets no callback in this class, so this poll is the only arrival check.
        /// </summary>
        private void UpdateMove()
        {
            if (agent.IsReachedTargetPos())
            {
                // 조준 위치를 찾아 이동하는 부분이 있으나 도착 후 점프할 수 있는 부분도 체크 할 수 있도록 예약 종료 변수를 체크
                if (_performAction.reserveTerminate)
                {
                    EndAction();
                    return;
                }

                FindNextMovePoint();
            }
        }

        private void FindNextMovePoint()
        {
            bool findPoint = false;
            // Takes one point per call; the loop repeats only while findPoint is true.
            do
            {
                // Past the end of the list, eOnce marks the patrol complete and ends the action,
                // and other types wrap to 0. Example: with 3 points, after indexes 0, 1 and 2 the
                // index is 3, so it wraps back to 0.
                if (_curArrayIndex >= agent.attackMovePathList.Count)
                {
                    if (_performAction.MoveType == EAIMoveType.eOnce)
                    {
                        agent.isCompletePatrol = true;
                        EndAction();
                        return;
                    }

                    if (agent.attackMovePathList.Any() == false)
                    {
                        EndAction();
                        return;
                    }

                    _curArrayIndex = 0;
                }

                var cover = agent.attackMovePathList[_curArrayIndex++];
                _targetPos = cover.vPos;
                // Each point carries its own velocity, which is applied before the move starts.
                agent.SetVelocityControl(cover.fVelocity);

                if (agent.MoveTo(_targetPos, null, true))
                {
                    findPoint = false;
                    Utility.DebugDrawPivot(_targetPos, 5, 5);
                }
            }
            while (findPoint);
        }

        private void BuildAttackMovePathList()
        {
            // Refills agent.attackMovePathList from the attack's MovePath and MoveType, with the
            // last argument fixed to false.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, false);
        }
        
        private void SelectWeapon()
        {
            _curWeaponIndex = agent.SelectWeapon();
            agent.SetAttackProperty(_curWeaponIndex, true);
        }
    }
}
