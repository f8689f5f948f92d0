/*
 * Turns the player's input into movement commands for their ship and drives its animation and
 * boost effects. Analogue and TouchUpDown pass directional input to the Movement component, and
 * SwipeMoveTargetValue sets target speeds. UpdateAnimation feeds normalized speeds to the Animator
 * and keeps a hyperspace effect in front of the camera. SetUseBoost acts only when the boost state
 * changes: it notifies the movement, plays the camera boost and shake effects, and toggles the
 * hyperspace effect. Start registers AnimCallback as the movement's death action and loads that
 * effect.
 */
namespace TELRATO
{
    using UnityEngine;

	/// <summary>
	/// Unity adds a ShipRotator to the same GameObject whenever this component is added.
	/// </summary>
	[RequireComponent(typeof(ShipRotator))]
	public class UserController : Controller
    {
		#region member variable
        public float _fAccelation = 10.0f;                  // 가속
        public float _fDecelation = 5.0f;                   // 감속

        public float _fSwifeRatio = 1.0f;                   // 스와이프 비율
        
        private float _fVelocityZ;
        private float _fVelocityX;
        /// <summary>
        /// Last applied boost state; SetUseBoost compares against it so effects fire only on a
        /// change.
        /// </summary>
        private bool _bUseBoost = false;

        /// <summary>
        /// Cached in Start. It is null when the current camera is not a NormalCamera, which turns
        /// off the boost camera effects and the hyperspace positioning.
        /// </summary>
        private NormalCamera _normalCamera;

		// 파일럿 씬 하이퍼스페이스 이펙트
		private GameObject _hyperSpaceFxObj;
		private ParticleSystem[] _hyperSpaceParticle;
		#endregion


		#region Override Function
		// Use this for initialization
		public override void Start()
        {
            base.Start();

            // The cast requires this object's Movement to be a UserMovement; any other type throws
            // InvalidCastException.
            if (_pMovement != null)
			{
				((UserMovement)_pMovement).DeathAction = AnimCallback;
			}
            _normalCamera = CameraManager._Instance.CurrentCamera as NormalCamera;

			InitHyperSpaceFx();
        }
		#endregion



		#region Function
		public void Analogue(Vector2 MOVEDIRECTION)
        {
            // Movement input is ignored while the adjust UI is active and enabled.
            if (InGameUI.adjustUI != null && InGameUI.adjustUI.isActiveAndEnabled == true)
            {
                return;
            }

            SetHMoveToSubComponent(MOVEDIRECTION.x, MOVEDIRECTION.y);

            // 이동중인지 판단
            if (_pMovement != null)            
			{
				((UserMovement)_pMovement).AnalogMove(MOVEDIRECTION);
			}
					

            //전진후진 감속예측을 위해 Z축 기준의 감속을 모든 조건에서 항시 체크함.
            if (_pMovement != null)
            {
                // Each zero axis stops its own motion, so releasing only the stick's X keeps
                // forward motion running.
                if (MOVEDIRECTION.y == 0)
                {
                    _pMovement.MoveNoneFB();
                }

                if (MOVEDIRECTION.x == 0)
                {
                    _pMovement.MoveNoneLR();
                }

                //상하는 아날로그가 아닌 스와이프형태를 유지함으로 값이 0일때만 체크하면 됨.
                if (Mathf.Abs(_pMovement._fTargetVerticalSpeed) <= 0)
                {
                    _pMovement.MoveNoneUD();
                }
                else
                {
                    _pMovement.UpdateTargetVerticalSpeed();
                }
            }
        }

        public void TouchUpDown(Vector2 MOVEDIRECTION)
        {
            if (_pMovement == null) return;

            // A zero y issues no move, but the value still reaches SetVMoveToSubComponent.
            if (MOVEDIRECTION.y > 0)
            {
                _pMovement.MoveUp();
            }
            else if (MOVEDIRECTION.y < 0)
            {
                _pMovement.MoveDown();
            }

            SetVMoveToSubComponent(MOVEDIRECTION.y);
        }

        public override void UpdateAnimation()
        {
            if (_pMovement == null)
            {
                return;
            }
            // Speeds are divided by their maxima and clamped to [-1, 1] for the Animator. For
            // example, a speed of 15 with a maximum of 10 gives 1.5, which is clamped to 1.
            _fVelocityZ = (float)(_pMovement._fCurSpeed / _pMovement._fCurMaxVelocity);
            _fVelocityX = (float)(_pMovement._fCurSideSpeed / _pMovement._Property._fHorizontalMoveMaxSpeed);
            

            _fVelocityZ = Mathf.Clamp(_fVelocityZ, -1.0f, 1.0f);
            _fVelocityX = Mathf.Clamp(_fVelocityX, -1.0f, 1.0f);

            // The parameters are set only when an Animator with a controller exists.
            if (_animator != null && _animator.runtimeAnimatorController != null)
            {
                _animator.SetFloat("Y", _fVelocityZ);
                _animator.SetFloat("X", _fVelocityX);
            }
			UpdateHyperSpaceFx();
        }

