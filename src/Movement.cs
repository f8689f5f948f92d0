/*
 * Moves a vehicle with a CharacterController. Input code calls the Move and Turn methods, which
 * change forward, side and vertical speeds and set a state for each axis. Each FixedUpdate slows
 * any axis whose state is None, builds a world-space velocity from the transform's forward, right
 * and up axes, caps its length and hands it to the controller. Speed limits and rates come from
 * the shared MovementProperty, which SetVehicleMoveData and SetBoostData fill. A separate dodge
 * state, started by SetVericalSpeed or SetHorizontalSpeed and advanced by the UpdateTarget
 * methods, ramps a speed toward a target and then back to zero. Yaw, pitch and roll are only
 * accumulated here; SpecialMovement turns them into rotation.
 */
using UnityEngine;
using System;

namespace TELRATO
{
	//-----------------------------------------------------------------
	/// <summary>
	/// Movement class.
	/// </summary>
	//-----------------------------------------------------------------
	public class Movement : MonoBehaviour 
	{
		//!@ Move Status	
		[ShowOnlyAttribute] public Int32	 	_iVehicleMoveIndex = -1;	// 유닛(Vehicle) 의 무브 인덱스
		/// <summary>
		/// MoveForward and MoveBackward set this state and MoveNoneFB clears it. While it is None,
		/// Decelerate slows forward speed on every fixed step.
		/// </summary>
		public EMoveStateFB		_eMoveStateFB	= EMoveStateFB.None;		// 전후 이동 상태
		protected EMoveStateLR	_eMoveStateLR	= EMoveStateLR.None;		// 좌우 이동 상태
		protected eMoveStateUD	_eMoveStateUD	= eMoveStateUD.None;		// 상하 이동 상태
		/// <summary>
		/// The dodge state goes from Acceleration to DeAcceleration to None. SetVericalSpeed and
		/// SetHorizontalSpeed enter it, and the UpdateTarget methods step it forward.
		/// </summary>
		protected eMoveDodge    _MoveDodge = eMoveDodge.None;//an Dodge Status

		/// <summary>
		/// Dodge target for vertical speed. The MoveDodge setter and the default dodge case reset
		/// it to zero.
		/// </summary>
		[HideInInspector] public float	_fTargetVerticalSpeed = 0.0f;
		[HideInInspector] private float	_fTargetHorizontalSpeed = 0.0f;
		protected float		_fCurYaw            = 0.0f;//an Analogue Current RotationY
		/// <summary>
		/// Signed yaw rate. TurnLeft keeps it in [-max, 0] and TurnRight in [0, max], so a change
		/// of turn direction starts again from zero.
		/// </summary>
		protected float		_fYawAngularSpeed   = 0.0f;
		protected float		_fCurRoll           = 0.0f;
		protected float		_fCurPitch          = 0.0f;
		[HideInInspector] public float		_fCurYawTurnSpeed   = 0.0f;
		//!@ Controller
		protected CharacterController	pController			= null;			// CharacterController 인스턴스
		/// <summary>
		/// Applied only when Initialze has to add a new controller; an existing controller keeps
		/// its own center.
		/// </summary>
		[HideInInspector] public Vector3		_vController_Center	= Vector3.zero;	// 충돌체의 중심	

		/// <summary>
		/// OnBoost sets this. While it is true, FixedUpdate caps speed at the boost maximum instead
		/// of the forward maximum.
		/// </summary>
		[HideInInspector] public bool _bUsingBoost=false;//an Key Input Boost
		[HideInInspector] public EMovementType MovementType = EMovementType.None;//an Movemnet Type
		[HideInInspector] public float _upAnalogue = 0.0f;//an Up Analogue
		[HideInInspector] public float _rightIntensity = 0.0f;//an Right Analogue
		/// <summary>
		/// Magnitude of the last dodge ratio. The dodge updaters multiply their ramp rates by it.
		/// </summary>
		private float SwipeRatio = 0.0f;


		//!@ Movement Property
		public bool	_movementEncoding	= false;

		public MovementProperty _Property = new MovementProperty();//an Movement Properties

