/*
 * Moves an agent along its attack path during combat while it fires, as a NodeCanvas action task,
 * keeping its place in agent.CurrentPatrolIndex. OnExecute builds the path, chooses eStop for an
 * empty path and eReached otherwise, and fires at once or after a random prewarm. OnUpdate
 * enforces the optional duration, fires after prewarm and runs the state machine. eReached waits
 * the transition delay and sends the agent to the point at CurrentPatrolIndex, ArrivedCallback
 * advances that index, and eStop waits for reserveTerminate. When the index passes the end, a
 * looping path is rebuilt with the flipped direction flag.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MoveToPatrolPointInCombat : ActionTask<AIAgent>
    {
        private enum EState
        {
            eStop,
            eMoveTo,
            eReached
        };

        private EState _state;
        /// <summary>
        /// Paces TransitionDelayTime between arriving and leaving. It is stopped before each new
        /// move, so every stop gets the full delay.
        /// </summary>
        private StopWatchTimer _idleTimer = new StopWatchTimer();

        private Vector3 _targetPos = Vector3.zero;
		private PerformAttackProp _performAction;
        // false일 때 정방향 순서
        bool _moveInverse;
        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();

        protected override void OnExecute()
        {
            base.OnExecute();

            // Each execution starts with a forward build, and the flag flips after every build.
            _moveInverse = false;

            _performAction = (PerformAttackProp)agent.performAction;

            // 가이드가 없는 전투몹은 기본 11을 적용하도록 하였으나, 버그의 위험성이 있어 검사하는 코드 추가
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            // CurrentPatrolIndex lives on the agent and is not reset here, so a new execution
            // resumes from the agent's stored index.
            BuildAttackMovePathList();

            // With no points the agent faces the enemy and idles.
            if (agent.attackMovePathList.Any() == false)
            {
                Transform target = agent.GetEnemyTransform();

                if (target != null)
                {
                    agent.RotateTo(target.transform.position);
                }
                _state = EState.eStop;
            }
            else
            {
                // 적군한테 이동
                _state = EState.eReached;
            }

            _idleTimer.Stop();

            // 프리징 시간동안 선제공격 무시
            agent.canStartAction = false;
            // The millisecond range becomes seconds, so 0 and 400 give 0 to 0.4 s. This branch
            // runs whenever either bound is non-zero.
            if (_performAction.PrewarmTimeMin != 0 || _performAction.PrewarmTimeMax != 0)
            {
                // 프리웜타임이 있으면 프리웜타임 기다린 뒤 StartFire를 호출한다
                float fPrewarmtime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f,
                    _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(fPrewarmtime);
            }
            else
            {
                AttackProperty ap = new AttackProperty();
                ap.weaponIndex = _performAction.WeaponNo;
                ap.attkType = _performAction.WeaponActionType;
                ap.attackRange = _performAction.AttackRange;
                ap.weaponBody = _performAction.WeaponBody;
                ap.effectPath = _performAction.PrearrangeActionEffect;
                ap.effectSocket = _performAction.PrearrangeActionEffectSocket;
                ap.prewarmDuration = _performAction.PrearrangeActionDuration;

                agent.StartFire(ap);
            }
            // Duration is in milliseconds, so 5000 ends the task after 5 s.
            if (_performAction.Duration != 0)
            {
                _duration.Start(_performAction.Duration * 0.001f);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Duration takes priority over prewarm and the state machine.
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

                    AttackProperty ap = new AttackProperty();
                    ap.weaponIndex = _performAction.WeaponNo;
                    ap.attkType = _performAction.WeaponActionType;
                    ap.attackRange = _performAction.AttackRange;
                    ap.weaponBody = _performAction.WeaponBody;
                    ap.effectPath = _performAction.PrearrangeActionEffect;
                    ap.effectSocket = _performAction.PrearrangeActionEffectSocket;
                    ap.prewarmDuration = _performAction.PrearrangeActionDuration;

                    agent.StartFire(ap);
                }
            }

            switch (_state)
            {
                case EState.eStop:
                    UpdateStop();
                    break;
                case EState.eMoveTo:
                    UpdateMove();
                    break;
                case EState.eReached:
                    UpdateReached();
                    break;
            }
        }

        /// <summary>
        /// Halts movement and fire and releases the action, while CurrentPatrolIndex stays on the
        /// agent.
        /// </summary>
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
        /// Arrival callback given to MoveTo. The index advances only here, so an arrival handled
        /// only by UpdateMove leaves it unchanged.
        /// </summary>
        public void ArrivedCallback()
        {
            agent.CurrentPatrolIndex++;

            Transform target = agent.GetEnemyTransform();

            if (target != null)
            {
                agent.RotateTo(target.transform.position);
            }

            _state = EState.eReached;

            if (_performAction.reserveTerminate == true)
            {
                EndAction();
            }
        }

        private void UpdateStop()
        {
            if (_performAction.reserveTerminate == true)
            {
                EndAction();
                return;
            }
        }

        /// <summary>
        /// Polling fallback with the same effect as ArrivedCallback, except the index is not
        /// advanced.
        /// </summary>
        private void UpdateMove()
        {
            if (agent.IsReachedTargetPos() == true)
            {

                Transform target = agent.GetEnemyTransform();

                if (target != null)
                {
                    agent.RotateTo(target.transform.position);
                }

                _state = EState.eReached;

                if (_performAction.reserveTerminate == true)
                {
                    EndAction();
                }
                return;
            }
        }

        private void UpdateReached()
        {
            if (_idleTimer.IsStarted() == false)
            {
                _idleTimer.Start(_performAction.TransitionDelayTime);
            }

            // Zero delay moves at once; otherwise the move waits until the timer times out.
            if (_performAction.TransitionDelayTime == 0 || (_idleTimer.IsStarted() == true && _idleTimer.IsTimedOut() == true))
            {
                _idleTimer.Stop();

                bool bMove = false;
                do
                {
                    // The index is past the end, for example 3 on a three-point path.
                    if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                    {
                        if (_performAction.MoveType == EAIMoveType.eOnce)
                        {
                            _state = EState.eStop;
                            // A one-shot path resets the shared index so a later run starts at the
                            // first point, then ends the task.
                            agent.CurrentPatrolIndex = 0;
                            EndAction();
                            break;
                        }
                        else
                        {
                            // A looping path is rebuilt with the flipped direction flag and starts
                            // again at 0.
                            BuildAttackMovePathList();
                            if (agent.attackMovePathList.Any() == false)
                            {
                                // An empty rebuild idles in eStop.
                                _state = EState.eStop;
                                break;
                            }
                            agent.CurrentPatrolIndex = 0;
                        }
                    }

                    // The index is read here but not incremented; ArrivedCallback advances it.
                    var p = agent.attackMovePathList[agent.CurrentPatrolIndex];
                    _targetPos = p.vPos;
                    agent.SetVelocityControl(p.fVelocity);
                    // On failure the state stays eReached, and the next frame retries the same
                    // index after a fresh delay.
                    if (agent.MoveTo(_targetPos, ArrivedCallback, true) == true)
                    {
                        bMove = false;
                        _state = EState.eMoveTo;
                        Utility.DebugDrawPivot(_targetPos, 5, 5);
                    }
                } while (bMove);
            }
        }

        /// <summary>
        /// Builds from this attack's MovePath and MoveType, then flips _moveInverse so the next
        /// build uses the opposite flag.
        /// </summary>
        private void BuildAttackMovePathList()
        {
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType,
                agent.attackMovePathList, _moveInverse);

            _moveInverse = !_moveInverse;
        }
    }
}
