/*
 * Flies the agent through the nodes of _performAttack.MovePath in order while firing, looping over
 * the path targetCount times. OnExecute starts fire and sets the state to eReached, so the first
 * OnUpdate issues the first MoveTo. Each arrival advances agent.CurrentPatrolIndex, which belongs
 * to the agent and is not reset here, so a run resumes from wherever that index stands. The action
 * ends when Duration elapses, the enemy is lost, or the lap count is met; OnStop then stops fire.
 */
using System;
using NodeCanvas.Framework;
using System.Collections.Generic;
using UnityEngine;
using TELRATO.AI;

namespace TELRATO.FSM
{
	
	//==================================================================================================
	///<summary>
	/// 고정된 경로를 따라 이동 하며 공격을 합니다. WingMan 의 8자타법과 같은 구조입니다.
	///</summary> 
	//==================================================================================================
	public class FixedCubanEightAttackAction : ActionTask<AIAgent>
	{
		private float						_elapsedTime;
		protected PerformCubanEightManeuverProp		_performAttack ;
		/// <summary>
		/// Laps of the move path to finish before ending; a value of 1 or less ends the action at
		/// the first wrap.
		/// </summary>
		public int							targetCount = 1;
		/// <summary>
		/// Completed laps in this run, reset to 0 in OnExecute.
		/// </summary>
		protected int						currCount;		

		private EState						_state;
		protected Vector3					_targetPos = Vector3.zero;
		private enum EState
		{
			None,
			eMoveTo,
			eReached,
		}

		//=====================================================
		//	생성자.
		//=====================================================
		public FixedCubanEightAttackAction()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			currCount			= 0;
			agent.canStartAction = false;
			agent.holdAggro = true;

			int nWeaponIndex = agent.SelectWeapon();
			agent.SetAttackProperty(nWeaponIndex, true);
			agent.StartFire();

			_performAttack		= agent.PerformCubanEightProperties;
			_elapsedTime		= 0f;
			agent.ResetTarget();

			BuildAttackMovePathList();

			// Starting in eReached makes the first OnUpdate head for the node at the agent's
			// current patrol index.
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
				agent.MoveTo(_targetPos, null, true);
			}
		}

		//=====================================================
		//	Update가 실행 될 때
		//=====================================================
		protected override void OnUpdate()
		{
			base.OnUpdate();
			_elapsedTime += Time.deltaTime;
			if (_elapsedTime >= _performAttack.Duration)
			{
				EndAction();
				return;
			}
			if (agent.GetEnemyTransform() == null)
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
			}
		}

		protected void UpdateMove()
		{
			if (agent.IsReachedTargetPos())
			{
				// Advancing the index here lets UpdateReached detect the end of a lap on the next
				// update.
				agent.CurrentPatrolIndex++;
				_state = EState.eReached;
			}
		}

		//=====================================================
		//	eReached 일때 상태 업데이트.
		//=====================================================
		private void UpdateReached()
		{
			// Example with 3 nodes and targetCount 2: arrivals at nodes 0, 1 and 2 push the index
			// to 3, which wraps it and counts lap 1; the next three arrivals count lap 2 and end
			// the action, six arrivals in all.
			if (agent.CurrentPatrolIndex >= _performAttack.MovePath.Nodes.Count)
			{
				agent.CurrentPatrolIndex = 0;
				currCount++;
				if (currCount >= this.targetCount)
				{
					EndAction();
					return;
				}
			}

			_targetPos = _performAttack.MovePath.Nodes[agent.CurrentPatrolIndex].transform.position;
			agent.MoveTo(_targetPos, null, true);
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

		//=====================================================
		//	AttackMovePathList를 만든다.
		//=====================================================
		private void BuildAttackMovePathList()
		{
			// Fills agent.attackMovePathList from the same MovePath; the movement in this class
			// reads MovePath.Nodes directly.
			PatrolPointerBuilder.Build(agent, _performAttack.MovePath, _performAttack.MoveType, agent.attackMovePathList, false);
		}

		//=====================================================
		//	디버깅 정보를 OnScreenLog에 기록합니다.
		//=====================================================
		protected override void OnDebugUpdate()
		{
			OnScreenLog.Add(100, "State : {0}", _state);
			Utility.DebugDrawPivot(_targetPos, 20f, 5f);
		}

		//=====================================================
		//	Debug code를 그립니다.
		//=====================================================
		protected void createPath(List<Vector3> pointList)
		{
			if (pointList.Count == 0)
			{
				return;
			}

			Vector3 _prev = pointList[0];
			for (int i = 1; i < pointList.Count; ++i)
			{
				_prev = pointList[i];
			}
		}
	}
}