		/// <summary>
		/// The speed properties below read and write these through SetValue and GetValue. The
		/// max-velocity value is the cap that MoveForward and MoveBackward clamp against.
		/// </summary>
		protected AttributeData	_curMaxVelocityData	= new AttributeData( 0.0f );	// 최고 속도
		protected AttributeData	_curSpeedData		= new AttributeData( 0.0f );	// 전후 이동 최고 속도
		protected AttributeData	_curSideSpeedData	= new AttributeData( 0.0f );	// 좌우 이동 최고 속도
		protected AttributeData	_curVerticalSpeedData = new AttributeData( 0.0f );	// 아래위 이동 최고 속도

		//!@ Parameter
		[HideInInspector] public float	_fVerticalMoveDeAccelerationRatio	= 1.0f;	// 수직 이동 감속
		[HideInInspector] public float 	_fCurvature		= 2.0f;
		
		[HideInInspector] public float	_fPitch_Angular_Velocity			= 45;		// Pitch(좌우) 이동 시 기울기	
		[HideInInspector] public float	_fRoll_MaxAngle						= 30;	// Roll(앞뒤) 이동 시 기울기
		
		/// <summary>
		/// Like the center, height and radius are used only when Initialze creates the controller.
		/// </summary>
		[HideInInspector] public float 	_fController_Height					= 25f;	// 충돌체의 수직 길이
		[HideInInspector] public float 	_fController_Radius					= 25f;	// 충돌체의 반지름

		
		
		/// <summary>
		/// When false, FixedUpdate returns before slowing or moving, so all speeds stay as they are
		/// until it is set again.
		/// </summary>
		[HideInInspector] public bool	_bIsMoving							= true;	// 이동 여부

		//!@ Move Direction
		[HideInInspector] public Vector2 _vAnalogue	 = Vector2.one;	// 조이스틱 입력 벡터	

		[HideInInspector] public float SwipeSpeedTime = 50.0f;//an Swipe Min Speed TIme
	
		/// <summary>
		/// Velocity in units per second, rebuilt and capped each FixedUpdate and then scaled by
		/// fixedDeltaTime before Move.
		/// </summary>
		protected Vector3		moveDir	= Vector3.zero;	// 획득한 이동 방향 벡터


		/// <summary>
		/// These report only the input state of an axis, not whether it still has speed.
		/// </summary>
		public bool  isMoveStateLR{get{ return !(_eMoveStateLR == EMoveStateLR.None);}}
		public bool  isMoveStateFB{get{ return !(_eMoveStateFB == EMoveStateFB.None);}}
		public bool  isMoveStateUD{get{ return !(_eMoveStateUD == eMoveStateUD.None);}}


		// 프로퍼티
		// 최고 속도
		public float _fCurMaxVelocity
		{
			set{_curMaxVelocityData.SetValue( value );}
			get{return _curMaxVelocityData.GetValue();}
		}
		
		// 전후 이동 속도
		public float _fCurSpeed
		{
			set{_curSpeedData.SetValue( value );}
			get{return _curSpeedData.GetValue(); }
		}
		
		// 좌우 이동 속도
		public float _fCurSideSpeed
		{
			set{_curSideSpeedData.SetValue( value );}
			get{return _curSideSpeedData.GetValue(); }
		}
		
		// 수직 이동 속도
		public float _fCurVerticalSpeed
		{
			set{_curVerticalSpeedData.SetValue( value );}
			get{return _curVerticalSpeedData.GetValue(); }
		}

		/// <summary>
		/// AttributeData Class의 값(Data)을 파라미터로 전달합니다.
		/// </summary>
		public AttributeData _CurMaxVelocityData
		{
			get{return _curMaxVelocityData;}
		}
				
		/// <summary>
		/// AttributeData Class의 값(Data)을 파라미터로 전달합니다.
		/// </summary>
		public AttributeData _CurSpeedData
		{
			get{return _curSpeedData;}
		}
				
		/// <summary>
		/// AttributeData Class의 값(Data)을 파라미터로 전달합니다.
		/// </summary>
		public AttributeData _CurSideSpeedData
		{
			get{return _curSideSpeedData;}
		}
				