        public override void SetUseBoost(bool BBOOSTON)
        {
            if (_pMovement != null)
            {
                // Only a change of the boost state reaches the movement.
                if (BBOOSTON != _bUseBoost) _pMovement.OnBoost(BBOOSTON);
            }

            // A repeated call with an unchanged state returns here, so effects and the stored
            // state stay as they are.
            if (BBOOSTON == _bUseBoost)
            {
                return;
            }            

            if (_normalCamera != null)
            {
                // The general boost effect plays both when boost turns on and when it turns off.
                _normalCamera.PlayEffect(_normalCamera.EffectBoost);
                if (BBOOSTON)
                {
                    _normalCamera.PlayEffect(_normalCamera.EffectBoostShake);
                    _normalCamera.PlayEffect(_normalCamera.EffectBoostShakeLoop);
                    
                    CameraEffectImp effect = _normalCamera.GetComponent<CameraEffectImp>();
                    if (effect)
                    {
                        CameraShakeEffect shakeeff = (CameraShakeEffect)effect.GetCameraEffect(_normalCamera.EffectBoostShake, ECameraEffectType.Shake);
                        if (shakeeff != null)
                        {
                            // The engine manager sets itself on the base engineMgr property.
                            shakeeff.Shakedecay = engineMgr.PowerAmount;
                            // engineMgr must already be assigned before boost turns on, because
                            // both values are read from it.
                            shakeeff.DecreaseMaxTime = engineMgr.curboostpower;
                            shakeeff.ShakeType = EShakeEffectType.DecreaseTime;
                        }

                        CameraShakeEffect shakeEffLoop = (CameraShakeEffect)effect.GetCameraEffect(_normalCamera.EffectBoostShakeLoop, ECameraEffectType.Shake);
                        if (shakeEffLoop != null)
                        {
                            // The loop shake runs until StopEffect ends it when boost turns off.
                            shakeEffLoop.ShakeType = EShakeEffectType.Loop;
                        }
                    }
                    
                    PlayHyperSpaceFx();
                }
                else
                {
                    // Turning boost off stops both shakes and hides the hyperspace effect.
                    _normalCamera.StopEffect(_normalCamera.EffectBoostShake);
                    _normalCamera.StopEffect(_normalCamera.EffectBoostShakeLoop);
                    StopHyperSpaceFx();
                }
            }
            _bUseBoost = BBOOSTON;
        }
		#endregion

        public Animator AnimationController { get { return _animator; } }

        void SetHMoveToSubComponent(float xAxis, float zAxis)
        {
        }

        void SetVMoveToSubComponent(float yAxis)
        {
        }

        public override void SwipeMoveTargetValue(ESwipeType type, float fRatio)
        {
            switch (type)
            {
                case ESwipeType.Vertical:
                    {
                        // _pMovement must be present here; vertical and horizontal swipes set
                        // their own target speeds from the ratio.
                        _pMovement.SetVericalSpeed(fRatio);
                    }
                    break;
                case ESwipeType.Horizontal:
                    {
						_pMovement.SetHorizontalSpeed(fRatio);
					}
                    break;
            }
        }

		// 하이퍼스페이스 이펙트 초기화
		public virtual void InitHyperSpaceFx()
		{
			// 프리팹 로드
			_hyperSpaceFxObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("fx_BoosterCamFx", true, true);
			// The effect is loaded once in Start, parented to this ship and kept hidden until
			// boost turns on.
			if(_hyperSpaceFxObj != null)
			{
				_hyperSpaceFxObj.transform.SetParent(this.transform);
				_hyperSpaceFxObj.transform.position = this.transform.position;

				// The child particle systems are cached so play and stop can loop over them
				// without searching again.
				_hyperSpaceParticle = _hyperSpaceFxObj.transform.GetComponentsInChildren<ParticleSystem>();

				if(_hyperSpaceFxObj.gameObject.activeSelf == true)
				{
					_hyperSpaceFxObj.gameObject.SetActive(false);
				}
			}
		}
		 
		// 하이퍼스페이스 이펙트 시작
		public virtual void PlayHyperSpaceFx()
		{
			if(_hyperSpaceFxObj == null)
			{
				return;
			}

			if(_hyperSpaceFxObj.gameObject.activeSelf == false)
			{
				// The effect object is activated before its particles are handled.
				_hyperSpaceFxObj.gameObject.SetActive(true);
			}

			// 자식파티클 플레이
			for(int i = 0; i < _hyperSpaceParticle.Length; ++i)
			{
				if(_hyperSpaceParticle[i].isPlaying == false)
				{
					_hyperSpaceParticle[i].Stop();
					_hyperSpaceParticle[i].Clear();
				}
				else
				{
					_hyperSpaceParticle[i].Play();
				}
			}
		}

		// 하이퍼스페이스 이펙트 정지
		public virtual void StopHyperSpaceFx()
		{
			if(_hyperSpaceFxObj == null)
			{
				return;
			}

			if(_hyperSpaceFxObj.gameObject.activeSelf == true)
			{
				// Playing particles are stopped and cleared before the object is hidden, so no
				// leftover particles show on the next boost.
				for(int i = 0; i < _hyperSpaceParticle.Length; ++i)
				{
					if(_hyperSpaceParticle[i].isPlaying == true)
					{
						_hyperSpaceParticle[i].Stop();
						_hyperSpaceParticle[i].Clear();
					}
				}

				_hyperSpaceFxObj.gameObject.SetActive(false);
			}
		}

		// 하이퍼스페이스 이펙트 갱신(위치)
		public virtual void UpdateHyperSpaceFx()
		{
			if(_hyperSpaceFxObj != null && _normalCamera != null)
			{
				// The effect sits 30 units ahead of the camera along its forward axis and turns
				// with it.
				_hyperSpaceFxObj.transform.position = _normalCamera.transform.position + _normalCamera.transform.forward * 30.0f;
				_hyperSpaceFxObj.transform.rotation = _normalCamera.transform.rotation;
			}
		}

	}
}
