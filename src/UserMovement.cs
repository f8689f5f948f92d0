/*
 * Moves the craft a user rides. Each FixedUpdate, unless the game is paused, it runs base movement
 * and then does one of two things. Normally it turns the craft toward the camera's yaw and pitch.
 * Once movementEncoding is switched on, it plays a table-driven death sequence: per-step spins, an
 * orbit around a sinking and advancing centre, and a raycast that stops on Terrain or Water.
 * DeathAction receives eExit when the time limit passes or the ground is hit. AnalogMove maps
 * joystick axes to the base move calls.
 */
using UnityEngine;
using System.Linq;

namespace TELRATO
{
	// 유저가 탑승하는 것의 이동을 담당한다.
	public class UserMovement : Movement
	{
		NormalCamera pCamera;
		
		/// <summary>
		/// Centre of the death orbit, set to the craft's position when the sequence starts and
		/// shifted each step by the fall and forward speeds.
		/// </summary>
		private Vector3 vBasePostion = Vector3.one;
		/// <summary>
		/// Accumulated orbit rotation about y, reset to identity when the sequence starts.
		/// </summary>
		private Quaternion qBaseRotate = new Quaternion();
		
		private Transform _dumBody;
		private float _fElapsedTime;
		private AirCraftDeathEffectElem _DeathEffectElem;
		private AirCraft_MoveEffectElem _ForwardMoveEffectElem;
		private AirCraft_MoveEffectElem _UpMoveEffectElem;
		private AirCraft_MoveEffectElem _YawMoveEffectElem;
		private AirCraft_MoveEffectElem _PitchMoveEffectElem;
		private AirCraft_MoveEffectElem _RollMoveEffectElem;
		private AirCraft_MoveEffectElem _RevolutionElem;
		public System.Action<int, EAnimEventType> DeathAction { get; set; }

		public GameObject Target;
		public override bool movementEncoding
		{
			get
			{
				return _movementEncoding;
			}
			set
			{
				// Setup runs only on a false-to-true switch; any other assignment just stores the
				// value.
				if(_movementEncoding != value && value == true)
				{
					var aChild = new System.Collections.Generic.List<Transform>();
					Utility.SearchAllForTransform(aChild, transform, "dum_Body");
					if(aChild.Any())					
					{
						_dumBody = aChild[0];
					}
					if(_dumBody == null)
					{
						Debug.LogError("유저의 기체에 dum_Body 가 없어 죽음 에니메이션 처리가 정상 작동 할 수 없습니다.");	
					}
					
					var unitData = gameObject.GetComponent<Unit>();
					if(unitData != null)
						_DeathEffectElem = Singleton<TableManager>.instance.airCraftDeathEffectTable.Find(unitData.UnitIndex);
					
					//** 테이블에 입력되어있는 idx 를 각각 등록해준다.
					if(_DeathEffectElem != null)
					{
						// Each row gives a time curve for one motion; without a death row all of
						// these stay unset and no camera effect plays.
						_ForwardMoveEffectElem	= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.ZMoveId);	// z 이동 ( 앞뒤 )
						_UpMoveEffectElem		= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.YMoveId);		// y 이동 ( 위아래 )
						_YawMoveEffectElem		= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.YRotatingId);	// y축 회전 ( 회전 시)
						_PitchMoveEffectElem	= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.XRotatingId);	// x축 회전 ( 회전 시)
						_RollMoveEffectElem		= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.ZRotatingId);	// z축 회전 ( 회전 시)
						_RevolutionElem			= Singleton<TableManager>.instance.airCraft_MoveEffect.FindIndex(_DeathEffectElem.RevolutionId); // 공전
						