		/// <summary>
		/// AttributeData Class의 값(Data)을 파라미터로 전달합니다.
		/// </summary>
		public AttributeData _CurVerticalSpeedData
		{
			get{return _curVerticalSpeedData;}
		}

		/// <summary>
		/// Movement Direction
		/// </summary>
		public virtual Vector3 MoveDirection
		{
			// Returns the velocity from the last FixedUpdate; SpecialMovement overrides it.
			get{return moveDir;}
		}

		//!@ Start ----------------------------------------------------
		private void Start () {
			// Runs Initialze once when the component starts.
			Initialze();
		}

		//!@ Initialze ------------------------------------------------
		public virtual void Initialze()
		{
			// Reuses a CharacterController already on the object. Only when there is none does it
			// add one and apply the inspector height, radius and center.
			pController	= GetComponent<CharacterController>();
			if ( null == pController ) 
			{				
				pController 		= this.gameObject.AddComponent<CharacterController>();  
				pController.height	=  _fController_Height;
				pController.radius	=  _fController_Radius;
				pController.center	=  _vController_Center;
				
			}
			moveDir		= Vector3.zero;
		}
		
		/// <summary>
		/// Zeroes speeds, targets, rotation and dodge, and restores the defaults 1, 2 and 45. Move
		/// states, _bUsingBoost, _bIsMoving and the controller are left as they are.
		/// </summary>
		public void Reset()
		{
			//!@ Initialize Veloctiy
	
			_fCurMaxVelocity	= 0;
			_fCurSpeed			= 0;
			_fCurSideSpeed		= 0;
			_fCurVerticalSpeed	= 0;
			_fTargetVerticalSpeed =0.0f;
			_fTargetHorizontalSpeed =0.0f;
			_fVerticalMoveDeAccelerationRatio	= 1;//!< 수직 이동 감속 비율

			
			//!@ Turn
			_fCurYaw			= 0;//an 현재 회전값.
			_fYawAngularSpeed	= 0;//an YAW 각속도.
			_fCurRoll			= 0;
			_fCurPitch			= 0;
			_fCurYawTurnSpeed	= 0;
			_fCurvature			= 2;//an 곡선각.
			_fPitch_Angular_Velocity	= 45;

			//!@ Dodge
			_MoveDodge = eMoveDodge.None;
			SwipeRatio = 0.0f;

			//!@ Property
			_Property.Reset();
		}


		/// <summary>
		/// True only while a forward/back or left/right state is set. Up/down and leftover coasting
		/// speed are ignored, so a vehicle still gliding after release reports false.
		/// </summary>
		public bool ismoveing
		{
			get
			{
				bool bMove=false;
				if(_eMoveStateFB != EMoveStateFB.None || _eMoveStateLR != EMoveStateLR.None )
				{
					bMove=true;
				}
				return bMove;
			}
		}

		//SpecialStage.
		public virtual bool movementEncoding { get; set; }

		
		/// <summary>
		/// 이동 벡터값이 0 이면 이동 중지 상태라고 가정하고 True값을 return
		/// </summary>
		public bool IsStop()
		{
			// Each axis counts as stopped at a magnitude of 0.1 or less. For example, a forward
			// speed of 0.05 with the other two speeds at zero returns true.
			if( Mathf.Abs(_fCurSpeed) <= 0.1f && Mathf.Abs( _fCurSideSpeed ) <= 0.1f && Mathf.Abs( _fCurVerticalSpeed ) <= 0.1f )
				return true;

			return false;
		}
		
		public eMoveStateUD emovestateud
		{
			get{return _eMoveStateUD;}
		}

