/*
 * Runs a timed attack run against the agent's enemy as a three-state loop: close on the enemy,
 * break away toward a far attack-path point, or fly straight ahead to open distance, with firing
 * started on entry and stopped in OnStop. OnExecute picks the first state from the current range
 * and fills agent.attackMovePathList, which FindToPatrolPoint and UpdateMoveToTarget later read.
 * Each OnUpdate advances the state whose target was reached and issues the next MoveTo through
 * MoveToPostion, which lifts every target to the enemy low-height boundary. The action ends when
 * Duration elapses or the enemy transform is lost.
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
	/// 가상적으로 정해진 경로를 따라 이동 하다가 뒤로 돌아서 공격을 합니다. Wing Men 의 8자타법의 응용입니다.	
	///</summary>
	//==================================================================================================
	public class CubanEightAttackAction : ActionTask<AIAgent>
	{
		/// <summary>
		/// Seconds since OnExecute; compared against _performAttack.Duration in OnUpdate and turned
		/// into a 0 to 1 weight for the debug log.
		/// </summary>
		private float						_elapsedTime;
		/// <summary>
		/// Attack settings whose MovePath and MoveType build the attack path list.
		/// </summary>
		private PerformAttackProp			_performAction;

		private EState						_state;
		/// <summary>
		/// Cuban-eight settings: retreat distance, search cone angle and total Duration.
		/// </summary>
		protected PerformCubanEightManeuverProp		_performAttack ;

		/// <summary>
		/// Current move goal; it is always passed by ref through MoveToPostion, so it holds the
		/// height-clamped value that later distance checks use.
		/// </summary>
		protected Vector3					_targetPos = Vector3.zero;

		/// <summary>
		/// Result of the last CheckPath raycast; only read to pick a debug colour.
		/// </summary>
		private bool						_collision;
		private float						_heightBoundaryLowEnemy;
		private enum EState
		{
			None,
			eMoveToTarget,
			eMovePatrol,
			eMoveSpreadDistance
		}

		public CubanEightAttackAction()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			//갖고 있는 Action 중 기본이 되는 Action Performer 를 알아온다.
			_performAction	= (PerformAttackProp)agent.performAction;

			if (_performAction == null)
			{
				_performAction = agent.PerformAttackProperties[0];
			}

			agent.ResetTarget();

			Transform enemyTrans = agent.GetEnemyTransform();
			if (enemyTrans == null)
			{
				EndAction();
				return;
			}

			// Blocks new actions while this one runs and keeps aggro on the current enemy; OnStop
			// releases the aggro hold.
			agent.canStartAction = false;
			agent.holdAggro = true;

			if(agent.Owner.UnitType == EUnitType.Airplane)
			{
				int nWeaponIndex = agent.SelectWeapon();
				agent.SetAttackProperty(nWeaponIndex,true);
			}

			_performAttack = agent.PerformCubanEightProperties;		
			if (_performAttack == null)
			{
				EndAction();
				return;
			}

			agent.StartFire();

			float distanceToEnemy	= Vector3.Distance(agent.transform.position, agent.GetEnemyTransform().position);
			// Example: with MinDistanceToRetreat 50, an enemy 40 away starts in
			// eMoveSpreadDistance and one 60 away starts in eMoveToTarget.
			_state					= (distanceToEnemy <= _performAttack.MinDistanceToRetreat) ? EState.eMoveSpreadDistance : EState.eMoveToTarget;
			BuildAttackMovePathList();

			switch (_state)
			{
				case EState.eMoveToTarget:
					_targetPos = enemyTrans.position;
					break;
				case EState.eMoveSpreadDistance:
					// An obstacle within retreat distance ahead sends the agent to the farthest
					// attack-path point in the search cone; a clear path sends it straight forward
					// by MinDistanceToRetreat at its current height.
					if (CheckPath())
					{
						FindToPatrolPoint( ref _targetPos);
						_state		= EState.eMovePatrol;
					}
					else
					{
						_targetPos	= agent.transform.position + agent.transform.forward * _performAttack.MinDistanceToRetreat;
						_targetPos.y= agent.transform.position.y;
					}
					break;
			}

			// Must be read before the first MoveToPostion call, which clamps against it.
			_heightBoundaryLowEnemy = GameManager.instance._heightBoundaryLowEnemy;
			MoveToPostion(ref _targetPos, false);
			_elapsedTime				= 0f;
		}

		private void MoveToPostion(ref Vector3 targetPos, bool patrol = true)
		{
			
			// Targets below the boundary are raised to it, e.g. boundary 30 and target y 12 give y
			// 30; higher targets are left as they are.
			if (targetPos.y < _heightBoundaryLowEnemy)
			{
				targetPos.y = _heightBoundaryLowEnemy;
			}

			agent.MoveTo(targetPos, null, patrol);
		}

		private bool CheckPath()
		{
			// True when any collider lies along the agent's forward axis within
			// MinDistanceToRetreat.
			_collision = Physics.Raycast(agent.transform.position, agent.transform.forward, _performAttack.MinDistanceToRetreat);
			return _collision;
		}

		//=====================================================
		//	eMoveToTarget 일때 상태 업데이트.
		//=====================================================
		private void UpdateMoveToTarget()
		{
			// Measures to the enemy position captured when this state began, not to the enemy's
			// live position.
			float distanceToEnemy = Vector3.Distance(agent.transform.position, _targetPos);
			if (distanceToEnemy <= _performAttack.MinDistanceToRetreat || agent.IsReachedTargetPos())
			{
				_state				= EState.eMovePatrol;

				// With no path point inside the search cone, a random path point is used instead;
				// with an empty path list _targetPos keeps the enemy position.
				if (FindToPatrolPoint(ref _targetPos) == false)
				{
					if(0 < agent.attackMovePathList.Count)
					{
						int nRandomIndex = UnityEngine.Random.Range( 0, agent.attackMovePathList.Count);
						_targetPos = agent.attackMovePathList[nRandomIndex].vPos;        
					}
				}
 
				MoveToPostion(ref _targetPos, true);
			}
		}

		private void UpdateSpreadDistance()
		{
			// Once the straight-ahead leg ends, the agent turns back toward the enemy's current
			// position.
			if (agent.IsReachedTargetPos() )
			{
				_state = EState.eMoveToTarget;
				Transform enemyTrans = agent.GetEnemyTransform();
				if (enemyTrans != null)
				{
					_targetPos = enemyTrans.position;
					MoveToPostion(ref _targetPos, false);
				}				
			}
		}

		/// <summary>
		/// Returns true and writes vPos only if some attack-path point passes the cone test; among
		/// those it keeps the farthest, with later points winning ties because of the &gt;=
		/// comparison.
		/// </summary>
		protected bool FindToPatrolPoint(ref Vector3 vPos)
		{
			bool ret = false;
			//======================================================
			// Nodes를 체크하며 제일 멀리 있는 Nodes를 찾는다.
			//======================================================
			List<PatrolPointAttribute> patrolPathList = agent.attackMovePathList;

			int nSize = patrolPathList.Count;
			if (nSize < 1)
			{
				return ret;
			}

			Vector3 myPosition = agent.transform.position;
			Vector3 myVec = agent.transform.forward;
			float	maximumLength = 0.0f;
			for (int i = 0; i < nSize; ++i)
			{
				float distance = Vector3.Distance(myPosition, patrolPathList[i].vPos);
				// The direction runs from the candidate point toward the agent, and its angle
				// against the agent's forward axis is compared with RetreatSearchConeAngle.
				Vector3 myToDirectionVec = (myPosition - patrolPathList[i].vPos).normalized;
				
				float decideToHit = Utility.SignedAngle(myVec, myToDirectionVec);

				//======================================================
				// 검색 각도 내에 없는 것은 제외.
				//======================================================
				if (decideToHit > _performAttack.RetreatSearchConeAngle)
				{
					continue;
				}

				if (distance >= maximumLength)
				{					
					maximumLength	= distance;
					vPos			= patrolPathList[i].vPos;
					ret				= true;
				}
			}

			return ret;
		}

		//=====================================================
		//	eMovePatrol 일때 상태 업데이트.
		//=====================================================
		protected virtual void UpdateMoveToPatrol()
		{
			if (agent.IsReachedTargetPos())
			{
				// On arrival at a retreat point, an obstacle ahead sends the agent back at the
				// enemy; otherwise it first opens distance straight ahead.
				if(CheckPath())
				{
					_state				= EState.eMoveToTarget;
					_targetPos			= agent.GetEnemyTransform().position;
				}
				else
				{
					_state				= EState.eMoveSpreadDistance;
					_targetPos			= agent.transform.position + agent.transform.forward * _performAttack.MinDistanceToRetreat;
					_targetPos.y		= agent.transform.position.y;
				}

				MoveToPostion(ref _targetPos, false);
			}
		}

		//=====================================================
		//	Update가 실행 될 때
		//=====================================================
		protected override void OnUpdate()
		{
			base.OnUpdate();
			_elapsedTime += Time.deltaTime;
			// Both exits call EndAction, after which OnStop stops firing.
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
				case EState.eMoveToTarget:
					UpdateMoveToTarget();
					break;
				case EState.eMovePatrol:
					UpdateMoveToPatrol();
					break;
				case EState.eMoveSpreadDistance:
					UpdateSpreadDistance();
					break;
			}
		}

		protected override void OnStop()
		{
			base.OnStop();
			// Undoes OnExecute: stops firing, tells the agent the action is done, releases the
			// aggro hold and clears canStartAttack.
			agent.StopFire();
			agent.DoneAction();
			agent.holdAggro			 = false;
			agent.canStartAttack	 = false;
		}

		//=====================================================
		//	AttackMovePathList를 만든다.
		//=====================================================
		private void BuildAttackMovePathList()
		{
			// Rebuilds agent.attackMovePathList from the attack settings without inversion;
			// FindToPatrolPoint and UpdateMoveToTarget both read that list.
			PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, false);
		}

		//=====================================================
		//	디버깅 정보를 OnScreenLog에 기록합니다.
		//=====================================================
		protected override void OnDebugUpdate()
		{
			// Example: 3 s into a 6 s run gives weight 0.5.
			float weight = _elapsedTime / _performAttack.Duration;
			weight = Mathf.Clamp(weight, 0f, 1f);
			OnScreenLog.Add(10, "weight : {0}", weight);

			OnScreenLog.Add(100, "State : {0}", _state);

			Color color = (_collision) ? Color.red : Color.yellow;
			Utility.DebugDrawPivot(_targetPos, 20f, 1f);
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
			Color _color = Color.green;
			switch (_state)
			{
				case EState.eMovePatrol:
					_color = Color.green;
					break;
				case EState.eMoveToTarget:
					_color = Color.red;
					break;
				case EState.eMoveSpreadDistance:
					_color = Color.blue;
					break;
			}
			for (int i = 1; i < pointList.Count; ++i)
			{
				_prev = pointList[i];
			}
		}
	}
}
