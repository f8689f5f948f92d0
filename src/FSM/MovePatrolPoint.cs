/*
 * Walks the agent along its patrol path. OnExecute builds agent.patrolPathList and starts in
 * eReached. UpdateReached optionally waits TransitionDelayTime, then moves to the point at
 * agent.CurrentPatrolIndex with that point's speed, and ArrivedCallback advances the index on
 * arrival. Past the last point, a once-only patrol marks isCompletePatrol and ends, while other
 * types rebuild the list with the inverse flag flipped and restart at index 0. An empty list ends
 * the action and sets the patrol type to eNone.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;
using System.Linq;
using System;

namespace TELRATO.FSM
{
	//==================================================================================================
	/// <summary>
	/// PatrolPath를 따라 지정된 경로로 이동합니다.
	/// </summary>
	//==================================================================================================
	public class MovePatrolPoint : ActionTask<AIAgent>
	{
		private enum EState
		{
			eStop,
			eMoveTo,
			eReached,
		}

		private EState							_state;          
		private Vector3							_targetPos = Vector3.zero;
		private StopWatchTimer					_idleTimer = new StopWatchTimer();
		/// <summary>
		/// Reset to false in OnExecute and flipped after every build, so the first build is not
		/// inverted, the next one is, and so on.
		/// </summary>
		private bool _moveInverse = false;
		//=====================================================
		//	생성자.
		//=====================================================
		public MovePatrolPoint()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();
			_moveInverse = false;
			BuildMovingPoints();

			if (agent.patrolPathList.Any() == false)
			{
				agent.PerformPatrolProperties.PatrolType = EAIMoveType.eNone;
				EndAction();
				return;
			}

			_idleTimer.Stop();
			_state					= EState.eReached;
		}
		

		protected override void OnUpdate()
		{
			base.OnUpdate();
			switch (_state)
			{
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
			}
			base.OnStop();
		}

		/// <summary>
		/// Passed to MoveTo; this is the only place the patrol index advances.
		/// </summary>
		public void ArrivedCallback()
		{
			agent.CurrentPatrolIndex++;
			_state = EState.eReached;
		}

		private void UpdateMove()
		{
			// Arrival seen here only returns the state to eReached; advancing the index is left to
			// ArrivedCallback.
			if (agent.IsReachedTargetPos())
			{
				_state = EState.eReached;
				return;
			}
		}

		private void UpdateReached()
		{
			// A zero delay moves on at once; otherwise each point, the first included, waits for
			// the idle timer.
			if (agent.PerformPatrolProperties.TransitionDelayTime != 0f && !_idleTimer.IsStarted())
			{
				_idleTimer.Start(agent.PerformPatrolProperties.TransitionDelayTime);
			}

			if (agent.PerformPatrolProperties.TransitionDelayTime == 0f || (_idleTimer.IsStarted() && _idleTimer.IsTimedOut()))
			{
                _idleTimer.Stop();

				bool moveRetry = false;
				// moveRetry starts false and is never set true, so the body runs once; if MoveTo
				// fails, the state stays eReached and a later update tries again.
				do
				{
					if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
					{
						if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
						{
							_state = EState.eStop;
							agent.isCompletePatrol = true;    // 선만그었다 해서 무한 루프 돌게 해버리는 패턴에서 추가.
							EndAction();
							break;
						}
						else
						{
							BuildMovingPoints();

							if (agent.patrolPathList.Any() == false)
							{
								EndAction();
								break;
							}
							agent.CurrentPatrolIndex = 0;
						}
					}

					PatrolPointAttribute currentPatrolPoint = agent.patrolPathList[agent.CurrentPatrolIndex];

					_targetPos = currentPatrolPoint.vPos;

					agent.SetVelocityControl(currentPatrolPoint.fVelocity);
					if (agent.MoveTo(_targetPos, ArrivedCallback, true))
					{
						moveRetry = false;
						_state = EState.eMoveTo;
						Utility.DebugDrawPivot(_targetPos, 5f, 5f);
					}
				}
				while (moveRetry);
			}
		}

		
		//============================================================================
		//	BuildPoints
		//============================================================================
		private void BuildMovingPoints()
		{
			PatrolPointerBuilder.Build(agent, agent.PerformPatrolProperties.PatrolPath, agent.PerformPatrolProperties.PatrolType, agent.patrolPathList, _moveInverse);
			_moveInverse = !_moveInverse;
		}
	}
}