		#region Move
		//!@ Move Forward
		public virtual void MoveForward()
		{
			// The booster check reads the current player's engine manager, not this object. Above
			// the normal maximum without boost, speed falls at the boost rate. Otherwise it rises
			// by acceleration times the stick's y magnitude, e.g. 10 × 0.5 × 0.02 s = 0.1 per
			// call.
			if( GameManager.instance.GetCurPlayer()._engineMgr.IsBooster() )
			{
				_fCurSpeed += Time.deltaTime * _Property._fBoostAccelerateSpeed;
				_fCurMaxVelocity	= _Property._fBoostMaxSpeed;
			}
			else if( _fCurSpeed > _Property._ForwardMaxSpeed )
			{
				_fCurSpeed -= Time.deltaTime * _Property._fBoostDecelerateSpeed;
			}
			else
			{
				_fCurSpeed			+= Time.deltaTime * _Property._fForwardAcceleration* Mathf.Abs(_vAnalogue.y);
				_fCurMaxVelocity	= _Property._ForwardMaxSpeed;
			}
			
			// In the over-maximum branch the cap is not reassigned and keeps its earlier value,
			// such as the boost maximum, so leftover boost speed is not cut here.
			if( _fCurSpeed	> _fCurMaxVelocity )
			{
				_fCurSpeed		= _fCurMaxVelocity;
			}
			
			_eMoveStateFB		= EMoveStateFB.MoveForward;
		}

		//!@ Back Forward.
		public virtual void MoveBackward()
		{
			// Reverse uses negative speed, so holding it first brings a positive forward speed
			// down through zero and then clamps it at the negative backward maximum.
			_fCurSpeed			-= Time.deltaTime * _Property._fBackwardAcceleration * Mathf.Abs(_vAnalogue.y);
			_fCurMaxVelocity	= _Property._BackwardMaxSpeed;
			
			if( _fCurSpeed < -_fCurMaxVelocity ) 
			{
				_fCurSpeed		= -_fCurMaxVelocity;
			}
			
			_eMoveStateFB		= EMoveStateFB.MoveBackward;
		}
		
		//!@ Move Forward and Backward none
		public virtual void MoveNoneFB()
		{
			_eMoveStateFB	= EMoveStateFB.None;
		}
		
		//!@ Move left
		public virtual void MoveLeft()
		{
			// Left is negative side speed. It grows by the stick's x magnitude and is clamped at
			// the negative horizontal maximum.
			_fCurSideSpeed	-= Time.deltaTime * _Property._fHorizontalMoveAcceleration * Mathf.Abs(_vAnalogue.x);
			
			float fMaxSpeed	= _Property._fHorizontalMoveMaxSpeed;
			if( _fCurSideSpeed < -fMaxSpeed ) 
			{
				_fCurSideSpeed	= -fMaxSpeed;
			}
			_eMoveStateLR = EMoveStateLR.MoveLeft;
		}
		
		//!@ Move right
		public virtual void MoveRight()
		{							
			_fCurSideSpeed	+= Time.deltaTime * _Property._fHorizontalMoveAcceleration * Mathf.Abs(_vAnalogue.x);
			float fMaxSpeed	= _Property._fHorizontalMoveMaxSpeed;
			if( _fCurSideSpeed > fMaxSpeed ) 
			{
				_fCurSideSpeed	= fMaxSpeed;
			}
			
			_eMoveStateLR = EMoveStateLR.MoveRight;
		}
		
		//!@ Move left and right none
		public virtual void MoveNoneLR()
		{
			_eMoveStateLR = EMoveStateLR.None;
		}
		
		//!@ Move up
		public virtual void MoveUp()
		{							
			// Unlike the other axes, vertical acceleration is not scaled by the stick input.
			_fCurVerticalSpeed	+= Time.deltaTime * _Property._fVerticalMoveAcceleration;
			if( _fCurVerticalSpeed > _Property._fVerticalMoveMaxSpeed ) 
			{
				_fCurVerticalSpeed	= _Property._fVerticalMoveMaxSpeed;
			}
			
			_eMoveStateUD = eMoveStateUD.MoveUp;
		}
		
		//!@ Move down.
		public virtual void MoveDown()
		{								
			_fCurVerticalSpeed	-= Time.deltaTime * _Property._fVerticalMoveAcceleration;
			if( _fCurVerticalSpeed < -_Property._fVerticalMoveMaxSpeed ) 
			{
				_fCurVerticalSpeed	= -_Property._fVerticalMoveMaxSpeed;
			}
			
			_eMoveStateUD = eMoveStateUD.MoveDown;
		}
		
		//!@ Move up and down none
		public virtual void MoveNoneUD()
		{
			_eMoveStateUD = eMoveStateUD.None;
		}
		
