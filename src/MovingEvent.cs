#define LOG_CRITICAL

using ParadoxNotion.Services;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TELRATO.AI;

#if LOG_CRITICAL
#endif

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MovingEvent : ActionTask<AIAgent>
    {
        private enum EState
        {
            eStop = 0,
            eMoveTo,
            eReached
        }

        private EState _state;
        private bool _movingAttack;
        private EAIMoveType _movingAttkType;
        private readonly List<PerformMoveToPointAttk> _tmpActionCandidate   = new List<PerformMoveToPointAttk>();
        private Vector3 _targetPos = Vector3.zero;
        private int _attkArrayIndex = -1;

        private StopWatchTimer _durationTimer;
        private StopWatchTimer _evalueatorTimer;

        public MovingEvent()
        {
            _durationTimer = new StopWatchTimer();
            _evalueatorTimer = new StopWatchTimer();
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            if (!agent.HasPerformMove2PointAttack())
            {
                agent.forcedMoveInfo.isComplete = true;

                EndAction();
                return;
            }

            if ((agent.forcedMoveInfo.isComplete) && (agent.forcedMoveInfo.reInitiateType != EReInitiateType.eEveryThing))
            {
                EndAction();
                return;
            }

            PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList);
            if (!agent.patrolPathList.Any())
            {
                agent.forcedMoveInfo.isComplete = true;

                EndAction();
                return;
            }
            {
                _durationTimer.Stop();
                agent.CurrentPatrolIndex = 0;
                _attkArrayIndex = -1;
                _state = EState.eReached;

                _movingAttack = false;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (agent.MovementType != EForcedMoveEventType.eNone)
            {
                if (agent.HasPerformMove2PointAttack())
                {
                    UpdateMovingAttack();
                }
            }

            UpdateRebuildPath();

            switch (_state)
            {
                case EState.eMoveTo: UpdateMove(); break;
                case EState.eReached: UpdateReached(); break;
            }
        }

        private void UpdateRebuildPath()
        {
            if (agent.forcedMoveInfo.isComplete)
            {
                return;
            }

            if (agent.forcedMoveInfo.requireNewInit)
            {
                PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList);

                if (!agent.patrolPathList.Any())
                {
                    agent.forcedMoveInfo.isComplete = true;
                    EndAction();
                    return;
                }
                agent.CurrentPatrolIndex = 0;
                _attkArrayIndex = -1;
                _state = EState.eReached;

                _movingAttack = false;


                if ( ( agent.Owner.UnitType == EUnitType.Train ) )
                {
                    TrainMovement trainMoveRef      = (TrainMovement)agent.movement;
                    trainMoveRef.NodeReset();
                }

                agent.forcedMoveInfo.requireNewInit = false;
            }
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
                agent.forcedMoveInfo.isComplete = true;
            }

            agent.CurrentPatrolIndex = 0;

            base.OnStop();
        }


        private void UpdateMove()
        {
            if (agent.IsReachedTargetPos())
            {
                _state = EState.eReached;
                return;
            }
        }

        public void ArrivedCallback()
        {
            agent.CurrentPatrolIndex++;
            _state = EState.eReached;
        }

        private void UpdateReached()
        {
            if (!agent.patrolPathList.Any())
            {
                return;
            }

            bool restart = false;

            do
            {
                if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
                {
                    _state = EState.eStop;

                    if (!_movingAttack)
                    {
                        if ((_movingAttkType == EAIMoveType.eNone) || (_movingAttkType == EAIMoveType.eOnce))
                        {
                            EndAction();

                            return;
                        }

                        agent.CurrentPatrolIndex = 0;

                        var pathData = agent.patrolPathList[agent.CurrentPatrolIndex];

                        _targetPos = pathData.vPos;
                        agent.SetVelocityControl(pathData.fVelocity);

                        if (agent.MoveTo(_targetPos, new Action(ArrivedCallback), true))
                        {
                            restart = false;
                            _state = EState.eMoveTo;

                            Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                        }
                    }
                    break;
                }

                var pathData2 = agent.patrolPathList[agent.CurrentPatrolIndex];

                _targetPos = pathData2.vPos;
                agent.SetVelocityControl(pathData2.fVelocity);

                {
                    if (agent.MoveTo(_targetPos, new Action(ArrivedCallback), true))
                    {
                        restart = false;

                        _state = EState.eMoveTo;

                        Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                    }
                    else
                    {
                        Debug.LogError("MoveTo Failed");
                    }
                }
            }
            while (restart);
        }


        private void UpdateMovingAttack()
        {
            var target = agent.GetEnemyTransform();
            if ((target != null) && UnityEngine.Time.time - agent.lastDamagedTick < agent.ForeceMoveResumeTime * 0.001f)
            {
                if (_evalueatorTimer.IsStarted())
                {
                    if (_evalueatorTimer.IsTimedOut())
                    {
                        _evalueatorTimer.Stop();
                        SelectAttackAction();
                    }
                }
                else
                {
                    _evalueatorTimer.Start(agent.ActionEvaluatorProperties.GlobalCoolTime * 0.001f);
                }

                if (_durationTimer.IsStarted() && _durationTimer.IsTimedOut())
                {
                    _durationTimer.Stop();

                    _attkArrayIndex = -1;

                    agent.StopFire();
                }

                if (!_movingAttack)
                {
                    _movingAttack = true;
                }
            }
            else
            {
                if (_movingAttack)
                {
                    _movingAttack = false;
                    agent.StopFire();

                    _attkArrayIndex = -1;
                    _state = EState.eReached;

                    PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList);
                }
            }
        }

        private void SelectAttackAction()
        {
            _tmpActionCandidate.Clear();
            int _nCnt = agent.PerformMoveToPointAttk.Length;
            for (int i = 0; i < _nCnt; i++)
            {
                if (agent.PerformMoveToPointAttk[i].performCondition != null &&
                    agent.PerformMoveToPointAttk[i].performCondition.Check(agent) &&
                    !agent.PerformMoveToPointAttk[i].checkCoolTime &&
                    !agent.PerformMoveToPointAttk[i].checkPeriodTime)
                {
                    agent.PerformMoveToPointAttk[i].StartPeriodTimer();
                    if (UnityEngine.Random.Range(0, 100) < agent.PerformMoveToPointAttk[i].ExecutionProbability)
                        _tmpActionCandidate.Add(agent.PerformMoveToPointAttk[i]);
                }
            }

            if (_tmpActionCandidate.Count > 0)
            {
                int _highestPriorityIndex   = -1;
                int _tmpPriority            = 0;

                for (int i = 0; i < _tmpActionCandidate.Count; i++)
                {
                    if (_tmpActionCandidate[i].Priority > _tmpPriority)
                    {
                        _highestPriorityIndex   = i;
                        _tmpPriority            = _tmpActionCandidate[i].Priority;
                    }
                }

                _attkArrayIndex = (_highestPriorityIndex > -1) ? Array.IndexOf(agent.PerformMoveToPointAttk, _tmpActionCandidate[_highestPriorityIndex]) : -1;

                if (_attkArrayIndex > -1)
                {
                    _movingAttkType = EAIMoveType.eNone;

                    var attkProperty        = new AttackProperty();
                    attkProperty.weaponIndex    = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponNo;
                    attkProperty.attkType       = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponActionType;
                    attkProperty.attackRange    = agent.PerformMoveToPointAttk[_attkArrayIndex].AttackRange;
                    attkProperty.weaponBody     = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponBody;
                    attkProperty.effectPath     = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionEffect;
                    attkProperty.effectSocket   = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionEffectSocket;
                    attkProperty.prewarmDuration = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionDuration;
                    agent.StartFire(attkProperty);

                    if ((agent.PerformMoveToPointAttk[_attkArrayIndex].ForcedMovePath != null) && (agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType != EAIMoveType.eNone))
                    {
                        PatrolPointerBuilder.Build(agent, agent.PerformMoveToPointAttk[_attkArrayIndex].ForcedMovePath, agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType, agent.patrolPathList);
                        _movingAttkType = agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType;
                    }
                    else
                    {
                        agent.patrolPathList.Clear();
                        agent.StopMovement();
                    }

                    _state = EState.eReached;

                    if (agent.PerformMoveToPointAttk[_attkArrayIndex].Duration != 0)
                    {
                        _durationTimer.Start(agent.PerformMoveToPointAttk[_attkArrayIndex].Duration);
                    }
                }
            }
        }
    }
}
