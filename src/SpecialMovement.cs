/*
 * Adds a scripted death sequence to Movement. Turning movementEncoding on looks up the
 * death-effect rows for the Unit's index, starts a camera effect and records the start position.
 * After that, each FixedUpdate runs normal movement and then advances the sequence. The sequence
 * spins the object by yaw, pitch and roll curves and moves it around a base point that drifts
 * along the camera's forward direction and downward. It calls DeathAction with eExit once the time
 * limit passes or a ray toward the next position hits Terrain or Water. MoveDirection comes from
 * SpecialStageMoveManager rather than from the local velocity.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace TELRATO
{
	//======================================================================================
	public class SpecialMovement : Movement
	{
		/// <summary>
		/// The point the object circles around; it drifts each step.
		/// </summary>
		private Vector3			vBasePostion = Vector3.one;
		/// <summary>
		/// Accumulated circling angle around the Y axis; the setter resets it to identity.
		/// </summary>
		private Quaternion		qBaseRotate	= new Quaternion();
		public Action< Int32, EAnimEventType > DeathAction { get; set; }

		private float _fElapsedTime;
		private AirCraftDeathEffectElem _DeathEffectElem;
		private AirCraft_MoveEffectElem _ForwardMoveEffectElem;		// z move
		private AirCraft_MoveEffectElem _UpMoveEffectElem;			// y move
		private AirCraft_MoveEffectElem _YawMoveEffectElem;			// y rotating
		private AirCraft_MoveEffectElem _PitchMoveEffectElem;		// x rotating
		private AirCraft_MoveEffectElem _RollMoveEffectElem;		// z rotating
		private AirCraft_MoveEffectElem _RevolutionElem;			// y revolution

		SpecialStageMoveManager _specialStageMoveManager;
		
		//!@ Specical Encoding
		public override bool movementEncoding
		{
			get
			{
				return _movementEncoding;
			}
			set
			{
				// The setup runs only on a change from false to true, so setting true again does
				// not restart the sequence.
				if( _movementEncoding != value && true == value )
				{
					List<Transform> resultList = new List<Transform>();
					Utility.SearchAllForTransform( resultList, this.transform , "dum_Body" );

					Unit unit	= gameObject.GetComponent<Unit>();
					if( null != unit )
					{
						_DeathEffectElem					= Singleton<TableManager>.instance.airCraftDeathEffectTable.Find( unit.UnitIndex );
					}

					if( null != _DeathEffectElem )
					{
						_ForwardMoveEffectElem			= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.ZMoveId );
						_UpMoveEffectElem				= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.YMoveId );
						_YawMoveEffectElem				= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.YRotatingId );
						_PitchMoveEffectElem			= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.XRotatingId );
						_RollMoveEffectElem				= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.ZRotatingId );
						_RevolutionElem					= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex( _DeathEffectElem.RevolutionId );

						CameraManager._Instance.CurrentCamera.PlayEffect( _DeathEffectElem.CameraEffectId );
					}

					// Restarts the clock and takes the current position as the first base point.
					_fElapsedTime	= 0;
					vBasePostion	= transform.position;
					qBaseRotate		= Quaternion.identity;

				}

				_movementEncoding = value;
			}
		}


		//!@ 실제 적으로 Move 연산을 수행한다.
		public override void FixedUpdate()
		{
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
				return;
			
			base.FixedUpdate ();
			
			if( movementEncoding )
			{
				MovementEncoding();
			}
			
		}

		private void MovementEncoding()
		{
			// Ends when there is no effect data or the time limit has passed. While
			// movementEncoding stays true, DeathAction is invoked again on every later step.
			if( null == _DeathEffectElem || _fElapsedTime > _DeathEffectElem.LimitTime )
			{
				if( null != DeathAction )
					DeathAction( 0, EAnimEventType.eExit );

				return;
			}

			_fElapsedTime += Time.deltaTime;

			UpdateDeathRotate();

			// move point
			Vector3 curPos;
			UpdateDeathPosition( out curPos );

			// Casts from the current position to the next one. On a Terrain or Water hit, the
			// clock jumps to the limit and the object is not moved to the new point.
			if( CheckGround( transform.position , curPos ) )
			{
				_fElapsedTime   = _DeathEffectElem.LimitTime;
			
				if( null != DeathAction )
					DeathAction( 0, EAnimEventType.eExit );
			}
			else
			{

				transform.position = curPos;
			}
		}


		// update rotate
		private void UpdateDeathRotate()
		{
			//CurYaw
			if( _YawMoveEffectElem != null )
			{
				// Each curve gives an absolute value, but the rotation is multiplied onto the
				// current one, so a yaw of 5 turns the object another 5 degrees on every fixed
				// step.
				_fCurYaw	= Utility.TimePerValue( _fElapsedTime, _YawMoveEffectElem.MaxTime, _YawMoveEffectElem.BaseRot );
			}

			//CurPitch
			if( _PitchMoveEffectElem != null )
			{
				_fCurPitch	= Utility.TimePerValue( _fElapsedTime, _PitchMoveEffectElem.MaxTime, _PitchMoveEffectElem.BaseRot );
			}

			//CurRoll
			if( _RollMoveEffectElem != null )
			{
				_fCurRoll	= Utility.TimePerValue( _fElapsedTime, _RollMoveEffectElem.MaxTime, _RollMoveEffectElem.BaseRot );
			}

			transform.rotation *= Quaternion.Euler( _fCurPitch, _fCurYaw, _fCurRoll );
		}

		// update position(move)
		void UpdateDeathPosition( out Vector3 CurPos )
		{
			// Turns at BaseRot degrees per second. The position is the base point plus the rotated
			// right axis times BaseRadius.
			qBaseRotate *= Quaternion.Euler( 0, _RevolutionElem.BaseRot * Time.deltaTime, 0 );

			Vector3 curRevolution = vBasePostion;
			curRevolution	+=	qBaseRotate * Vector3.right * _RevolutionElem.BaseRadius;

			// The drift speeds are added to the base point each step without a deltaTime factor.
			float fCurSpeedZ = Utility.TimePerValue( _fElapsedTime, _ForwardMoveEffectElem.MaxTime, _ForwardMoveEffectElem.MaxSpeed );
			float fCurSpeedY = Utility.TimePerValue( _fElapsedTime, _UpMoveEffectElem.MaxTime, _UpMoveEffectElem.MaxSpeed );

			Vector3 speedZ = CameraManager._Instance.CurrentCamera.transform.forward * fCurSpeedZ;
			Vector3 speedY = -Vector3.up * fCurSpeedY;
			vBasePostion += speedZ + speedY;

			// The returned point uses the base point from before this step's drift, so the drift
			// shows up on the next step.
			CurPos = curRevolution;
		}

		public override Vector3 MoveDirection
		{
			get
			{
				// Looks up the manager singleton the first time it is needed and returns zero
				// while none exists.
				if( null == _specialStageMoveManager )
				{
					_specialStageMoveManager = SpecialStageMoveManager._instance;
				}
				if( null != _specialStageMoveManager )
				{
					return _specialStageMoveManager.MoveDirection;
				}
				return Vector3.zero;
			}
		}

		bool CheckGround( Vector3 start, Vector3 end )
		{
			Vector3 dir			= end - start;
			// Returns false for a zero-length step, since a ray needs a direction.
			if( dir.sqrMagnitude == 0 )
				return false;
			Ray rayToGround		= new Ray(start, dir.normalized);
			RaycastHit[] allHits	= Physics.RaycastAll(rayToGround, dir.magnitude);
			
			if( allHits.Length > 0 )
			{
				for( int loop = 0, count = allHits.Length; loop < count; ++loop )
				{
					RaycastHit hit = allHits[loop];
					// Only hits on the Terrain or Water layers count as ground; the first such hit
					// returns true.
					if( LayerMask.NameToLayer("Terrain") == hit.collider.gameObject.layer || LayerMask.NameToLayer("Water") == hit.collider.gameObject.layer )
					{
						end = hit.point;
						return true;
					}
				}
			}
			
			return false;
		}
	}
}
