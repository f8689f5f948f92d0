/*
 * Flies an AI agent through its attack path points in order while it fires, as a NodeCanvas action
 * task. OnExecute builds the path, ends at once if the path is empty, sends the agent to the first
 * point, selects a weapon and fires now or after a random prewarm. OnUpdate enforces the optional
 * duration, fires when prewarm ends and ends the task if the enemy is lost. On each arrival it
 * advances to the next point until a one-shot path runs out.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MoveToEnemyTypeAirCraft : ActionTask<AIAgent>
    {
        private Vector3 _targetPos = Vector3.zero;
        private PerformAttackProp _performAction;
        /// <summary>
        /// Index of the next path point to visit; FindNextMovePoint reads it and then increments
        /// it.
        /// </summary>
        private int _curArrayIndex;
        private int _curWeaponIndex;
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

            BuildAttackMovePathList();

            // An empty path ends the task before any weapon is selected or fired.
            if (agent.attackMovePathList.Any() == false)
            {
                EndAction();
                return;
            }

            _pointList.Clear();
            _curArrayIndex = 0;

            FindNextMovePoint();

            // 프리징 시간동안 선제공격 무시
            agent.canStartAction = false;
            // The weapon is chosen and applied before firing, because StartFire is called here
            // without an attack property.
            SelectWeapon();
            // Prewarm bounds are milliseconds scaled to seconds, so 200 and 800 give a wait of 0.2
            // to 0.8 s.
            if (_performAction.PrewarmTimeMin != 0 || _performAction.PrewarmTimeMax != 0)
            {
                // 프리웜타임이 있으면 프리웜타임 기다린 뒤 StartFire를 호출한다
                float fPrewarmtime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f,
                    _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(fPrewarmtime);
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

            if (_duration.IsStarted() && _duration.IsTimedOut())
            {
                EndAction();
                return;
            }

            if (_prewarmTimer.IsStarted())
            {
                if (_prewarmTimer.IsTimedOut() == false)
                {
                    return;
                }
                else
                {
                    _prewarmTimer.Stop();
                    agent.StartFire();
                }
            }

            // The enemy check runs only after prewarm has finished, and it comes before movement.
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

        private void UpdateMove()
        {
            // Arrival is only polled here, because FindNextMovePoint passes no callback to MoveTo.
            if (agent.IsReachedTargetPos())
            {
                if (_performAction.reserveTerminate)
                {
                    EndAction();
                    return;
                }
                FindNextMovePoint();
            }
        }

        /// <summary>
        /// Takes the point at _curArrayIndex, applies its velocity and moves there. Past the end,
        /// eOnce marks the patrol complete and ends the task, and other move types wrap to index 0;
        /// with 3 points the order is 0, 1, 2, 0, 1. bMove stays false, so each call makes one
        /// attempt.
        /// </summary>
        private void FindNextMovePoint()
        {
            bool bMove = false;

            do
            {
                if (_curArrayIndex >= agent.attackMovePathList.Count)
                {
                    if (_performAction.MoveType == EAIMoveType.eOnce)
                    {
                        agent.isCompletePatrol = true;
                        EndAction();
                        break;
                    }
                    else if (agent.attackMovePathList.Any() == false)
                    {
                        EndAction();
                        break;
                    }
                    else
					{
						_curArrayIndex = 0;
					}
                }

                var p = agent.attackMovePathList[_curArrayIndex++];
                _targetPos = p.vPos;
                // Velocity is set per point before MoveTo, so each leg uses its own speed.
                agent.SetVelocityControl(p.fVelocity);
                if (agent.MoveTo(_targetPos, null, true) == true)
                {
                    bMove = false;
                    Utility.DebugDrawPivot(_targetPos, 5, 5);
                }
            } while (bMove);
        }

        /// <summary>
        /// The path is always built in forward order.
        /// </summary>
        private void BuildAttackMovePathList()
        {
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType,
                agent.attackMovePathList, false);
        }

        /// <summary>
        /// Stores the weapon index the agent chooses and applies that weapon's attack property.
        /// </summary>
        private void SelectWeapon()
        {
            _curWeaponIndex = agent.SelectWeapon();

            agent.SetAttackProperty(_curWeaponIndex, true);
        }
    }
}
