/*
 * Moves an aircraft agent along its patrol path, checking for arrival on each update instead of
 * using a callback. OnExecute builds the path once with the repeat type and heads for the point at
 * agent.CurrentPatrolIndex; each arrival advances that index. Past the last point, a once-only
 * patrol sets isCompletePatrol and ends, while other types wrap to index 0 without rebuilding.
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
	public class MovePatrolPointTypeAirCraft : ActionTask<AIAgent>
	{
		private Vector3							_targetPos = Vector3.zero;


		//=====================================================
		//	생성자.
		//=====================================================
		public MovePatrolPointTypeAirCraft()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			// The list is always built as eRepeat here; the configured PatrolType only decides, in
			// FindNextMovePoint, whether reaching the end stops the patrol.
			PatrolPointerBuilder.Build(agent, agent.PerformPatrolProperties.PatrolPath, EAIMoveType.eRepeat, agent.patrolPathList, false);

			if (agent.patrolPathList.Any() == false)
			{
				agent.PerformPatrolProperties.PatrolType = EAIMoveType.eNone;
				EndAction();
				return;
			}
			FindNextMovePoint();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			UpdateMove();
		}

		protected override void OnStop()
		{
			if (agent != null)
			{
				agent.StopMovement();
			}
			base.OnStop();
		}

		private void UpdateMove()
		{
			if (agent.IsReachedTargetPos())
			{
				agent.CurrentPatrolIndex++;
				FindNextMovePoint();
			}
		}

		private void FindNextMovePoint()
		{	
			bool moveRetry	= false;
			do
			{
				// The index is not reset in OnExecute, so any value at or past the end, including
				// one left from an earlier action, triggers this end-of-path check.
				if (agent.CurrentPatrolIndex >= agent.patrolPathList.Count)
				{
					if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
					{
						agent.isCompletePatrol = true;    // 선만그었다 해서 무한 루프 돌게 해버리는 패턴에서 추가.
						EndAction();
						break;
					}
					else
					{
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
				if (agent.MoveTo(_targetPos, null, true))
				{
					moveRetry = false;					
					Utility.DebugDrawPivot(_targetPos, 5f, 5f);
				}
			}
			while (moveRetry);
		}
	}
}
