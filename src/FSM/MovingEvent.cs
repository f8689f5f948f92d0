/*
 * Moves the agent along its forced move path, built as an eOnce path into agent.patrolPathList.
 * While the agent has an enemy and was damaged recently, it also fires attacks chosen from
 * PerformMoveToPointAttk. Each update first runs the moving-attack check, then rebuilds the path
 * if forcedMoveInfo.requireNewInit is set, then advances the move state machine. A chosen attack
 * may replace patrolPathList with its own path and move type, or clear the list and stop the
 * agent. When the attack window closes, firing stops and the forced path is rebuilt;
 * forcedMoveInfo.isComplete records that the event has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
using UnityEngine;
using UnityEngine.Serialization;

namespace TELRATO.FSM
{
    public class MovingEvent : ActionTask<AIAgent>
    {
        /// <summary>
        /// eStop has no case in OnUpdate, so it halts movement until something sets eReached.
        /// eMoveTo waits for arrival, and eReached issues the next move.
        /// </summary>
        private enum EState
        {
            eStop = 0,
            eMoveTo,
            eReached,
        }

        private EState _state = EState.eStop;
        
        /// <summary>
        /// True while the attack window is open. During that time UpdateReached waits at the end of
        /// the path instead of finishing.
        /// </summary>
        private bool _movingAttack;
        /// <summary>
        /// Move type of the chosen attack's own path. Types other than eOnce and eNone make
        /// UpdateReached loop that path. It is reset to eNone when a new attack is chosen or the
        /// window closes.
        /// </summary>
        private EAIMoveType _movingAttkType;
        
        /// <summary>
        /// Scratch list reused by SelectAttackAction and cleared on each call.
        /// </summary>
        private readonly List<PerformMoveToPointAttk> _tmpActionCandidate = new List<PerformMoveToPointAttk>();

        private Vector3 _targetPos = Vector3.zero;
        /// <summary>
        /// Index of the running attack in PerformMoveToPointAttk, or -1 when none is running.
        /// </summary>
        private int _attkArrayIndex = -1;

        /// <summary>
        /// Runs for the chosen attack's Duration. On timeout firing stops, while the window stays
        /// open.
        /// </summary>
        private StopWatchTimer _durationTimer = new StopWatchTimer();
        /// <summary>
        /// Paces attack selection by the evaluator's GlobalCoolTime.
        /// </summary>
        private StopWatchTimer _evalueatorTimer = new StopWatchTimer();
        
        protected override void OnExecute()
        {
            base.OnExecute();
            // Without move-to-point attacks, the event is marked complete and skipped.
            if (!agent.HasPerformMove2PointAttack())
            {
                agent.forcedMoveInfo.isComplete = true;
                EndAction();
                return;
            }
            
            // An event that has already completed runs again only when reInitiateType is
            // eEveryThing.
            if (agent.forcedMoveInfo.isComplete && agent.forcedMoveInfo.reInitiateType != EReInitiateType.eEveryThing)
            {
                EndAction();
                return;
            }

            // The forced path is always built as eOnce, so without an attack path the agent
            // crosses it once and the event ends.
            PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList, false);
            
            if (!agent.patrolPathList.Any())
            {
                agent.forcedMoveInfo.isComplete = true;
                EndAction();
                return;
            }

            _durationTimer.Stop();
            // Restarts the shared patrol index and clears the attack state. eReached makes the
            // first update issue the move to point 0.
            agent.CurrentPatrolIndex = 0;
            _attkArrayIndex = -1;        
            _state = EState.eReached;
            _movingAttack = false;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            //@@공격 패턴 확인
            if (agent.MovementType != EForcedMoveEventType.eNone && agent.HasPerformMove2PointAttack())
            {
                // Runs only when the agent has a forced move type and move-to-point attacks.
                UpdateMovingAttack();
            }
            
            //@@기존 이동 명령 변경이 필요할 경우 새로운 패스 Build
            UpdateRebuildPath();
 
            //@@기존 이동 로직
            switch (_state)
            {
                case EState.eMoveTo:
                    UpdateMove(); break;
                case EState.eReached:
                    UpdateReached(); break;
            }
        }
        
        private void UpdateRebuildPath()
        {
            // Runs once per request: only while the event is not complete, and the flag is cleared
            // at the end.
            if (agent.forcedMoveInfo.isComplete || agent.forcedMoveInfo.requireNewInit == false)
                return;
            
            // A rebuild that gives no points completes and ends the event.
            PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList, false);
            
            if (!agent.patrolPathList.Any())
            {
                agent.forcedMoveInfo.isComplete = true;
                EndAction();
                return;
            }

            // Same reset as OnExecute, so movement restarts from the first point of the new path.
            agent.CurrentPatrolIndex = 0;
            _attkArrayIndex = -1;        
            _state = EState.eReached;
            _movingAttack = false;

            // For Train units, the agent's movement is cast to TrainMovement and NodeReset is
            // called.
            if (agent.Owner.UnitType == EUnitType.Train)
            {
                ((TrainMovement) agent.movement).NodeReset();
            }
            
            agent.forcedMoveInfo.requireNewInit = false;
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                agent.StopMovement();
                // Marking the event complete means the next OnExecute skips it unless
                // reInitiateType is eEveryThing.
                agent.forcedMoveInfo.isComplete = true;
            }

            agent.CurrentPatrolIndex = 0;
            base.OnStop();
        }

        /// <summary>
        /// Polling for arrival sets eReached without advancing CurrentPatrolIndex; only
        /// ArrivedCallback advances it.
        /// </summary>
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
            // An empty list, for example after an attack cleared it, keeps the state at eReached
            // and waits until the path is rebuilt.
            if (!agent.patrolPathList.Any())
            {
                return;
            }

            bool find = false;
            do
            {
                // End of the list: the state drops to eStop first.
                if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
                {
                    _state = EState.eStop;

                    // 공격중인 상태라면 사격 종료 조건까지 대기
                    if (_movingAttack)
                        return;
                    
                    // Outside an attack, a looping attack path restarts at point 0. If MoveTo
                    // fails, the error is logged and the state stays eStop.
                    if (_movingAttkType != EAIMoveType.eOnce && _movingAttkType != EAIMoveType.eNone)
                    {
                        agent.CurrentPatrolIndex = 0;
                        
                        var cover = agent.patrolPathList[agent.CurrentPatrolIndex];
                        _targetPos = cover.vPos;

                        agent.SetVelocityControl(cover.fVelocity);

                        if (agent.MoveTo(_targetPos, ArrivedCallback, true))
                        {
                            find = false;
                            _state = EState.eMoveTo;
                            Utility.DebugDrawPivot(_targetPos, 5, 5);
                        }
                        else
                        {
                            Debug.LogError("MoveTo Failed");
                        }
                        
                        return;
                    }
                 
                    // 이번 이동패턴이 끝나면 탈출한다.
                    EndAction();
                    // On a plain eOnce path, the event ends here.
                    break;
                }

                // Moves to the point at the current index, and ArrivedCallback advances the index
                // on arrival. A failed MoveTo leaves the state at eReached, so the next update
                // tries the same point.
                var cover1 = agent.patrolPathList[agent.CurrentPatrolIndex];
                _targetPos = cover1.vPos;
                
                agent.SetVelocityControl(cover1.fVelocity);

                if (agent.MoveTo(_targetPos, ArrivedCallback, true))
                {
                    find = false;
                    _state = EState.eMoveTo;
                    Utility.DebugDrawPivot(_targetPos, 5, 5);
                }
            }
            while (find == true);
        }
        
        /// <summary>
        /// The attack window is open while an enemy exists and the last damage is recent. With
        /// ForeceMoveResumeTime 3000 the limit is 3, so damage at time 10.0 keeps the window open
        /// until Time.time reaches 13.0.
        /// </summary>
        private void UpdateMovingAttack()
        {
            var enemyTransform = agent.GetEnemyTransform();
            if (enemyTransform != null && Time.time - agent.lastDamagedTick < agent.ForeceMoveResumeTime * 0.001f)
            {
                // Selection is paced: the first frame starts the timer with GlobalCoolTime scaled
                // by 0.001, the frame where it times out runs a selection, and the next frame
                // starts the timer again.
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

                // An attack's Duration timeout stops firing but leaves the window open for the
                // next selection.
                if (_durationTimer.IsStarted() && _durationTimer.IsTimedOut())
                {
                    _durationTimer.Stop();
                    _attkArrayIndex = -1;
                    agent.StopFire();
                }

                if (_movingAttack == false)
                {
                    _movingAttack = true;
                }
                
                return;
            }
            
            // The window has closed after attacking, so firing stops and the forced path is
            // rebuilt. CurrentPatrolIndex is kept, so movement resumes from that index on the
            // rebuilt path.
            if (_movingAttack)
            {
                _movingAttack = false;
                agent.StopFire();
                _attkArrayIndex = -1;
                _movingAttkType = EAIMoveType.eNone;
                _state = EState.eReached;
                PatrolPointerBuilder.Build(agent, agent.ForcedMovePath, EAIMoveType.eOnce, agent.patrolPathList, false);
            }
        }
        
        private void SelectAttackAction()
        {
            // 이동중에 수행할 수 있는 사격을 선택한다.
            _tmpActionCandidate.Clear();
            int count = agent.PerformMoveToPointAttk.Length;
            for (int i = 0; i < count; i++)
            {
                // An eligible entry has a passing performCondition and neither cool time nor
                // period time pending.
                if (agent.PerformMoveToPointAttk[i].performCondition != null &&
                    agent.PerformMoveToPointAttk[i].performCondition.Check(agent))
                {
                    if (agent.PerformMoveToPointAttk[i].checkCoolTime || agent.PerformMoveToPointAttk[i].checkPeriodTime)
                        continue;

                    // The period timer starts for each eligible entry before its roll, even if the
                    // roll then fails.
                    agent.PerformMoveToPointAttk[i].StartPeriodTimer();
                            
                    // Range(0, 100) gives 0 to 99, so an ExecutionProbability of 30 admits values
                    // 0 to 29, a 30 percent chance.
                    int randVal = UnityEngine.Random.Range(0, 100);
                    if (randVal < agent.PerformMoveToPointAttk[i].ExecutionProbability)
                    {
                        _tmpActionCandidate.Add(agent.PerformMoveToPointAttk[i]);
                    }
                }
            }

            if (_tmpActionCandidate.Count > 0)
            {
                int idx = -1;
                int priority = 0;
                // The highest Priority wins and ties go to the earliest, so priorities 5, 8, 8
                // pick the first 8. A candidate needs a Priority above 0 to be picked at all.
                for (int i = 0; i < _tmpActionCandidate.Count; i++)
                {
                    if (_tmpActionCandidate[i].Priority > priority)
                    {
                        idx = i;
                        priority = _tmpActionCandidate[i].Priority;
                    }
                }
                
                // idx indexes the candidate list, so it is mapped back to the full
                // PerformMoveToPointAttk array.
                _attkArrayIndex = idx > -1 ? Array.IndexOf(agent.PerformMoveToPointAttk, _tmpActionCandidate[idx]) : -1;
                
                if (_attkArrayIndex > -1)
                {
                    // Reset here so that only the new attack's own move type, if it has one, is
                    // recorded below.
                    _movingAttkType = EAIMoveType.eNone;
                    var attkProp = new AttackProperty();
                    attkProp.weaponIndex = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponNo;
                    attkProp.attkType = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponActionType;
                    attkProp.attackRange = agent.PerformMoveToPointAttk[_attkArrayIndex].AttackRange;
                    attkProp.weaponBody = agent.PerformMoveToPointAttk[_attkArrayIndex].WeaponBody;
                    attkProp.effectPath = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionEffect;
                    attkProp.effectSocket = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionEffectSocket;
                    attkProp.prewarmDuration = agent.PerformMoveToPointAttk[_attkArrayIndex].PrearrangeActionDuration;

                    agent.StartFire(attkProp);
                    // An attack with its own path and a move type replaces patrolPathList.
                    // Otherwise the list is cleared and the agent stops, idling until the path is
                    // rebuilt.
                    if (agent.PerformMoveToPointAttk[_attkArrayIndex].ForcedMovePath !=
                        null && agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType != EAIMoveType.eNone )
                    {
                        PatrolPointerBuilder.Build(agent, agent.PerformMoveToPointAttk[_attkArrayIndex].ForcedMovePath, agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType, agent.patrolPathList, false);
                        _movingAttkType = agent.PerformMoveToPointAttk[_attkArrayIndex].MoveType;
                    }
                    else
                    {
                        agent.patrolPathList.Clear();
                        agent.StopMovement();
                    }
                    
                    // eReached makes UpdateReached issue a move on the new list, starting from the
                    // current CurrentPatrolIndex because it is not reset here.
                    _state = EState.eReached;
                    
                    if (agent.PerformMoveToPointAttk[_attkArrayIndex].Duration != 0)
                    {
                        // Like the other timers, this Duration is passed with the 0.001
                        // scaling.
                        _durationTimer.Start(agent.PerformMoveToPointAttk[_attkArrayIndex].Duration * 0.001f);
                    }
                }
            }
        }
        
        protected override void OnDebugUpdate()
        {
        }

    }
}
