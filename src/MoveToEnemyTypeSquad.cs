/*
 * Drives a squad agent back and forth along its attack path while its children fire, as a
 * NodeCanvas action task. OnExecute builds the path, picks eStop for an empty path and eReached
 * otherwise, and starts child fire at once or after a random prewarm. OnUpdate enforces the
 * optional duration, fires after prewarm and runs three states. eReached waits the transition
 * delay and moves to the next point, eMoveTo waits for arrival by polling or ArrivedCallback, and
 * eStop waits for reserveTerminate. When a looping path runs out, it is rebuilt with the direction
 * flag flipped.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MoveToEnemyTypeSquad : ActionTask<AIAgent>
    {
        private enum EState
        {
            eStop,
            eMoveTo,
            eReached
        };

        private EState _state;
        /// <summary>
        /// Next point to visit in attackMovePathList. It is incremented as each point is taken and
        /// reset after a rebuild.
        /// </summary>
        private int _curArrayIndex = 0;
        /// <summary>
        /// Paces the transition delay between reaching one point and leaving for the next. It is
        /// stopped whenever a new move is attempted.
        /// </summary>
        private StopWatchTimer _idleTimer = new StopWatchTimer();

        private Vector3 _targetPos = Vector3.zero;
        private PerformAttackProp _performAction;
        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();

        // false일 때 정방향 순서
        bool _moveInverse;

        protected override void OnExecute()
        {
            base.OnExecute();

            // Reset before the first build so each execution starts forward;
            // BuildAttackMovePathList flips it after every build.
            _moveInverse = false;

            _performAction = (PerformAttackProp)agent.performAction;

            // 가이드가 없는 전투몹은 기본 11을 적용하도록 하였으나, 버그의 위험성이 있어 검사하는 코드 추가
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            BuildAttackMovePathList();

            // Without path points the agent only turns toward the enemy and waits in eStop.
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
            _curArrayIndex = 0;

            // 프리징 시간동안 선제공격 무시
            agent.canStartAction = false;
            // The millisecond prewarm range is converted to seconds, so 1000 and 2000 give a wait
            // of 1 to 2 s before StartFireChild.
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

                // The child fire calls are used here, and OnStop pairs them with StopFireChild.
                agent.StartFireChild(ap);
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

            // While prewarm runs, the state machine is skipped entirely.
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

                    agent.StartFireChild(ap);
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

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
                agent.StopFireChild();
                agent.DoneAction();
            }
            _prewarmTimer.Stop();
            _duration.Stop();
            base.OnStop();
        }

        /// <summary>
        /// Passed to MoveTo in UpdateReached. It faces the enemy, returns to eReached for the next
        /// hop and ends the task if reserveTerminate is set.
        /// </summary>
        public void ArrivedCallback()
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
        }

        private void UpdateStop()
        {
            if (_performAction.reserveTerminate == true)
            {
                EndAction();
                return;
            }
        }

        private void UpdateMove()
        {
            // Gives the same result as ArrivedCallback for arrivals detected by polling.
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
                // TransitionDelayTime goes to the timer unscaled, and zero skips the wait below.
                _idleTimer.Start(_performAction.TransitionDelayTime);
            }

            if (_performAction.TransitionDelayTime == 0 || (_idleTimer.IsStarted() == true && _idleTimer.IsTimedOut() == true))
            {
                // Stopped so the next eReached visit starts a fresh delay.
                _idleTimer.Stop();

                bool bMove = false;
                do
                {
                    // The path is used up. The one-shot check reads
                    // agent.PerformPatrolProperties.PatrolType rather than this attack's MoveType.
                    if (_curArrayIndex >= agent.attackMovePathList.Count)
                    {
                        if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                        {
                            _state = EState.eStop;
                            EndAction();
                            break;
                        }
                        else
                        {
                            // A looping path is rebuilt with the flipped direction flag and
                            // restarts at index 0, so successive passes alternate direction.
                            BuildAttackMovePathList();
                            if (agent.attackMovePathList.Any() == false)
                            {
                                // An empty rebuild parks the agent in eStop without ending the
                                // task.
                                _state = EState.eStop;
                                break;
                            }
                            _curArrayIndex = 0;
                        }
                    }

                    var p = agent.attackMovePathList[_curArrayIndex++];
                    _targetPos = p.vPos;
                    agent.SetVelocityControl(p.fVelocity);
                    // If MoveTo fails, the state stays eReached and the loop exits because bMove
                    // is false. The next frame restarts the delay and tries the following index,
                    // since _curArrayIndex was already advanced.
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
        /// Each call toggles _moveInverse after building, so the first build is forward and each
        /// later one uses the opposite flag.
        /// </summary>
        private void BuildAttackMovePathList()
        {
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType,
                agent.attackMovePathList, _moveInverse);

            _moveInverse = !_moveInverse;
        }
    }
}