		//!@ Left TurnLeft
		public virtual void TurnLeft()
		{					
			// The yaw rate grows toward -max, and the angle integrates it, so a held turn speeds
			// up smoothly.
			_fYawAngularSpeed -= _Property._fYawAngularAcceleration * Time.deltaTime;
			_fYawAngularSpeed = Mathf.Clamp( _fYawAngularSpeed, -_Property._fYawMaxAngularSpeed, 0.0f );
			_fCurYaw +=  _fYawAngularSpeed * Time.deltaTime;			
		}
		
		//!@ Right TurnRight
		public virtual void TurnRight()
		{							
			_fYawAngularSpeed += _Property._fYawAngularAcceleration * Time.deltaTime;			
			_fYawAngularSpeed = Mathf.Clamp( _fYawAngularSpeed, 0.0f, _Property._fYawMaxAngularSpeed );
			_fCurYaw		+=  _fYawAngularSpeed * Time.deltaTime;
		}
		
		//!@ Left TurnLeft
		public virtual void TurnLeft( float fRotYaw )
		{					

			// Offsets the angle directly by the given amount and leaves the yaw rate unchanged.
			_fCurYaw		-=  fRotYaw;
		}
		
		//!@ Right TurnRight
		public virtual void TurnRight( float fRotYaw )
		{

			_fCurYaw		+=  fRotYaw;
		}
		#endregion
		
		//!@ Booster Mode.
		public virtual void OnBoost( bool USERBOOST ){

			// A call with true applies a single MoveForward step. A call with false only clears
			// the forward/back state, so Decelerate then brings speed down.
			_bUsingBoost = USERBOOST;
			
			if( _bUsingBoost ) MoveForward();
			else{
				MoveNoneFB ();
			}

		}
		
		//!@ deceration.
		void Decelerate()
		{
			//!@ 이동 감속
			if( _eMoveStateFB == EMoveStateFB.None )
			{
				// Works on the magnitude and puts the sign back afterwards, so speed falls toward
				// zero from either side and never crosses it. E.g. -3 with a rate of 50 and dt
				// 0.02 becomes -2. Above the forward maximum, the boost deceleration rate is used
				// instead.
				float fTemp = Mathf.Abs(_fCurSpeed);
				if( fTemp > _Property._ForwardMaxSpeed )
				{
					fTemp -= Time.deltaTime * _Property._fBoostDecelerateSpeed; 
				}
				else
				{
					fTemp -= Time.deltaTime * _Property._fForwardDeacceleration; 
				}
				
				if( fTemp < 0 ) fTemp = 0;

				_fCurSpeed = fTemp * Mathf.Sign(_fCurSpeed);
			}
			if( _eMoveStateLR == EMoveStateLR.None )
			{
				float fTemp = Mathf.Abs(_fCurSideSpeed);
				fTemp 		-= Time.deltaTime * 	_Property._fHorizontalMoveDeAcceleration; 
				
				if( fTemp < 0 ) fTemp = 0;

				_fCurSideSpeed = fTemp * Mathf.Sign(_fCurSideSpeed);
			}				
			if( _eMoveStateUD == eMoveStateUD.None )
			{
				float fTemp = Mathf.Abs(_fCurVerticalSpeed);
				// This early return is safe because the vertical block is the last step of the
				// method.
				if( fTemp <= 0 ) return;
				
				// The ratio field scales the table rate, so 1 gives the plain rate and 0 stops
				// vertical braking.
				fTemp	-= Time.deltaTime * _Property._fVerticalMoveDeAcceleration * _fVerticalMoveDeAccelerationRatio;
				if( fTemp < 0 ) fTemp = 0;

				_fCurVerticalSpeed = fTemp * Mathf.Sign(_fCurVerticalSpeed);
			}
		}
		
