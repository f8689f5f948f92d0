namespace TELRATO
{
	/*	Movement Property
	 * 	이동과 관련된 속성을 관리하는 클래스
	 * 	Flying/Passenger 오브젝트에서 가져온 데이터를 Setting하는 것으로
	 * 	Movement 클래스에서 실제로 쓰이는 속도,가속,각속도,최대각도 등의 값만 별도로 분리
	 */
	[System.Reflection.Obfuscation(Exclude = true)]
	public class MovementProperty
	{
	    /// <summary>
	    /// Attribute wrappers let the max speeds be modified on top of the raw table value through
	    /// GetValue.
	    /// </summary>
	    public AttributeData _ForwardMaxSpeedData = new AttributeData(0);
	    public AttributeData _BackwardMaxSpeedData = new AttributeData(0);
	    
		public MovementProperty()
		{
			// Every instance starts from these defaults until table data overwrites them.
			Reset();
		}
		
		public float _ForwardMaxSpeed
		{
			get
			{
				return _ForwardMaxSpeedData.GetValue(_fForwardMaxSpeed);
			}
		}
		
		public float _BackwardMaxSpeed
		{
			get
			{
				return _BackwardMaxSpeedData.GetValue(_fBackwardMaxSpeed);
			}
		}
		
		// 앞으로
		public float _fForwardMaxSpeed { get; protected set; }			// Fly 전진 최대 속도
		/// <summary>
		/// The comments on the fields name the Fly movement they tune.
		/// </summary>
		public float _fForwardMinSpeed { get; protected set; }			// Fly 전진 최저 속도
		public float _fForwardAcceleration { get; protected set; }		// Fly 전진 가속도
		public float _fForwardDeacceleration { get; protected set; }	// Fly 전진 감속도
		
		// 뒤로
		public float _fBackwardMaxSpeed { get; protected set; }			// Fly (유저 제외 = npc, monster 사용) 후진 최대 속도
		public float _fBackwardAcceleration { get; protected set; }		// Fly (유저 제외 = npc, monster 사용) 후진 가속도
		
		// Y(요)축 좌우회전
		public float _fYawMaxAngularSpeed { get; protected set; }		// Fly Y(요)축 좌우 회전시 최대 각속도
		public float _fYawAngularAcceleration { get; protected set; }	// Fly Y(요)축 좌우 회전시 가각속도
		
		// X(피치)축 상하회전
		public float _fPitchMaxAngularSpeed { get; protected set; }		// Fly X(피치)축 위아래 회전시 최대 각속도
		public float _fPitchAngularAcceleration { get; protected set; }	// Fly X(피치)축 위아래 회전시 각가속도
		
		// 좌우 이동시
		public float _fHorizontalMoveMaxSpeed { get; protected set; }			// Fly 좌우 이동시 최대 속도
		public float _fHorizontalMoveAcceleration { get; protected set; }		// Fly 좌우 이동시 가속도
		public float _fHorizontalMoveDeAcceleration { get; protected set; }		// Fly 좌우 이동시 감속도                   
		// 상하 이동시                                                                                              
		public float _fVerticalMoveMaxSpeed { get; protected set; }				// Fly 상하 이동시 최대 속도
		public float _fVerticalMoveAcceleration { get; protected set; }			// Fly 상하 이동시 가속도
		public float _fVerticalMoveDeAcceleration { get; protected set; }		// Fly 상하 이동시 감속도
			
		// P축 회전시 회전 값 제한
		public float _fPitchUpMaxDegree { get; protected set; }					// Fly X(피치)축 위로 회전시 최대 회전량
		/// <summary>
		/// Up and down pitch limits are separate, and both are positive degree amounts.
		/// </summary>
		public float _fPitchDownMaxDegree { get; protected set; }				// Fly X(피치)축 아래로 회전시 최대 회전량
		
		// 부스트
		public float _fBoostMaxSpeed { get; protected set; }					// Fly 부스트 최대 속도
		public float _fBoostAccelerateSpeed { get; protected set; }				// Fly 부스트 가속도
		public float _fBoostDecelerateSpeed { get; protected set; }				// Fly 부스트 감속도
		
		// 연출용 정지
		public float _fStoppingDistance { get; protected set; }					// Fly 연출용 정지시 정지 거리
		
		// 회피
		public float _fHorizontalDodgeMaxSpeed { get; protected set; }			// Fly 회피 최대 속도
		public float _fHorizontalDodgeAcceleration { get; protected set; }		// Fly 회피 가속도
		public float _fHorizontalDodgeDeAcceleration { get; protected set; }	// Fly 회피 감속도
		
		public void Reset()
		{
			_fForwardMaxSpeed			= 20;	// Fly 전진 최대 속도
			_fForwardMinSpeed			= 1;	// Fly 전진 최저 속도
			_fForwardAcceleration		= 20;	// Fly 전진 가속도
			// Zero forward deceleration in the defaults means no slowing unless table data
			// supplies a value.
			_fForwardDeacceleration		= 0;	// Fly 전진 감속도
			
			_fBackwardMaxSpeed			= 10;	// Fly (유저 제외 = npc, monster 사용) 후진 최대 속도
			_fBackwardAcceleration		= 1;	// Fly (유저 제외 = npc, monster 사용) 후진 가속도
			
			_fYawMaxAngularSpeed		= 10;	// Fly Y(요)축 좌우 회전시 최대 각속도 
			_fYawAngularAcceleration	= 1;	// Fly Y(요)축 좌우 회전시 가각속도
			
			_fPitchMaxAngularSpeed		= 30;	// Fly X(피치)축 위아래 회전시 최대 각속도
			_fPitchAngularAcceleration	= 1;	// Fly X(피치)축 위아래 회전시 각가속도
			
			_fHorizontalMoveMaxSpeed		= 10;	// Fly 좌우 이동시 최대 속도
			_fHorizontalMoveAcceleration	= 1;	// Fly 좌우 이동시 가속도
			_fHorizontalMoveDeAcceleration	= 1;	// Fly 좌우 이동시 감속도
			                                   
			_fVerticalMoveMaxSpeed			= 10;	// Fly 상하 이동시 최대 속도
			_fVerticalMoveAcceleration		= 1;	// Fly 상하 이동시 가속도
			_fVerticalMoveDeAcceleration 	= 1;	// Fly 상하 이동시 감속도
			                                  
			_fPitchUpMaxDegree				= 20;	// Fly X(피치)축 위로 회전시 최대 회전량
			_fPitchDownMaxDegree			= 20;	// Fly X(피치)축 아래로 회전시 최대 회전량
			
			// Boost values stay zero until SetBoostData is called.
			_fBoostMaxSpeed				= 0;	// Fly 부스트 최대 속도
			_fBoostAccelerateSpeed		= 0;	// Fly 부스트 가속도
			_fBoostDecelerateSpeed		= 0;	// Fly 부스트 감속도
			
			// Only Reset sets stopping distance, and SetVehicleMoveData leaves it untouched.
			_fStoppingDistance			= 50;	// Fly 연출용 정지시 정지 거리
		}
		
		public void SetVehicleMoveData(VehicleMoveElem tempData)
		{
			// Overwrites every movement field except the pitch limits, boost and stopping
			// distance, which keep their earlier values.
			_fForwardMaxSpeed				= tempData.ForwardMaxSpeed;
			_fForwardMinSpeed				= tempData.ForwardMinSpeed;
			_fForwardAcceleration			= tempData.ForwardAcceleration;
			_fForwardDeacceleration			= tempData.ForwardDeAcceleration;
												
			_fBackwardMaxSpeed				= tempData.BackwardMaxSpeed;
			_fBackwardAcceleration			= tempData.BackwardAcceleration;
												
			_fYawMaxAngularSpeed			= tempData.YawMaxAngularSpeed;
			_fYawAngularAcceleration		= tempData.YawAngularAcceleration;
												
			_fPitchMaxAngularSpeed			= tempData.PitchMaxAngularSpeed;
			_fPitchAngularAcceleration		= tempData.PitchAngularAcceleration;
												
			_fHorizontalMoveMaxSpeed		= tempData.HorizontalMoveMaxSpeed;
			_fHorizontalMoveAcceleration	= tempData.HorizontalMoveAcceleration;
			_fHorizontalMoveDeAcceleration	= tempData.HorizontalMoveDeAcceleration;
												
			_fVerticalMoveMaxSpeed			= tempData.VerticalMoveMaxSpeed;
			_fVerticalMoveAcceleration		= tempData.VerticalMoveAcceleration;
			_fVerticalMoveDeAcceleration	= tempData.VerticalMoveDeAcceleration;
												
			// Dodge values come only from table data; Reset does not set them.
			_fHorizontalDodgeMaxSpeed 		= tempData.HorizontalDodgeMaxSpeed;
			_fHorizontalDodgeAcceleration 	= tempData.HorizontalDodgeAcceleration;
			_fHorizontalDodgeDeAcceleration	= tempData.HorizontalDodgeDeAcceleration;
		}
		
		public void SetBoostData(float MAXSPEED, float ACCELERATION, float DEACCELERATION)
		{
			_fBoostMaxSpeed				= MAXSPEED;	// Fly 부스트 최대 속도
			_fBoostAccelerateSpeed		= ACCELERATION;	// Fly 부스트 가속도
			_fBoostDecelerateSpeed		= DEACCELERATION;	// Fly 부스트 감속도
		}
		
		// 공중 이동기를 변경해보자.
		public void SetVerticalMoveAcceleration(float acceleration)
		{
			_fVerticalMoveAcceleration = acceleration;
		}
	}
}
