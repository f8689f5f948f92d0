/*
 * A third-person follow camera over a target. In FixedUpdate, unless the game is paused, a
 * cutscene is playing or Adjust is set, ProcessInput turns input into the target rotation
 * m_CameraTargetRot. ToAimAssist or CameraUpdate then computes _originalRot and _originalPos.
 * LateUpdate places the transform at those values plus the one-frame additionalPos and
 * additionalRot offsets that effects such as the shake write, then adds the default pitch and
 * clears the offsets. CheckGround keeps the camera from passing through Terrain or Water between
 * steps.
 */
using UnityEngine;

namespace TELRATO
{
	public class NormalCamera : CameraBase
	{
		private Vector3 _originalPos;
		[SerializeField]
		[Header( "[Normal Camera]" )]
		private bool 			_clampVerticalRotation = true;

		private Quaternion 		_originalRot;
	
		private Vector3 		_vCurPos = Vector3.zero;


		private float yRot;
		private float xRot;

		public Quaternion OriginalRot { get { return _originalRot; } }

		private Animation 		_animation;

		[System.Serializable]
		public class DebugValue
		{
			[ShowOnly]
			public bool _posFixed;
		}

		[SerializeField]
		DebugValue				_debugValue = new DebugValue();

		public override void Start()
		{ 
			base.Start();
			
			additionalPos = Vector3.zero;
			additionalRot = Quaternion.identity;

			// A child named DefaultPos under the target, if present, supplies the follow offset
			// and the pitch added in LateUpdate.
			Transform defaultPos = Utility.SearchHierarchyForTransform ( pTarget.transform, (string)"DefaultPos" );
			
			if ( defaultPos != null )
			{
				_vDefaultPos = defaultPos.localPosition;
				_fDefalutPitch = defaultPos.localEulerAngles.x;
			}
			
			_originalPos = transform.position;
			_originalRot = m_CameraTargetRot;
			
			_vCurPos = _vDefaultPos;

			_debugValue._posFixed = false;
			
			CameraUpdate();
		}


		void FixedUpdate()
		{
			if ( TSingleton< GameEnviroment >.instance.isPauseGame )
				return;

			if ( GameManager.instance._isCutScenePlaying )
				return;
			
			if ( Adjust )
				return;

			ProcessInput();
			
			if ( InGameUI.crosshairUI != null && InGameUI.crosshairUI.isActiveAndEnabled && InGameUI.crosshairUI.IsAimAssistStatus )
				ToAimAssist( InGameUI.crosshairUI.Direction );
			else
				CameraUpdate();
		}

		public override void Zero()
		{
			base.Zero();


			if ( InGameUI.crosshairUI != null && InGameUI.crosshairUI.gameObject.activeSelf == false )
				InGameUI.crosshairUI.gameObject.SetActive( true );

			m_CameraTargetRot.x = 0f;

			float lean = UnityEngine.Input.acceleration.z;
			if ( GameManager.instance.InversionOfControl )
				lean *= -1f;
		}


				private void CameraUpdate()
		{
				// The camera Animation plays during normal follow and is stopped by ToAimAssist.
				if ( _animation == null )
					_animation = Camera.main.GetComponent< Animation >();

				if ( _animation != null && false == _animation.isPlaying )
					_animation.Play();

			Quaternion targetRot = m_CameraTargetRot;

			// With smooth set, the rotation moves only part of the way each step, with t equal to
			// smoothTime times the fixed step.
			if ( smooth )
				targetRot = Quaternion.Slerp( _originalRot, m_CameraTargetRot, smoothTime * Time.fixedDeltaTime );
			
			
			Vector3 rot = targetRot.eulerAngles;
			rot.z = 0f;
			
			_originalRot = Quaternion.Euler( rot );

			Quaternion q = Quaternion.Euler( rot.x, rot.y, 0f );



			float ydelta = 0f;
			float yy = 0f;
			float xdelta = 0f;

			// The offset eases 10% per fixed step toward the default, in a frame turned by the
			// camera's pitch and yaw. A default of (0, 2, -5) with no rotation puts the camera 2
			// up and 5 behind the target.
			_vCurPos.x = Mathf.Lerp( _vCurPos.x, _vDefaultPos.x + xdelta, 0.1f );
			_vCurPos.y = Mathf.Lerp( _vCurPos.y, _vDefaultPos.y + yy, 0.1f );
			_vCurPos.z = Mathf.Lerp( _vCurPos.z, _vDefaultPos.z + ydelta, 0.1f );

			if ( pTarget == null )
				return;

			Vector3 final = pTarget.transform.position;

			final += q * Vector3.right * _vCurPos.x;
			final += q * Vector3.up * _vCurPos.y;
			final += q * Vector3.forward * _vCurPos.z;

			_addMovePos = AddMovePos();

			final	= final + _addMovePos;

			Vector3 prevCamPos = transform.position;
			Vector3 crasPos;
			
			// The ray runs from where the camera is now to the new spot, so the check covers this
			// step's path.
			if( CheckGround( prevCamPos, final, out crasPos ) )
			{
				final = crasPos;
				_debugValue._posFixed = true;
			}
			else
			{
				_debugValue._posFixed = false;
			}



			_originalPos = final;
		}

		private Vector3		_prevTargetPos;
		
		Vector3 targetVec;
		
