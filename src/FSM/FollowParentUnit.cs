/*
 * Keeps the agent near its parent unit by remembering, at start, the world-space offset from the
 * parent and that offset's length. While idle, it checks the distance to the parent on each
 * update; once that distance exceeds the starting length, it moves to the parent's position plus
 * the stored offset and waits until it arrives. The action runs until the parent unit is null.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
	//==================================================================================================
	/// <summary>
	/// 부모 유닛과의 상대 위치를 유지하며 따라 이동한다.
	/// </summary>
	//==================================================================================================
	public class FollowParentUnit : ActionTask<AIAgent>
	{
		private enum EState
		{
			eMoveTo,
			eReached,
		}

		private Unit							_parentUnit;
		private Transform						_trParentUnit;
		private float							_length;
		private Vector3							_relativePosition = Vector3.zero;
		private EState							_state = EState.eReached;

		private Vector3							_vTargetPos = Vector3.zero;

		//=====================================================
		//	생성자.
		//=====================================================
		public FollowParentUnit()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			_parentUnit				= agent.Owner.ParentUnit;
			_trParentUnit			= _parentUnit.transform;
			// The offset is kept in world space, so it does not turn with the parent.
			_relativePosition		= agent.transform.position - _trParentUnit.position;
			_state					= EState.eReached;
			_length					= _relativePosition.magnitude;
			agent.MoveDirection = EMoveDirection.eDirection;
		}


		private void UpdateMove()
		{
			if(agent.IsReachedTargetPos())
			{
				_state = EState.eReached;
			}
		}

		private void UpdateReached()
		{ 
			//목표지점(탱크)와 현재 유닛 사이의 거리가 거리 안으로 들어왓을 때.
			//이동을 할 필요성이 없으므로 예외처리
			if(_length < Vector3.Distance(_trParentUnit.position, agent.transform.position))
			{
				// Example: start offset (10, 0, 0) with length 10; when the parent moves so the
				// agent is 14 away, the target becomes the parent position plus (10, 0, 0).
				_vTargetPos = _trParentUnit.position + _relativePosition;
				agent.MoveTo(_vTargetPos, null, false);	
				_state = EState.eMoveTo; 		
			}
		}

		//=====================================================
		//	Update가 실행 될 때
		//=====================================================
		protected override void OnUpdate()
		{
			base.OnUpdate();
			
			if(_parentUnit == null)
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
			Utility.DebugDrawPivot(_vTargetPos, 5f, 5f);
		}
	}
}
