/*
 * Moves an AI agent between attack path points while it attacks its current enemy, as a NodeCanvas
 * action task. OnExecute resolves the attack settings, builds the agent's attackMovePathList and
 * picks a start state. It then either fires at once or arms a random prewarm timer. OnUpdate
 * enforces the optional duration, fires once prewarm ends and runs a small state machine. Each hop
 * goes to the point FindClosestPatrolPoint finds nearest the enemy, and arrival comes through
 * ArrivedCallback or polling in UpdateMove. _escapeCounter limits how many failed searches
 * UpdateReached makes before the agent stops.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;

using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MoveToEnemy : ActionTask<AIAgent>
    {
        /// <summary>
        /// eStop waits for reserveTerminate, eMoveTo waits for arrival, and eReached waits out the
        /// transition delay and then picks the next point.
        /// </summary>
        private enum EState
        {
            eStop,
            eMoveTo,
            eReached
        };

        private EState _state;
        /// <summary>
        /// Number of searches still allowed in eReached. A successful move resets it to the path
        /// length and each failed search decrements it, so a crowded or empty neighbourhood stops
        /// the agent after that many tries.
        /// </summary>
        private int _escapeCounter = 0;
        /// <summary>
        /// Destination of the current hop. FindClosestPatrolPoint first sets it to the agent's own
        /// position and overwrites it only when it finds a point.
        /// </summary>
        private Vector3 _targetPos = Vector3.zero;
		private PerformAttackProp _performAction;
		/// <summary>
		/// Paces the transition delay in eReached. Only OnExecute stops it, so once it has timed
		/// out, later eReached visits pass the delay check at once.
		/// </summary>
		private StopWatchTimer _timer = new StopWatchTimer();
        /// <summary>
        /// _prewarmTimer holds back the first StartFire; _duration ends the task when a duration is
        /// configured.
        /// </summary>
        private StopWatchTimer _prewarmTimer = new StopWatchTimer();
        private StopWatchTimer _duration = new StopWatchTimer();

        protected override void OnExecute()
        {
            base.OnExecute();
            _timer.Stop();
            // The cast expects performAction to hold a PerformAttackProp. A null result falls back
            // to the agent's first configured attack entry below.
            _performAction = (PerformAttackProp)agent.performAction;

            // 가이드가 없는 전투몹은 기본 11을 적용하도록 하였으나, 버그의 위험성이 있어 검사하는 코드 추가
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            BuildAttackMovePathList();
            // The path length doubles as the search budget. Zero means there is no path, so the
            // agent only turns to face the enemy.
            _escapeCounter = agent.attackMovePathList.Count;

            Transform target = agent.GetEnemyTransform();

            // With no enemy the task idles in eStop, though the search below can still switch the
            // state to eMoveTo.
            if (target == null)
            {
                _state = EState.eStop;
            }
            else
            {
                // 이동하지 않고 일단 적을 바라봐야 함

                if (_escapeCounter == 0)
                {
                    if (target != null)
                    {
                        agent.RotateTo(target.transform.position);
                    }
                    _state = EState.eStop;
                }
                else
                {
                    // A path exists, so eReached lets UpdateReached start the first hop after the
                    // transition delay.
                    _state = EState.eReached;
                }
            }

            // 적군한테 이동
            if (FindClosestPatrolPoint())
            {
                // A point was found right away. The state becomes eMoveTo without a MoveTo call
                // here, so UpdateMove polls IsReachedTargetPos for this hop.
                _state = EState.eMoveTo;

                Utility.DebugDrawPivot(_targetPos, 5, 5);
            }

            // 프리징 시간동안 선제공격 무시
            agent.canStartAction = false;
            // Prewarm bounds are milliseconds scaled by 0.001 to seconds; min 500 and max 1500
            // give a random wait of 0.5 to 1.5 s before OnUpdate fires. canStartAction is cleared
            // first so no other attack starts during that wait.
            if (_performAction.PrewarmTimeMin != 0f || _performAction.PrewarmTimeMax != 0f)
            {
                // 프리웜타임이 있으면 프리웜타임 기다린 뒤 StartFire를 호출한다
                float fPrewarmtime = UnityEngine.Random.Range(_performAction.PrewarmTimeMin * 0.001f, _performAction.PrewarmTimeMax * 0.001f);
                _prewarmTimer.Start(fPrewarmtime);
            }
            else
            {
                // No prewarm, so the attack is built from the PerformAttackProp fields and fires
                // immediately. OnUpdate repeats this same mapping after a prewarm.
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

            // Duration is also in milliseconds, so 3000 ends the task after 3 s. Zero leaves it
            // running until some other exit.
            if (_performAction.Duration != 0)
            {
                _duration.Start(_performAction.Duration * 0.001f);
            }
        }

        /// <summary>
        /// Runs whenever the task ends. It halts movement and fire, marks the action done and stops
        /// both timers so the next OnExecute starts fresh.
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

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Duration is checked first, so a timed-out task ends even while prewarm is still
            // pending.
            if (_duration.IsStarted() && _duration.IsTimedOut())
            {
                EndAction();
                return;
            }

            if (_prewarmTimer.IsStarted())
            {
                // Until prewarm ends nothing else runs, including the state machine, so the agent
                // neither moves nor checks reserveTerminate.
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
        /// Passed to agent.MoveTo from UpdateReached as the arrival callback. It matches
        /// UpdateMove's arrival branch: it ends the task if reserveTerminate is set, otherwise it
        /// faces the enemy and enters eReached.
        /// </summary>
        public void ArrivedCallback()
        {
			Transform target = agent.GetEnemyTransform();

			if (_performAction.reserveTerminate)
			{
				_state = EState.eStop;
				EndAction();
				return;
			}

            if (target != null)
			{
				agent.RotateTo( target.transform.position );
			}

			_state = EState.eReached;
        }

        private void UpdateStop()
        {
			// eStop only waits for reserveTerminate; otherwise the agent stays put until the
			// duration or the graph ends the task.
			if (_performAction.reserveTerminate)
			{
				EndAction();
				return;
			}
        }

        private void UpdateMove()
        {
            Transform target = agent.GetEnemyTransform();

			// Losing the enemy parks the hop loop in eStop.
			if (target == null)
			{
				_state = EState.eStop;
				return;
			}

            // Polling arrival here covers hops started without a callback, such as the one
            // selected in OnExecute.
            if (agent.IsReachedTargetPos())
			{
				if (_performAction.reserveTerminate)
				{
					_state = EState.eStop;
					EndAction();
					return;
				}

				if (target != null)
				{
					agent.RotateTo( target.transform.position );
				}

				_state = EState.eReached;
            }
        }

        private void UpdateReached()
        {
            // patrol path가 없다면(튜토리얼 곤돌라캡틴 돌격 병사)
			if (_escapeCounter <= 0)
			{
				// A counter of zero or less means there is no path or the search budget is spent,
				// so the agent parks in eStop.
				_escapeCounter = 0;
				_state = EState.eStop;
				return;
			}

			// The delay timer starts only once. TransitionDelayTime is passed to it as is, without
			// the 0.001 scaling used for the other timings.
			if( _timer.IsStarted() == false )
			{
				_timer.Start( _performAction.TransitionDelayTime );
			}

			// Zero delay skips the wait. If MoveTo fails, the state stays eReached and the search
			// repeats next frame.
			if( _performAction.TransitionDelayTime == 0 || ( _timer.IsStarted() && _timer.IsTimedOut() ) )
				if( FindClosestPatrolPoint() )
				{
					if( agent.MoveTo( _targetPos, ArrivedCallback, true ) )
					{
						_state = EState.eMoveTo;
                        // A successful hop restores the full search budget.
                        _escapeCounter = agent.attackMovePathList.Count;

                        Utility.DebugDrawPivot(_targetPos, 5, 5);
					}
				}
				else
				{
					// 근처에 patorl point가 없을 경우 아무것도 하지 않고 add된걸 까서 cpu 먹는걸 방지
					_escapeCounter--;
				}
        }

        /// <summary>
        /// Picks the path point nearest the enemy, and for non-nav agents skips points crowded by
        /// living allies. It works on a copy, so removals never change agent.attackMovePathList. It
        /// returns false and leaves _targetPos at the agent's position unless at least two
        /// candidates survive.
        /// </summary>
        private bool FindClosestPatrolPoint()
        {
            Transform target = agent.GetEnemyTransform();

            // 패트롤 포인트 중에서 가장 가까운 타겟을 찾는다.
            _targetPos = agent.transform.position;

            var list = agent.attackMovePathList.ToList(); // attackMovePathList를 copy

            // 자신의 점을 지운다
            for (int i = 0; i < list.Count; )
            {
                if (Equals(_targetPos, list[i]))
                {
                    list.RemoveAt(i);
                    continue;
                }

                // 거리가 한 덩어리에 있는 패트롤 포인트에 대해서 검사를 한번만 한다
                if (agent.IsNavAgent == false && CheckOverlap(list[i].vPos, agent.boundingRadius * 2) == true)
                {
                    // A non-nav agent drops a point when another living ally stands within twice
                    // its bounding radius of it; a radius of 0.5 excludes points with an ally
                    // closer than 1.0.
                    list.RemoveAt(i);
                    continue;
                }

                // i advances only when the item is kept, because RemoveAt shifts the next item
                // into slot i.
                i++;
            }

            if (list.Any() == false)
                return false;

            // Sorts by ascending distance to the enemy, so list[0] is the closest candidate.
            list.Sort(delegate (PatrolPointAttribute x, PatrolPointAttribute y)
            {
                return Vector3.Distance(target.position, x.vPos).CompareTo(
                    Vector3.Distance(target.position, y.vPos));
            });

            // A single remaining candidate is not used; two or more are required before list[0] is
            // taken.
            if (list != null && list.Count > 1)
            {
                _targetPos = list[0].vPos;
                return true;
            }

            return false;
        }

        private bool CheckOverlap(Vector3 center, float radius)
        {
            // Only the agent's own team is scanned, and the agent itself and dead units are
            // ignored.
            var allyList = Singleton<UnitManager>.instance.GetAllyList(agent.Owner.teamEnum);

            for (int i = 0; i < allyList.Count; i++)
            {
                if (allyList[i] != agent.Owner && allyList[i].death == false &&
                    Vector3.Distance(center, allyList[i].transform.position) < radius)
                {
                    return true;
                }
            }

            return false;
        }

        private void BuildAttackMovePathList()
        {
            // Fills agent.attackMovePathList from this attack's MovePath and MoveType, always in
            // forward order.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType,
                agent.attackMovePathList, false);
        }
    }
}