						CameraManager._Instance.CurrentCamera.PlayEffect(_DeathEffectElem.CameraEffectId);
					}
					
					_fElapsedTime = 0;	
					vBasePostion = transform.position;
					// With identity rotation, the first orbit point lies BaseRadius along world +x
					// from the starting position.
					qBaseRotate = Quaternion.identity;
				}
				_movementEncoding = value;
			}
		}
		
		void Awake()
		{
			// Null when the current camera is not a NormalCamera, which makes FixedUpdate skip
			// steering.
			pCamera = CameraManager._Instance.CurrentCamera as NormalCamera;
		}
		
		public override void Initialze()
		{
			base.Initialze();
			
			if(pController != null)
			{
				pController.slopeLimit = 60.0f; // 경사각 올림
			}
			
			if(null == CameraManager._Instance.CurrentCamera)
				return;
			
			if(null != pController)
			{
				pController.height = 7.0f;
				pController.radius = 7.0f;
			}
		}

		public void UpdateRotate()
		{
            // 회전 설정                                 //회전 방향
			float AngleCVTY	= CameraManager._Instance.CurrentCamera.GetEulerAngles().y;
			float AngleCVTX = CameraManager._Instance.CurrentCamera.GetEulerAngles().x;
			
			float fDeltaYawAngle = Mathf.DeltaAngle(transform.eulerAngles.y, AngleCVTY);
			if(fDeltaYawAngle != 0.0f)
			{
				// Turn speed grows by the yaw acceleration each fixed step and is clamped between
				// zero and the maximum angular speed.
				_fCurYawTurnSpeed += _Property._fYawAngularAcceleration * Time.fixedDeltaTime;                    // 가속
				_fCurYawTurnSpeed = Mathf.Clamp(_fCurYawTurnSpeed, 0.0f, _Property._fYawMaxAngularSpeed);    // 가속 제한
				// The lerp fraction is speed over remaining angle, so yaw moves about speed times
				// step degrees: speed 10, 40 degrees left and step 0.02 give fraction 0.005, a 0.2
				// degree turn.
				_fCurYaw = Mathf.LerpAngle(transform.eulerAngles.y, AngleCVTY, Mathf.Abs(_fCurYawTurnSpeed / fDeltaYawAngle) * Time.fixedDeltaTime);
			}
			
			// 멈춘 상태, 속도도 낮을 때만 각도 리셋한다.
			if(_eMoveStateFB == EMoveStateFB.None && _eMoveStateLR == EMoveStateLR.None && moveDir.magnitude < 5.0f)
			{
                // With no move state and under 5 units of movement, pitch eases back to level.
                _fCurPitch = Mathf.LerpAngle(_fCurPitch, 0, Time.fixedDeltaTime);
			}

			else if(_eMoveStateFB != EMoveStateFB.None) //전진 / 후진
			{
				// Camera pitch relative to its default, negated and wrapped to -180..180.
				float fDeltaPitchAngle = Mathf.DeltaAngle(AngleCVTX - pCamera._fDefalutPitch, 0.0f);
				float fTargetAngle = 0.0f;

				// Inside the MediumX dead zone, pitch eases toward level from the current x angle.
				if(Mathf.Abs(fDeltaPitchAngle) < pCamera.MediumX) // 전진 시에도 반응하지 않을 각도 리미트
				{
                    _fCurPitch = Mathf.LerpAngle(transform.eulerAngles.x, fTargetAngle, Time.fixedDeltaTime);
				}
				else
				{
					float fMinMaxCorrectValue	= fDeltaPitchAngle > 0 ? 
							pCamera.MaximumX : -pCamera.MinimumX
											;
					
					// Normalised by MaximumX for positive deltas and by -MinimumX otherwise, then
					// negated; delta 15 with MaximumX 30 gives -0.5.
					float fPitchCorrect			= -(fDeltaPitchAngle / fMinMaxCorrectValue);
					fTargetAngle				= Utility.PowToSign(fPitchCorrect, _fCurvature) * _fPitch_Angular_Velocity;
					// Limits nose-up to _fPitchUpMaxDegree and nose-down to _fPitchDownMaxDegree;
					// with the Reset defaults the range is -20 to 20.
					fTargetAngle				= Mathf.Clamp(fTargetAngle, -_Property._fPitchUpMaxDegree, _Property._fPitchDownMaxDegree);
					
					_fCurPitch					= Mathf.LerpAngle(_fCurPitch, fTargetAngle, Time.fixedDeltaTime);
				}
			}
			
			// PTY: Pitch / YAW / Roll - 헌기동 움직임
			
			// PY = YAW(Y) / PRPTCH(X)
			// Unity 는 왼손 좌표계
			Quaternion qTurn = Quaternion.Euler(_fCurPitch, _fCurYaw, _fCurRoll);
			// Replaces the whole rotation each step, with roll taken from _fCurRoll.
			transform.rotation = qTurn;
		}
		
		
		// 조이스틱이 눌러진 방향대로 이동 시킨다.
		public void AnalogMove(Vector2 MOVEDIRECTION)
		{
			// x, y : z 축과 x 축.
			
			_vAnalogue = MOVEDIRECTION;
			
			// y Up Down
			if(MOVEDIRECTION.y > 0)
			{
				MoveForward();
			}
			else if(MOVEDIRECTION.y < 0)
			{
				MoveBackward();
			}

			// x Left Right
			if(MOVEDIRECTION.x < 0)
			{
				MoveLeft(); // 좌측 이동
			}
			else if(MOVEDIRECTION.x > 0)
			{
				MoveRight(); // 우측 이동
			}
		}
				
		public override void FixedUpdate()
		{
			// Pause
			if(TSingleton<GameEnviroment>.instance.isPauseGame == true)
				return;
			
			// Returning above also skips the base fixed update while paused.
			base.FixedUpdate();
			
			// FixedUpdate 에서 양조절
			if(movementEncoding == true)
			{
				MovementEncoding();
			}
			else
			{
				if(pCamera == null)
					return;
				
				// 입력처리
				UpdateRotate();
			}
		}
		
		public override void SetRotationY(float fRotY, bool bCamera = true)
		{
			_fCurYaw = fRotY;
			
			// Only yaw is kept, so the transform's pitch and roll become zero at once.
			Quaternion kRot = Quaternion.Euler (new Vector3(0, fRotY, 0));
			transform.rotation = kRot;
			
			// 카메라 설정			
			if(bCamera)
			{
				if(pCamera != null)
				{
					pCamera.m_CameraTargetRot = kRot;
				}			
			}
		}
		
		private void MovementEncoding()
		{	
			// Once this holds, DeathAction is called again on every later fixed step.
			if(_DeathEffectElem == null || _fElapsedTime > _DeathEffectElem.LimitTime)
			{
				if(DeathAction != null)
				{
					DeathAction(0, EAnimEventType.eExit);	
				}
				return;
			}
			
			_fElapsedTime += Time.deltaTime;
			
			// 죽을 때 돌아가는 효과
			UpdateDeathRotate();
			// 죽을 때 예비선회 효과
			Vector3 vCurPos = transform.position;
			// vCurPos receives the next orbit point; the ray below tests the move from the current
			// position to it.
			UpdateDeathPosition(out vCurPos);
			
			if(CheckGround(transform.position, vCurPos))
			{
				// On a hit the craft is not moved, and elapsed time is pinned to the limit.
				_fElapsedTime = _DeathEffectElem.LimitTime;
				if(DeathAction != null)
				{
					DeathAction(0, EAnimEventType.eExit);	
				}
			}
			else
			{
				transform.position = vCurPos;
			}
		}
		
		private void UpdateDeathRotate()
		{
			if(_YawMoveEffectElem != null)
				_fCurYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTime, _YawMoveEffectElem.BaseRot); // y 축 회전속도
			
			if(_PitchMoveEffectElem != null)
				_fCurPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTime, _PitchMoveEffectElem.BaseRot); // x 축 회전속도
			
			if(_RollMoveEffectElem != null)
				_fCurRoll= Utility.TimePerValue(_fElapsedTime, _RollMoveEffectElem.MaxTime, _RollMoveEffectElem.BaseRot); // z 축 회전속도
			
			// Angles are multiplied onto the current rotation, so they act as per-step spins; an
			// axis with no row keeps its last angle, which is applied again each step.
			transform.rotation *= Quaternion.Euler(_fCurPitch, _fCurYaw, _fCurRoll); // 돌리는 값 입력
		}
		
		private void UpdateDeathPosition(out Vector3 CurPos)
		{
			// The orbit angle advances BaseRot degrees per second; at 90, a full circle takes 4
			// seconds.
			qBaseRotate *= Quaternion.Euler(0, _RevolutionElem.BaseRot * Time.deltaTime, 0);
			Vector3 vPositoin = vBasePostion;
			vPositoin += qBaseRotate * Vector3.right * _RevolutionElem.BaseRadius;
			
			float fSpeedZ = Utility.TimePerValue(_fElapsedTime, _ForwardMoveEffectElem.MaxTime, _ForwardMoveEffectElem.MaxSpeed);
			float fSpeedY = Utility.TimePerValue(_fElapsedTime, _UpMoveEffectElem.MaxTime, _UpMoveEffectElem.MaxSpeed);
			Vector3 VelocityZ = CameraManager._Instance.CurrentCamera.transform.forward * fSpeedZ;
			Vector3 VelocityY = -Vector3.up * fSpeedY;
			// The centre moves after the point is taken, so this step's speeds show in the next
			// position; forward follows the camera's facing.
			vBasePostion += VelocityZ + VelocityY;
			CurPos = vPositoin;
		}
		
		private bool CheckGround(Vector3 start, Vector3 end)
		{
			Vector3 WL_TR = end - start;
			// A zero-length move cannot hit anything and counts as no ground.
			if(WL_TR.sqrMagnitude == 0)
			{
				return false;
			}
			
			Ray ray = new Ray(start, WL_TR.normalized);
			RaycastHit[] HinHit = Physics.RaycastAll(ray, WL_TR.magnitude);
			if(HinHit.Length > 0)
			{
				int nHitCount = HinHit.Length;
				for(int i = 0; i < nHitCount; ++i)
				{
					RaycastHit sHit = HinHit[i];
					// The first hit on the Terrain or Water layer ends the search; other colliders
					// on the ray are ignored.
					if(sHit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") ||
					   sHit.collider.gameObject.layer == LayerMask.NameToLayer("Water")
					)
					{
						end = sHit.point;
						return true;
					}
				}
			}
			return false;
		}
	}
}
