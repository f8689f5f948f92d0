/*
 * Flies the agent through the nodes of the maneuver's MovePath in order while firing, counting a
 * lap each time the index passes the last node. It ends after targetCount laps, after Duration
 * seconds or when the enemy is lost. OnExecute arms the weapon and sets state eReached;
 * UpdateReached then sends the agent to the current node and switches to eMoveTo, and UpdateMove
 * advances agent.CurrentPatrolIndex on arrival. The index lives on the agent and is not reset
 * here, so the first lap resumes from its stored value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 정해진 목표 패턴 갯수까지 목표 패턴을 도경다.
    /// PatrolPath의 마지막 패턴이 공격패턴의 반경이다.
    /// </summary>
    [Category("★ TELRATO AI Actions")]
    public class FixedCubanEightAttackAction : ActionTask<AIAgent>
    {
        protected PerformCubanEightManeuverProp _performAttack;

        private float _elapsedTime;
        protected Vector3 _targetPos = Vector3.zero;

        /// <summary>
        /// Number of laps finished in this run.
        /// </summary>
        protected int currCount;

        /// <summary>
        /// Number of laps to fly; any value of 1 or less ends the action after the first lap.
        /// </summary>
        public int targetCount = 1;
        private EState _state = EState.None;

        //----------------------------------- protected & private

        protected override void OnExecute()
        {
            base.OnExecute();

            currCount = 0;
            agent.canStartAction = false;
            agent.holdAggro = true;

            int weaponNo = agent.SelectWeapon();
            agent.SetAttackProperty(weaponNo, true);

            agent.StartFire();

            _performAttack = agent.PerformCubanEightProperties;

            _elapsedTime = 0.0f;

            agent.ResetTarget();

            
            BuildAttackMovePathList();
            // Starting in eReached makes the first update issue the first move at once.
            _state = EState.eReached;
        }
        private void MoveToPatrol()
        {
            if (_performAttack.MovePath.Nodes.Count > 0)
            {
                if (agent.CurrentPatrolIndex >= _performAttack.MovePath.Nodes.Count)
                {
                    agent.CurrentPatrolIndex = 0;
                }

                _targetPos = _performAttack.MovePath.Nodes[agent.CurrentPatrolIndex].transform.position;

                agent.MoveTo(_targetPos, null);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            _elapsedTime += Time.deltaTime;

            // Duration is in seconds and is compared against accumulated frame time.
            if (_elapsedTime >= _performAttack.Duration)
            {
                EndAction();
                return;
            }

            if(agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }

            switch (_state)
            {
                case EState.eMoveTo:
                    UpdateMove();
                    break;
                case EState.eReached:
                    UpdateReached();
                    break;
                default:
                    break;
            }
        }
        protected void UpdateMove()
        {
            var isComplete = agent.IsReachedTargetPos();
            if (isComplete)
            {
                // Advances on arrival only; wrapping past the last node is handled in
                // UpdateReached.
                agent.CurrentPatrolIndex++;
                _state = EState.eReached;
            }
        }

        private void UpdateReached()
        {

            // For example, with 3 nodes and targetCount 2 the index runs 0, 1, 2 and reaches 3 for
            // lap one, resets, runs 0, 1, 2 again and ends at lap two: six moves in all.
            if (agent.CurrentPatrolIndex >= _performAttack.MovePath.Nodes.Count)
            {
                agent.CurrentPatrolIndex = 0;
                currCount++;

                if (currCount >= targetCount)
                {
                    // 정해진 횟수 패턴이 완료
                    EndAction();
                    return;
                }
            }

            _targetPos = _performAttack.MovePath.Nodes[agent.CurrentPatrolIndex].transform.position;
            agent.MoveTo(_targetPos, null);
            _state = EState.eMoveTo;
        }

        protected override void OnStop()
        {
            base.OnStop();

            agent.StopFire();
            agent.DoneAction();
            agent.holdAggro = false;
            agent.canStartAttack = false;
            
        }

        private void BuildAttackMovePathList()
        {
            PatrolPointerBuilder.Build(agent, _performAttack.MovePath, _performAttack.MoveType, agent.attackMovePathList, false);
        }

        // ============================================================================================================================
        // debug
        // ============================================================================================================================
        enum EState
        {
            None,
            eMoveTo,
            eReached
        }

        protected override void OnDebugUpdate()
        {
            OnScreenLog.Add(100, "State : {0}", _state);

            Utility.DebugDrawPivot(_targetPos, 20.0f, 5.0f);
        }

        protected void createPath(List<Vector3> pointList)
        {
            if (pointList.Count == 0)
                return;

            Vector3 prevPos = pointList[0];

            for (int i = 1; i < pointList.Count; ++i)
            {
                Vector3 pos = pointList[i];

                prevPos = pos;
            }
        }
    }
}
