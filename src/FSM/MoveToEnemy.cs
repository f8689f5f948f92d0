/*
 * Runs an attack action that moves the agent to a spot near its enemy. It fires the configured
 * weapon, either at once or after a random prewarm delay, and then runs a small state machine of
 * stop, move and reached. Candidate spots come from agent.attackMovePathList, which is rebuilt on
 * every execute. FindClosestPatrolPoint picks the spot nearest the enemy after dropping the
 * agent's own position and, for agents that are not nav agents, any spot crowded by a living ally.
 * Arrival is noticed both by polling in UpdateMove and by ArrivedCallback, and both paths behave
 * the same.
 */
using System;
using System.Linq;
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO.FSM
{
    public class MoveToEnemy : ActionTask<AIAgent>
    {
        /// <summary>
        /// States of the movement loop: eStop idles until reserveTerminate is set, eMoveTo waits
        /// for arrival, and eReached waits out the transition delay and then searches for the next
        /// spot.
        /// </summary>
        private enum EState
        {
            eStop = 0,
            eMoveTo,
            eReached,
        }

        private EState _state = EState.eStop;
        /// <summary>
        /// Searches left in eReached before giving up. It is set to the path count on execute and
        /// after each successful move, and it drops by one for each failed search.
        /// </summary>
        private int _escapeCounter;

        private PerformAttackProp _performAction;

        private Vector3 _targetPos = Vector3.zero;

        /// <summary>
        /// Transition delay between arriving and the next search. It starts on entering eReached
        /// and is stopped only once a move starts.
        /// </summary>
        private StopWatchTimer _timer = new StopWatchTimer();
        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();


        protected override void OnExecute()
        {
            base.OnExecute();
            _timer.Stop();

            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            // The path list must be built before _escapeCounter reads its Count.
            BuildAttackMovePathList();
            _escapeCounter = agent.attackMovePathList.Count;

            // Starting state: with no enemy or no path points the state is eStop, and with an
            // empty path the agent still turns to face the enemy. Otherwise the state is eReached,
            // so the first update searches for a spot.
            var enemyTransform = agent.GetEnemyTransform();
            if (enemyTransform == null)
            {
                _state = EState.eStop;
            }
            else if (_escapeCounter == 0)
            {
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

            // A successful search overrides the starting state with eMoveTo. Only the state and
            // the debug marker change here; no MoveTo is issued.
            if (FindClosestPatrolPoint())
            {
                _state = EState.eMoveTo;
                Utility.DebugDrawPivot(_targetPos, 5, 5);
            }

            // Cleared for the life of the action; OnStop then calls DoneAction.
            agent.canStartAction = false;


            // 프리워밍 시작
            if (_performAction.PrewarmTimeMin != 0 || _performAction.PrewarmTimeMax != 0)
            {
                // Min and Max are scaled by 0.001 before the roll, so 500 and 1500 give a random
                // value from 0.5 to 1.5 for the prewarm timer. OnUpdate starts firing when that
                // timer runs out.
                float randomTime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(randomTime);
            }
            else
            {
                // Without a prewarm, firing starts at once with an AttackProperty filled field by
                // field from the attack settings. OnUpdate builds the same property when a prewarm
                // ends.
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

            // A Duration of 0 sets no time limit, so the action then ends only on reserveTerminate
            // or on an outside stop.
            if (_performAction.Duration != 0)
            {
                _duration.Start(_performAction.Duration * 0.001f);
            }
        }

        protected override void OnStop()
        {
            if (agent != null)
            {
                // Stops movement and firing and reports the action done. The timers are stopped
                // even when agent is null.
                agent.StopMovement();
                agent.StopFire();
                agent.DoneAction();
            }

            _prewarmTimer.Stop();
            _duration.Stop();
            base.OnStop();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // This check comes first, so the time limit also applies while a prewarm is pending.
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
                    // While the prewarm is pending, the state machine does not run, so the agent
                    // neither searches nor moves.
                    return;
                }
                else
                {
                    // Stopping the timer makes firing start only once. The same frame then goes on
                    // to the state machine.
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
                    UpdateMove(); break;
                case EState.eReached:
                    UpdateReached(); break;
            }
        }

        /// <summary>
        /// Passed to agent.MoveTo in UpdateReached. It does the same work as the arrival branch in
        /// UpdateMove, so whichever one notices arrival first sets eReached.
        /// </summary>
        public void ArrivedCallback()
        {
            var enemyTransform = agent.GetEnemyTransform();

            // 조준 위치를 찾아 이동하는 부분이 있으나 도착 후 점프할 수 있는 부분도 체크 할 수 있도록 예약 종료 변수를 체크
            if (_performAction.reserveTerminate)
            {
                _state = EState.eStop;
                EndAction();
                return;
            }

            if (enemyTransform != null)
            {
                agent.RotateTo(enemyTransform.transform.position);
            }

            _state = EState.eReached;
        }

        /// <summary>
        /// eStop does nothing unless reserveTerminate is set. Otherwise the action idles, still
        /// firing, until Duration or an outside stop ends it.
        /// </summary>
        private void UpdateStop()
        {
            if (_performAction.reserveTerminate)
            {
                EndAction();
                return;
            }
        }

        private void UpdateMove()
        {
            // Losing the enemy during a move drops to eStop, and no StopMovement call is made
            // here.
            var target = agent.GetEnemyTransform();
            if (target == null)
            {
                _state = EState.eStop;
                return;
            }

            if (agent.IsReachedTargetPos())
            {
                // 조준 위치를 찾아 이동하는 부분이 있으나 도착 후 점프할 수 있는 부분도 체크 할 수 있도록 예약 종료 변수를 체크
                if (_performAction.reserveTerminate)
                {
                    _state = EState.eStop;
                    EndAction();
                    return;
                }

                if (target != null)
                {
                    agent.RotateTo(target.transform.position);
                }

                _state = EState.eReached;
            }
        }

        private void UpdateReached()
        {
            // The counter is spent, so searching stops. Example: with 3 path points, three failed
            // searches take it 3, 2, 1, 0, and the next update goes to eStop.
            if (_escapeCounter <= 0)
            {
                _escapeCounter = 0;
                _state = EState.eStop;
                return;
            }

            // The timer is stopped once a move starts, so each visit to this state waits for a
            // new delay.
            if (!_timer.IsStarted())
            {
                _timer.Start(_performAction.TransitionDelayTime);
            }


            // A delay of 0 skips the timer. After a failed search the timer stays started and
            // timed out, so later updates retry at once until the counter runs out.
            if (_performAction.TransitionDelayTime == 0 || (_timer.IsStarted() && _timer.IsTimedOut()))
            {
                if (FindClosestPatrolPoint())
                {
                    // ArrivedCallback is registered here. If MoveTo returns false, nothing changes
                    // and the counter is not lowered, so the next update tries again.
                    if (agent.MoveTo(_targetPos, ArrivedCallback, true))
                    {
                        _state = EState.eMoveTo;
                        _timer.Stop();
                        // A successful move restores the full number of searches.
                        _escapeCounter = agent.attackMovePathList.Count;
                        Utility.DebugDrawPivot(_targetPos, 5, 5);
                    }
                }
                else
                {
                    _escapeCounter--;
                }
            }
        }

        /// <summary>
        /// Picks the path point nearest the enemy and stores it in _targetPos. When it returns
        /// false, _targetPos is left at the agent's current position.
        /// </summary>
        private bool FindClosestPatrolPoint()
        {
            var target = agent.GetEnemyTransform();
            _targetPos = agent.transform.position;
            if (target == null)
            {
                return false;
            }

            // Works on a copy, so removals leave agent.attackMovePathList unchanged.
            var arrCover = agent.attackMovePathList.ToList();
            int i = 0;
            // Filters in place. i moves on only when a point is kept, because RemoveAt shifts the
            // next point into slot i.
            while (i < arrCover.Count)
            {
                // Drops a point equal to the agent's current position, using an exact Vector3
                // comparison.
                if (object.Equals(_targetPos, arrCover[i].vPos))
                {
                    arrCover.RemoveAt(i);
                    continue;
                }

                if (!agent.IsNavAgent)
                {
                    // For agents that are not nav agents, drops points that have another living
                    // ally closer than twice the agent's bounding radius.
                    if (CheckOverlap(arrCover[i].vPos, agent.boundingRadius * 2))
                    {
                        arrCover.RemoveAt(i);
                        continue;
                    }
                }

                i++;
            }

            if (arrCover.Any() == false)
            {
                return false;
            }

            // Sorts by distance to the enemy, nearest first. Points 8, 3 and 12 away sort as 3, 8,
            // 12, and the point 3 away is taken.
            arrCover.Sort((PatrolPointAttribute x, PatrolPointAttribute y) =>
            {
                return Vector3.Distance(target.position, x.vPos).CompareTo(Vector3.Distance(target.position, y.vPos));
            });

            // Succeeds only when at least two candidates remain; a single remaining point returns
            // false.
            if (arrCover != null && arrCover.Count > 1)
            {
                _targetPos = arrCover[0].vPos;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as any living ally other than the agent's owner is strictly within
        /// radius of center.
        /// </summary>
        private bool CheckOverlap(Vector3 center, float radius)
        {
            // 타겟이 적군인경우 아군 Unit이 없으면 이동 할 필요가 없다.
            var allyList = Singleton<UnitManager>.instance.GetAllyList(agent.Owner.teamEnum);
            for (int i = 0; i < allyList.Count; i++)
            {
                if (allyList[i] == agent.Owner || allyList[i].death)
                    continue;

                // 가용중인 유닛이 배제 범위 안에 있는 경우 true를 반환한다.
                if (Vector3.Distance(center, allyList[i].transform.position) < radius)
                    return true;
            }

            return false;
        }

        private void BuildAttackMovePathList()
        {
            // Refills agent.attackMovePathList from the attack's MovePath and MoveType. The last
            // argument is the one MoveToPatrolPointInCombat alternates through _moveInverse; here
            // it is always false.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, false);
        }
    }
}