		//!@ 실제 적으로 Move 연산을 수행한다.
		public virtual void FixedUpdate()
		{
			// While the game is paused, speeds are neither decayed nor applied.
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
				return;
			
			
			if( !_bIsMoving )
			{
				return;
			}
			
			//================================================
			//!@ Deceation
			Decelerate ();
			
			//!@ Set Movement Vector
			moveDir		= transform.forward * _fCurSpeed;
			// Adds side and vertical speed along the object's current axes, so the velocity
			// follows its rotation.
			moveDir += transform.right   * _fCurSideSpeed;
			moveDir += transform.up      * _fCurVerticalSpeed;
			
			//!@이동벡터가 최고 속도를 넘어 갔는지 감시한다.
			float fMaxspeed = _Property._ForwardMaxSpeed;

			// The cap is the boost maximum while boosting, the current forward speed if that is
			// above the forward maximum, and the forward maximum otherwise. E.g. forward 100 plus
			// side 30 gives a length of about 104.4, which is scaled down to 100.
			if( _bUsingBoost )
			{
				fMaxspeed = _Property._fBoostMaxSpeed;
			}
			else if( Mathf.Abs(_fCurSpeed) > fMaxspeed )
			{
				fMaxspeed = Mathf.Abs(_fCurSpeed);
			}
			
			if( moveDir.magnitude > fMaxspeed )
			{
				moveDir = moveDir.normalized * fMaxspeed;
			}
			
			//================================================
			//!@ Move
			if( pController != null )
				pController.Move( moveDir * Time.fixedDeltaTime );
		}
		
		// Character Controller충돌 체크 
		void OnControllerColliderHit (ControllerColliderHit hit)
		{				
			Rigidbody body = hit.collider.attachedRigidbody;					
			// no rigidbody
			if (body == null || body.isKinematic)
				return;
			
			// We dont want to push objects below us
			if (hit.moveDirection.y < -0.3f)
				return;
		}
		
		//!@ Set Vehicle Move Data
		public void SetVehicleMoveData( Int32 vehicleMoveIndex )
		{
			// Loads the table row for the index into the shared properties. The vehicle then
			// starts at the row's minimum forward speed, with its maximum as the cap.
			VehicleMoveElem elem	= Singleton<TableManager>.instance.vehclemanager.FindIndex( vehicleMoveIndex );
			_Property.SetVehicleMoveData( elem );

			_iVehicleMoveIndex	= elem.VehicleMoveIndex;
			_fCurSpeed			= elem.ForwardMinSpeed;
			_fCurMaxVelocity	= elem.ForwardMaxSpeed;
		}
		
		//!@ Set Boost Data
		public void SetBoostData( float MAXSPEED, float ACCELERATION ,float DEACCELERATION)
		{
			// Passes the boost limits to the properties, which MoveForward, Decelerate and
			// FixedUpdate read.
			_Property.SetBoostData( MAXSPEED, ACCELERATION , DEACCELERATION);
		}

		public virtual Vector3 GetForward()
		{
			return transform.forward.normalized;
		}
		
		public virtual Vector3 GetRight()
		{
			return transform.right.normalized;
		}

		public void StopMove()
		{
			// Zeroes forward speed only; side and vertical speed carry on.
			_fCurSpeed	= 0;
		}

		public void StopRtateYaw()
		{
			// Zeroes the yaw angle but not the yaw rate, so a held turn goes on from its current
			// rate.
			_fCurYaw = 0;
		}

		public void SetVericalSpeed( float fRatio )
		{
			// Enters Acceleration even when it returns early. The target is the vertical maximum
			// times the ratio, e.g. 20 × -0.5 = -10. If the current speed is already larger in
			// magnitude, the earlier target is kept.
			_MoveDodge = eMoveDodge.Acceleration;
			SwipeRatio = fRatio;
			float fMaxSpeed = _Property._fVerticalMoveMaxSpeed * fRatio;
			if( Mathf.Abs(fMaxSpeed) < Mathf.Abs(_fCurVerticalSpeed) ) return;
			_fTargetVerticalSpeed = fMaxSpeed;
		}
		
