/*
 * Runs an attack while patrolling. It fires the configured weapon, either at once or after a
 * random prewarm delay, and walks the agent through agent.attackMovePathList, waiting
 * TransitionDelayTime at each point. Progress is kept in the agent's shared CurrentPatrolIndex,
 * and only ArrivedCallback advances it. At the end of the list, UpdateReached either ends the
 * action or rebuilds the path with the inverse flag toggled and starts again. The action also ends
 * on its Duration timer or on reserveTerminate after an arrival.
 */
using System;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
using UnityEngine;

namespace TELRATO.FSM
{
    public class MoveToPatrolPointInCombat : ActionTask<AIAgent>
    {
        private enum EState
        {
            eStop = 0,
            eMoveTo,
            eReached,
        }

        private EState _state = EState.eStop;
        /// <summary>
        /// Passed to each path build and flipped after it, so successive builds get false, true,
        /// false. It is reset to false on every execute.
        /// </summary>
        private bool _moveInverse;

        private PerformAttackProp _performAction;


        private Vector3 _targetPos = Vector3.zero;

        private StopWatchTimer _idleTimer = new StopWatchTimer();
        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();



        protected override void OnExecute()
        {
            base.OnExecute();
            _moveInverse = false;
            agent.CurrentPatrolIndex = 0;

            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            BuildAttackMovePathList();
            
            // With no path points, the agent only turns to face the enemy and idles in eStop.
            // Otherwise eReached starts the first move after the delay.
            if (!agent.attackMovePathList.Any())
            {
                var enemyTransform = agent.GetEnemyTransform();
                if (enemyTransform != null)
                {
                    agent.RotateTo(enemyTransform.transform.position);
                }

                _state = EState.eStop;
            }
            else
            {
                _state = EState.eReached;
            }

            // A stopped idle timer means the first visit to eReached starts a fresh delay.
            _idleTimer.Stop();
            agent.canStartAction = false;

            // 프리워밍 시작
            if (_performAction.PrewarmTimeMin != 0 || _performAction.PrewarmTimeMax != 0)
            {
                // Scaled by 0.001 before the roll, so 500 and 1500 give a value from 0.5 to 1.5
                // for the prewarm timer.
                float randomTime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(randomTime);
            }
            else
            {
                // Without a prewarm, firing starts now with the same AttackProperty that OnUpdate
                // builds when a prewarm runs out.
                var attkProp = new AttackProperty();
                attkProp.weaponIndex = _performAction.WeaponNo;
                attkProp.attkType = _performAction.WeaponActionType;
                attkProp.attackRange = _performAction.AttackRange;
                attkProp.weaponBody = _performAction.WeaponBody;
                attkProp.effectPath = _performAction.PrearrangeActionEffect;
                attkProp.effectSocket = _performAction.PrearrangeActionEffectSocket;
                attkProp.prewarmDuration = _performAction.PrearrangeActionDuration;
                agent.StartFire(attkProp);
            }

            if (_performAction.Duration != 0)
            {
                _duration.Start(_performAction.Duration * 0.001f);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // This check comes before the prewarm, so the time limit also cuts a pending prewarm
            // short.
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
                    // Firing is still pending, so patrol movement waits too.
                    return;
                }
                else
                {
                    // Stopping the timer makes firing start only once; the state machine still
                    // runs in this frame.
                    _prewarmTimer.Stop();
                    var attkProp = new AttackProperty();
                    attkProp.weaponIndex = _performAction.WeaponNo;
                    attkProp.attkType = _performAction.WeaponActionType;
                    attkProp.attackRange = _performAction.AttackRange;
                    attkProp.weaponBody = _performAction.WeaponBody;

                    attkProp.effectPath = _performAction.PrearrangeActionEffect;
                    attkProp.effectSocket = _performAction.PrearrangeActionEffectSocket;
                    attkProp.prewarmDuration = _performAction.PrearrangeActionDuration;
                    agent.StartFire(attkProp);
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
                agent.StopFire();
                agent.DoneAction();
            }

            _prewarmTimer.Stop();
            _duration.Stop();
            base.OnStop();
        }


        public void ArrivedCallback()
        {
            // The agent's shared patrol index is used; OnExecute resets it, so it does not carry
            // over from earlier patrol actions.
            agent.CurrentPatrolIndex++;
            var enemyTransform = agent.GetEnemyTransform();
            if (enemyTransform != null)
            {
                agent.RotateTo(enemyTransform.transform.position);
            }

            // The state is set before the reserveTerminate check, which ends the action only after
            // the agent has turned to face the enemy.
            _state = EState.eReached;

            if (_performAction.reserveTerminate)
            {
                EndAction();
            }
        }

        private void UpdateStop()
        {
            if (_performAction.reserveTerminate)
            {
                EndAction();
                return;
            }
        }

        /// <summary>
        /// Polling path for arrival. It sets eReached like ArrivedCallback does, but it does not
        /// advance CurrentPatrolIndex.
        /// </summary>
        private void UpdateMove()
        {
            if (agent.IsReachedTargetPos())
            {
                var enemyTransform = agent.GetEnemyTransform();
                if (enemyTransform != null)
                {
                    agent.RotateTo(enemyTransform.transform.position);
                }

                _state = EState.eReached;

                if (_performAction.reserveTerminate)
                {
                    EndAction();
                }

                return;
            }
        }

        private void UpdateReached()
        {
            // Each visit to eReached starts the delay once; the timer is stopped again before a
            // move is issued.
            if (!_idleTimer.IsStarted())
            {
                _idleTimer.Start(_performAction.TransitionDelayTime);
            }

            if (_performAction.TransitionDelayTime == 0 || (_idleTimer.IsStarted() && _idleTimer.IsTimedOut()))
            {
                // The timer is stopped before the move. If MoveTo below fails, the state stays
                // eReached with no timer, so the next update waits a full new delay before
                // retrying the same point.
                _idleTimer.Stop();

                bool find = false;
                // One pass per call; the loop repeats only while find is true.
                do
                {
                    // End of the list. Example: with 3 points the index reaches 3 after the third
                    // arrival. eOnce then ends the action, and any other type rebuilds the path
                    // with the toggled inverse flag and starts again at 0.
                    if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                    {
                        // This check reads the agent's PerformPatrolProperties.PatrolType, while
                        // the list itself is built from _performAction.MoveType.
                        if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                        {
                            _state = EState.eStop;
                            agent.CurrentPatrolIndex = 0;
                            EndAction();
                            return;
                        }

                        BuildAttackMovePathList();

                        // If the rebuild gives no points, the action idles in eStop.
                        if (!agent.attackMovePathList.Any())
                        {
                            _state = EState.eStop;
                            return;
                        }

                        agent.CurrentPatrolIndex = 0;
                    }

                    var cover = agent.attackMovePathList[agent.CurrentPatrolIndex];
                    _targetPos = cover.vPos;

                    agent.SetVelocityControl(cover.fVelocity);

                    // ArrivedCallback advances the index on arrival; the index is not changed
                    // here.
                    if (agent.MoveTo(_targetPos, ArrivedCallback, true))
                    {
                        find = false;
                        _state = EState.eMoveTo;
                        Utility.DebugDrawPivot(_targetPos, 5, 5);
                    }
                }
                while (find == true);
            }
        }

        private void BuildAttackMovePathList()
        {
            // Refills agent.attackMovePathList from the attack's MovePath and MoveType. The flag
            // flips after each call, so two rebuilds in a row get opposite values.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, _moveInverse);
            _moveInverse = !_moveInverse;
        }
    }
}
