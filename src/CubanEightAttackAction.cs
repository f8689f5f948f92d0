/*
 * Runs a timed attack run in which the agent fires the whole time while switching between closing
 * on the enemy, breaking away to a far path point behind it, and opening distance straight ahead.
 * OnExecute picks the starting state from the current range to the enemy, fills
 * agent.attackMovePathList and issues the first move. OnUpdate then dispatches on _state each
 * frame until Duration seconds pass or the enemy is lost. Every move goes through MoveToPostion,
 * which lifts targets below the enemy height floor, and OnStop undoes what OnExecute set,
 * including on the early EndAction exits.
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
    /// 일정시간 동안 팔자 기동을 하며 공격한다.
    /// </summary>
    [Category("★ TELRATO AI Actions")]
    public class CubanEightAttackAction : ActionTask<AIAgent>
    {
        /// <summary>
        /// Maneuver settings: the retreat distance, the search cone angle and the total Duration
        /// all come from here.
        /// </summary>
        protected PerformCubanEightManeuverProp _performAttack;

        /// <summary>
        /// Seconds since OnExecute, compared with Duration in OnUpdate and used for the debug
        /// weight.
        /// </summary>
        private float _elapsedTime;
        /// <summary>
        /// Attack settings used here only to build the attack path list.
        /// </summary>
        private PerformAttackProp _performAction;
        private EState _state = EState.None;
        /// <summary>
        /// Current move target; it keeps its previous value whenever a step finds no new point.
        /// </summary>
        protected Vector3 _targetPos = Vector3.zero;

        private bool _collision = false;
        /// <summary>
        /// Copied from GameManager on every execute and used as the lowest y any move target may
        /// have.
        /// </summary>
        private float _heightBoundaryLowEnemy; // 심리스 미사일 방지


        //----------------------------------- protected & private

        protected override void OnExecute()
        {
            base.OnExecute();

            // A setting handed over through agent.performAction wins; without one the agent's
            // first attack entry is used.
            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
                _performAction = agent.PerformAttackProperties[0];
            agent.ResetTarget();

            Transform enemyTransform = agent.GetEnemyTransform();

            if (enemyTransform == null)
            {
                EndAction();
                return;
            }
            // These are set only after the enemy check; the later EndAction exits still run
            // OnStop, which clears holdAggro and stops firing.
            agent.canStartAction = false;
            agent.holdAggro = true;

            // Only airplanes pick a weapon here; other unit types keep their current attack
            // property.
            if (agent.Owner.UnitType == EUnitType.Airplane)
            {
                int weaponNo = agent.SelectWeapon();
                agent.SetAttackProperty(weaponNo, true);
            }

            _performAttack = agent.PerformCubanEightProperties;
            if (_performAttack == null)
            {
                EndAction();
                return;
            }

            agent.StartFire();

            // The starting state depends on range. With MinDistanceToRetreat 300, an enemy 250
            // away starts with spreading distance and one 400 away starts with an approach.
            float relativeDist = Vector3.Distance(agent.transform.position, agent.GetEnemyTransform().position);
            if (relativeDist <= _performAttack.MinDistanceToRetreat)
            {
                _state = EState.eMoveSpreadDistance;  // 적과 근접해서 시작하는 패턴
            }
            else
                _state = EState.eMoveToTarget;

            // The list must be filled before the switch because FindToPatrolPoint reads
            // agent.attackMovePathList.
            BuildAttackMovePathList();

            switch (_state)
            {
                case EState.eMoveToTarget:
                    _targetPos = enemyTransform.position;
                    break;
                case EState.eMoveSpreadDistance:
                    // CheckPath is true when something lies within MinDistanceToRetreat straight
                    // ahead; the agent then turns toward the farthest path point behind it instead
                    // of flying forward.
                    if (CheckPath())
                    {
                        // 적에게 가는중이라면? 패트롤 포인트에 가장 먼 포인트를 찾고
                        FindToPatrolPoint(ref _targetPos);
                        _state = EState.eMovePatrol;
                    }
                    else
                    {
                        // 너무 가깝다면? 최소한의 거리를 띄우고 도망간다
                        _targetPos = agent.transform.position + agent.transform.forward * _performAttack.MinDistanceToRetreat;
                        // Keeps the spread point level. An agent at (0,500,0) facing +z with a
                        // distance of 300 gets (0,500,300).
                        _targetPos.y = agent.transform.position.y;
                    }
                    break;

                default:
                    break;
            }

            _heightBoundaryLowEnemy = GameManager.instance._heightBoundaryLowEnemy;

            // The first move is issued with patrol false; the moves made on entering the patrol
            // state use the default true.
            MoveToPostion(ref _targetPos, false);

            _elapsedTime = 0.0f;
        }

        /// <summary>
        /// Clamps only the y of the caller's vector, so the stored _targetPos changes too. A y of
        /// 120 with a floor of 200 becomes 200.
        /// </summary>
        private void MoveToPostion(ref Vector3 targetPos, bool patrol = true)
        {
            // 트리에서 너무 낮게 공격하는것을 방지
            if (targetPos.y < _heightBoundaryLowEnemy)
                targetPos.y = _heightBoundaryLowEnemy;

            agent.MoveTo(targetPos, null, patrol);
        }

        private bool CheckPath()
        {
            // A ray from the agent along its forward, MinDistanceToRetreat long, tested against
            // Unity's default raycast layers.
            _collision = Physics.Raycast(agent.transform.position, agent.transform.forward, _performAttack.MinDistanceToRetreat);

            return _collision;
        }
        private void UpdateMoveToTarget()
        {
            // _targetPos was captured when this state began, so range is measured to where the
            // enemy was then, not to where it is now.
            var distance = Vector3.Distance(agent.transform.position, _targetPos);
            if (distance <= _performAttack.MinDistanceToRetreat ||
                agent.IsReachedTargetPos())
            {
                // 교전거리
                _state = EState.eMovePatrol;

                // A random point is taken only when the search found nothing and the list has
                // points. Integer Random.Range excludes its upper bound, so the index is always
                // valid. With an empty list, _targetPos stays on the old enemy position.
                if (FindToPatrolPoint(ref _targetPos) == false && agent.attackMovePathList.Count > 0)
                {
                    // 가장 멀리있는 포인트를 찾아보니 (이론적으로는) 거리가 0
                    // 그냥 피해야할 PointAttribute 중 랜덤으로 추출
                    var dist = UnityEngine.Random.Range(0, agent.attackMovePathList.Count);
                    _targetPos = agent.attackMovePathList[dist].vPos;
                }

                MoveToPostion(ref _targetPos);
            }
        }

        /// <summary>
        /// N초간 포인트와의 거리를 이동시킨다.
        /// </summary>
        private void UpdateSpreadDistance()
        {
            // On arrival at the spread point the agent heads back toward the enemy's current
            // position. If the enemy is gone, the state still changes and OnUpdate ends the action
            // on its next enemy check.
            var isArrived = agent.IsReachedTargetPos();

            if (isArrived)
            {
                _state = EState.eMoveToTarget;

                Transform enemyTransform = agent.GetEnemyTransform();

                if (enemyTransform != null)
                {
                    _targetPos = enemyTransform.position;
                    MoveToPostion(ref _targetPos, false);
                }
            }
        }

        /// <summary>
        /// 공격을 수행하기좋은 랑데뷰 포인트 중 가장 멀리있는놈으로 피해줘!
        /// </summary>
        /// <param name="vPos"></param>
        /// <returns></returns>
        protected bool FindToPatrolPoint(ref Vector3 vPos)
        {
            // Returns false and leaves vPos untouched when no point passes the test.
            bool result = false;
            var attackMovePathList = agent.attackMovePathList;
            int count = attackMovePathList.Count;
            Vector3 agentPosition = agent.transform.position;
            Vector3 forward = agent.transform.forward;
            float maxDistance = 0.0f;

            for (int i = 0; i < count; ++i)
            {
                // 나와의 거리를 구한다
                var otherPatrolPointer = attackMovePathList[i];
                float distance = Vector3.Distance(agentPosition, otherPatrolPointer.vPos);
                // This is the direction from the point to the agent, so a point straight behind
                // the agent yields a vector along forward; the test keeps points whose angle is at
                // most RetreatSearchConeAngle.
                Vector3 toOtherVector = (agentPosition - otherPatrolPointer.vPos).normalized;
                float dotAngle = TELRATO.Utility.SignedAngle(forward, toOtherVector);

                // 내 시선의 반대방향으로 가장 멀리있는 점을 탐색한다
                if (dotAngle <= _performAttack.RetreatSearchConeAngle &&
                    distance >= maxDistance)
                {
                    // The >= comparison with a start of 0 lets any passing point win at least
                    // once, and on equal distances the later index wins.
                    maxDistance = distance;
                    vPos = otherPatrolPointer.vPos;
                    result = true;
                }
            }

            return result;
        }

        protected virtual void UpdateMoveToPatrol()
        {
            var isComplete = agent.IsReachedTargetPos();


            // On reaching a path point the raycast decides the next leg: blocked ahead sends the
            // agent at the enemy, while clear ahead sends it MinDistanceToRetreat forward at its
            // current height.
            if (isComplete)
            {
                if (CheckPath())
                {
                    _state = EState.eMoveToTarget;
                    _targetPos = agent.GetEnemyTransform().position;
                }
                else
                {
                    _state = EState.eMoveSpreadDistance;
                    _targetPos = agent.transform.position + agent.transform.forward * _performAttack.MinDistanceToRetreat;
                    _targetPos.y = agent.transform.position.y;
                }
                MoveToPostion(ref _targetPos, false);

            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            _elapsedTime += Time.deltaTime;

            // The timeout is checked before the enemy, and both checks end the action before any
            // state update runs.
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
                case EState.eMoveToTarget:
                    UpdateMoveToTarget();
                    break;
                case EState.eMovePatrol:
                    UpdateMoveToPatrol();
                    break;
                case EState.eMoveSpreadDistance:
                    UpdateSpreadDistance();
                    break;
                default:
                    break;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();


            // Firing stops, the agent is told the action is done and the aggro hold is released;
            // canStartAttack is cleared as well.
            agent.StopFire();
            agent.DoneAction();
            agent.holdAggro = false;
            agent.canStartAttack = false;

            
        }

        private void BuildAttackMovePathList()
        {
            // Fills agent.attackMovePathList from the attack's path and move type, with the
            // inverse flag off.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, false);
        }

        // ============================================================================================================================
        // debug
        // ============================================================================================================================
        enum EState
        {
            None,
            eMoveToTarget,
            eMovePatrol,
            eMoveSpreadDistance
        }


        protected override void OnDebugUpdate()
        {
            // Progress through Duration for the on-screen log. For example, 3 s of a 10 s run
            // gives 0.3, clamped to the range 0 to 1.
            float weight = (_elapsedTime / _performAttack.Duration);
            weight = Mathf.Clamp(weight, 0.0f, 1.0f);

            OnScreenLog.Add(10, "weight : {0}", weight);
            OnScreenLog.Add(100, "State : {0}", _state);

            var color = _collision ? Color.red : Color.yellow;
            Utility.DebugDrawPivot(_targetPos, 20.0f, 1.0f);

        }


        protected void createPath(List<Vector3> pointList)
        {
            if (pointList.Count == 0)
                return;

            Vector3 prevPos = pointList[0];
            Color color = Color.green;

            switch (_state)
            {
                case EState.eMovePatrol:
                    color = Color.green;
                    break;
                case EState.eMoveToTarget:
                    color = Color.red;
                    break;
                case EState.eMoveSpreadDistance:
                    color = Color.blue;
                    break;
                default:
                    break;
            }

            for (int i = 1; i < pointList.Count; ++i)
            {
                Vector3 pos = pointList[i];
                prevPos = pos;
            }
        }
    }
}