		public void UpdateTargetVerticalSpeed( )
		{
			// Meant to run every frame during a dodge. The rate given to Utility.IncrementTowards
			// is |SwipeRatio| times the property rate. It switches to DeAcceleration once the
			// magnitudes of current and target are within 0.01, and ends at None when speed is
			// near zero.
			switch( _MoveDodge )
			{
				case eMoveDodge.Acceleration:
					{
						float fRatio = Mathf.Abs(SwipeRatio) * _Property._fVerticalMoveAcceleration;
						_fCurVerticalSpeed = Utility.IncrementTowards( _fCurVerticalSpeed, _fTargetVerticalSpeed, fRatio );
						float fAbsTargetSpeed = Mathf.Abs(_fTargetVerticalSpeed) - Mathf.Abs(_fCurVerticalSpeed);
						if( Mathf.Abs(fAbsTargetSpeed) < 0.01f )
							_MoveDodge = eMoveDodge.DeAcceleration;

						
					}
					break;
				case eMoveDodge.DeAcceleration:
					{
						float fRatio = Mathf.Abs(SwipeRatio) * _Property._fVerticalMoveDeAcceleration;
						_fCurVerticalSpeed = Utility.IncrementTowards( _fCurVerticalSpeed, 0.0f, fRatio );
                        float fAbsTargetSpeed = Mathf.Abs( _fCurVerticalSpeed );
						if( Mathf.Abs(fAbsTargetSpeed) < 0.01f )
							_MoveDodge = eMoveDodge.None;

					}
					break;
				default:
					{
                        // With no dodge active, the target is cleared so a later dodge does not
                        // reuse a stale value.
                        _fTargetVerticalSpeed	= 0.0f;
                        _MoveDodge = eMoveDodge.None;
                    }
					break;
			}
		}

		/// <summary>
		/// Works like SetVericalSpeed, but uses the horizontal dodge maximum and side speed.
		/// </summary>
		public void SetHorizontalSpeed( float fRatio )
		{
			_MoveDodge = eMoveDodge.Acceleration;
			SwipeRatio = fRatio;
			float fMaxSpeed = _Property._fHorizontalDodgeMaxSpeed * fRatio;
			if( Mathf.Abs(fMaxSpeed) < Mathf.Abs(_fCurSideSpeed) ) return;
			_fTargetHorizontalSpeed = fMaxSpeed;
		}
		
		/// <summary>
		/// Shares _MoveDodge and SwipeRatio with the vertical updater, so one dodge state is
		/// tracked at a time. A state change made by one updater is seen by the other in the same
		/// frame.
		/// </summary>
		public void UpdateTargetHorizontalSpeed()
		{
			switch( _MoveDodge )
			{
				case eMoveDodge.Acceleration:
					{
						float fRatio = Mathf.Abs(SwipeRatio) * _Property._fHorizontalDodgeAcceleration;
						_fCurSideSpeed = Utility.IncrementTowards( _fCurSideSpeed, _fTargetHorizontalSpeed, fRatio );
						float fAbsTargetSpeed = Mathf.Abs(_fTargetHorizontalSpeed) - Mathf.Abs(_fCurSideSpeed);
						if( Mathf.Abs(fAbsTargetSpeed) < 0.01f )
							_MoveDodge = eMoveDodge.DeAcceleration;
					}
					break;
				case eMoveDodge.DeAcceleration:
					{
						float fRatio = Mathf.Abs(SwipeRatio) * _Property._fHorizontalDodgeDeAcceleration;
						_fCurSideSpeed = Utility.IncrementTowards( _fCurSideSpeed, 0.0f, fRatio );

						float fAbsTargetSpeed = Mathf.Abs( _fCurSideSpeed );
						if( Mathf.Abs(fAbsTargetSpeed) < 0.01f )
							_MoveDodge = eMoveDodge.None;
					}
					break;
				default:
					{
						_fTargetHorizontalSpeed = 0.0f;
						_MoveDodge = eMoveDodge.None;
					}
					break;
			}
		}

		/// <summary>
		/// Setting the state clears both dodge targets first.
		/// </summary>
		public eMoveDodge MoveDodge
		{
			get { return _MoveDodge; }
			set
			{
				_fTargetHorizontalSpeed	= 0.0f;
				_fTargetVerticalSpeed	= 0.0f;
				_MoveDodge = value;
			}
		}
		/// <summary>
		/// Empty virtual hooks for subclasses to override; the base does nothing.
		/// </summary>
		public virtual void StartVibration( float time, float intensity ){}
		public virtual void StartVibration( float time, float intensity, float decay ){}
		public virtual void StopVibration(){}
		public virtual bool IsVibrationStop {get;set;}

		public virtual void SetRotationY( float fRotY, bool bCamera = true ){}
	}
}