		Vector3 _addMovePos;
		/// <summary>
		/// Adds a lead toward where the target is moving. The target's per-step motion is
		/// normalized and scaled to 3 units, and the lead eases toward that at twice the fixed
		/// step, which is 4% per step at 0.02 s. A still target gives a zero vector, so the lead
		/// fades. A zero _prevTargetPos means unset, which Clear restores.
		/// </summary>
		Vector3 AddMovePos()
		{
			Vector3 addPos = Vector3.zero;

			if ( pTarget != null )
			{
				if ( _prevTargetPos == Vector3.zero )
					_prevTargetPos = pTarget.transform.position;
				
				targetVec = pTarget.transform.position - _prevTargetPos;
				targetVec.Normalize();
				targetVec *= 3f;
				
				
				addPos = Vector3.Lerp ( _addMovePos, targetVec, Time.fixedDeltaTime * 2f );
				_prevTargetPos = pTarget.transform.position;
			}

			return addPos;
		}


		void LateUpdate()
		{
			if ( GameManager.instance._isCutScenePlaying )
				return;

			transform.position = _originalPos + additionalPos;

			// The default pitch is applied after the offsets, which is why ToAimAssist subtracts
			// it from its target rotation.
			transform.rotation = ( _originalRot * additionalRot ) * Quaternion.Euler( _fDefalutPitch, 0f, 0f );
			

			
			additionalPos = Vector3.zero;
			additionalRot = Quaternion.identity;
		}


		public void ToAimAssist( Vector3 vDir )
		{
			if ( pTarget == null )
				return;

			if ( InGameUI.crosshairUI == null )
				return;

			if ( _animation == null )
				_animation = Camera.main.GetComponent< Animation >();

			if ( _animation != null && true == _animation.isPlaying )
				_animation.Stop();

			Quaternion rot = new Quaternion ();
			
			rot.SetLookRotation ( vDir );
			rot *= Quaternion.Euler ( -_fDefalutPitch + InGameUI.crosshairUI.CameraToRayAngle , 0, 0 );
			
			Quaternion sRot = Quaternion.Slerp ( _originalRot, rot, AimAssistToRotateSpeedRev * Time.fixedDeltaTime );
			Vector3 cameraAngles = sRot.eulerAngles;
			cameraAngles.z = 0f;
			_originalRot = Quaternion.Euler ( cameraAngles );
			
			Quaternion q = Quaternion.Euler ( cameraAngles.x , cameraAngles.y, 0f );

			_vCurPos.x = Mathf.Lerp( _vCurPos.x, _vDefaultPos.x, 0.1f );
			_vCurPos.y = Mathf.Lerp( _vCurPos.y, _vDefaultPos.y, 0.1f );
			_vCurPos.z = Mathf.Lerp( _vCurPos.z, _vDefaultPos.z, 0.1f );

			Vector3 pos = pTarget.transform.position;

			pos += q * Vector3.right * _vCurPos.x;
			pos += q * Vector3.up * _vCurPos.y;
			pos += q * Vector3.forward * _vCurPos.z;

			_addMovePos = AddMovePos();

			_originalPos = pos + _addMovePos;
			// Copied back so manual input continues from the assisted orientation.
			m_CameraTargetRot = _originalRot;
		}
		
		private bool CheckGround( Vector3 start, Vector3 end, out Vector3 crashPos )
		{
			crashPos = end;
			
			Vector3	delta = end - start;
			
			//!NOTE: 같은 지점인데?
			if ( delta.sqrMagnitude == 0.0f )
				return false;
				
			Ray ray = new Ray( start , (end-start).normalized );
			
			
			RaycastHit hit;

			// Only the first hit is examined, and it counts only on the Terrain or Water layer.
			// Any other collider leaves the position unchanged.
			if ( Physics.Raycast( ray, out hit, delta.magnitude ) )
			{
				//!NOTE: 중간부분에 장애물이 있다
				if ( hit.collider.gameObject.layer == LayerMask.NameToLayer( "Terrain" ) || hit.collider.gameObject.layer == LayerMask.NameToLayer( "Water" ) )  
				{
					crashPos = hit.point;

					return true;
				}
			}
			
			return false ;
		}

		void ProcessInput()
		{
			yRot = yAngle;
			xRot = xAngle;
			
			
			
			if ( IsAimTarget() )
			{
				yRot *= AssistSensitivity;
				xRot *= AssistSensitivity;
			}
			
			// The deadzone is tested after the aim-assist scaling but before the axis sensitivity.
			// Vertical input pitches opposite to its sign.
			if ( Mathf.Abs ( xRot ) > deadzone )
			{
				xRot *= VerticalSensitivity;
				m_CameraTargetRot *= Quaternion.Euler ( -xRot, 0f, 0f );
			}
			
			if ( Mathf.Abs ( yRot ) > deadzone )
			{
				yRot *= HorizontalSensitivity;
				m_CameraTargetRot *= Quaternion.Euler ( 0f, yRot, 0f );
			}
			
			if ( _clampVerticalRotation )
				m_CameraTargetRot = ClampRotationAroundXAxis ( m_CameraTargetRot );
			
			
			
			
			// Rebuilding the rotation from its forward vector with the default up removes the roll
			// that successive local turns build up.
			Vector3 rotVec = m_CameraTargetRot * Vector3.forward;
			m_CameraTargetRot.SetLookRotation( rotVec );
		}


		public override void Clear()
		{
			base.Clear();
			_prevTargetPos = Vector3.zero;
		}
	}
}
