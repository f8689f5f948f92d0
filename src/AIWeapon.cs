/*
 * Runs one AI weapon as a per-frame state machine. Update adds the frame time to the elapsed
 * timers, runs the handler for the current ETrackingState, then advances the reload cooldown. A
 * target moves the weapon from ready to aim, where it turns toward the target until CanFire
 * passes, then through lock-on to fire. Once _reloading is set, the reload state either hands
 * control to WeaponSelectCallback or waits out the cooldown before returning to ready. Start arms
 * the weapon with a slot count, Stop disarms it, and Fire, AimTo and the state handlers are
 * virtual.
 */
namespace TELRATO
{
	using System;
	using UnityEngine;
	using AI;

	public class AIWeapon
	{
		public enum ETrackingState
		{
			eNone = 0,
			eReady,
			eAim,
			eLockOn,
			eFire,
			eReLoad,
		}

		protected AIWeaponBase _weaponBase;

		protected bool _reloading;

		protected Animation _meshAnimClips;

		// 무장 발사중의 슬롯 번호(0~)
		protected int _curFireSlot;
		// 무장 발사할 때의 슬록 합계수
		protected int _maxFireSlot;
		// 이번에 발사/생성한 개수
		protected int _curFiredAmmoCount;
		// 리로드 쿨타임
		protected float _reloadCoolTime;
		// 리로드 타이머
		protected float _reloadTimer;
		// 록 시간
		protected float _lockOnTimer;
		// 경과시간
		protected float _elapsedTime;

		protected float _fxElapsedTime;

		private float _cachedDeltaTime;

		public System.Action WeaponSelectCallback;

		protected ETrackingState _state;

		protected GameObject _objEffect;

		protected ParticleSystem _particle;

		protected float _prewarmDuration;

		protected Vector3 _targetPos = Vector3.zero;

		public bool isReloading
		{
			get { return this._reloading; }
		}

		public EWeaponType getType
		{
            get;
            protected set;
		}

		public ETrackingState TrackingState
		{
			get { return _state; }
		}

		public virtual void Initialize(AIWeaponBase weaponBase)
		{
			_weaponBase = weaponBase;
			// Taken from the agent's child hierarchy, so it is null when no child has an Animation
			// component.
			_meshAnimClips = _weaponBase.agent.GetComponentInChildren<Animation>();
			_reloading = false;
			_state = ETrackingState.eNone;
		}

		public virtual void Reset()
		{
			_reloading = false;
			_state = ETrackingState.eNone;
			_curFireSlot = 0;
			_maxFireSlot = 0;
			_curFiredAmmoCount = 0;
		}

		public virtual void Start(AttackProperty attkProp, int maxFireSlot)
		{
			_state = ETrackingState.eReady;
			_curFireSlot = 0;
			_maxFireSlot = maxFireSlot;
			_curFiredAmmoCount = 0;

			_reloading = false;
		}

		public virtual void Stop()
		{
			_reloading = false;
			_state = ETrackingState.eNone;
			// Unlike Reset, Stop also drops the callback, so a later reload goes to the cooldown
			// branch of UpdateReLoad.
			WeaponSelectCallback = null;
			_curFireSlot = 0;
			_maxFireSlot = 0;
			_curFiredAmmoCount = 0;
		}

		public virtual void Update()
		{
			//이번 업데이트에서 "이전 프레임에서 경과 시간"을 구해 둔다
			_cachedDeltaTime =  UnityEngine.Time.deltaTime;

			_elapsedTime += _cachedDeltaTime;
			_fxElapsedTime += _cachedDeltaTime;

			// Only one handler runs per call, so each transition takes effect on the next Update.
			// From ready with a target in view, Fire first runs on the fourth Update: ready, aim,
			// lock-on, fire.
			switch (_state)
			{
				case ETrackingState.eNone:
					break;

				case ETrackingState.eReady:
					UpdateReady();
					break;

				case ETrackingState.eAim:
					UpdateAim();
					break;

				case ETrackingState.eLockOn:
					UpdateLockOn();
					break;

				case ETrackingState.eFire:
					UpdateFire();
					break;

				case ETrackingState.eReLoad:
					UpdateReLoad();
					break;
			}

			// The cooldown advances only while _reloadCoolTime is nonzero. A 2-second cooldown at
			// 60 frames per second takes about 120 Updates. After that the cooldown is zeroed, so
			// the reload check in CanFire passes.
			if (_reloadCoolTime != 0f)
			{
				if (_reloadTimer >= _reloadCoolTime)
				{
					_reloadCoolTime = 0f;
				}
				else
				{
					_reloadTimer += UnityEngine.Time.deltaTime;
				}
			}
		}

		public virtual void UpdateReady()
		{
			if (_weaponBase.target != null)
			{
				_state = ETrackingState.eAim;
			}
		}

		public virtual void UpdateAim()
		{
			if(_weaponBase.target == null || _weaponBase.target.transform == null)
            {
				_state = ETrackingState.eReady;
				return;
            }

			// Stored before CanFire so that its angle check uses this frame's target position.
			_targetPos = _weaponBase.target.transform.position;

			AimTo(_targetPos);

			if (CanFire())
			{
				_state = ETrackingState.eLockOn;
			}
		}

		public virtual void UpdateLockOn()
		{
			if (_weaponBase.target == null || _weaponBase.target.transform == null)
			{
				_state = ETrackingState.eReady;
				return;
			}

			// Checks once more that the target still exists, then fires on the next Update.
			_state = ETrackingState.eFire;
		}

		public virtual void UpdateFire()
		{
			Fire();

			if (_reloading)
			{
				_state = ETrackingState.eReLoad;
			}
		}

		public virtual void UpdateReLoad()
		{
			if (_reloading && WeaponSelectCallback != null)
			{
				// The callback may restart this weapon, since Start sets eReady, or it may select
				// another weapon. Any state other than eReady afterwards parks this weapon in
				// eNone.
				WeaponSelectCallback();

				if (_state != ETrackingState.eReady)
                {
					_state = ETrackingState.eNone;
				}

				_reloadTimer = 0f;
			}
			else if (_reloadTimer >= _reloadCoolTime)
			{
				_reloading = false;
				_reloadTimer = 0f;
				_reloadCoolTime = 0f;

				_state = ETrackingState.eReady;
			}
		}

		public virtual bool CanFire()
		{
			// Firing is blocked by any of these: no slots, no muzzle for the current slot, an
			// unfinished reload cooldown, less elapsed time than the weapon's fire interval, or a
			// target outside the firing angle.
			if (0 >= _maxFireSlot)
			{
				return false;
			}

			if (!_weaponBase.HasMuzzleSlot(_curFireSlot))
			{
				return false;
			}

			if (_reloadTimer < _reloadCoolTime)
			{
				return false;
			}

			if (_elapsedTime < _weaponBase.weaponBaseData._fFireTimeInterval)
			{
				return false;
			}

			//발사각 만족 체크
			if (!_weaponBase.IsInAngleToFire(_targetPos))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// In the base class, Fire does nothing and returns true, and PredictedFire returns the
		/// zero vector.
		/// </summary>
		public virtual bool Fire()
		{
			return true;
		}

		public virtual Vector3 PredictedFire()
		{
			return Vector3.zero;
		}

		protected void CreateEffect(string effectPath, Transform effectSocket)
		{
			// The effect is loaded on the first call and reused; later calls only re-attach it to
			// the given socket.
			if (_objEffect == null)
			{
				_objEffect = ResourceManager.instance.LoadResource<GameObject>(effectPath, true, true);
			}
			// With a null socket, a newly loaded effect stays unattached and its particle system
			// is not cached.
			if ((effectSocket != null) && (_objEffect != null))
			{
				_objEffect.transform.SetParent(effectSocket);
				_objEffect.transform.localPosition = Vector3.zero;
				_objEffect.transform.rotation = effectSocket.rotation;
				// Attached hidden; VisibleEffect shows it.
				_objEffect.gameObject.SetActive(false);
				_particle = _objEffect.transform.GetComponentInChildren<ParticleSystem>();
			}
		}

		protected void VisibleEffect(bool visible)
		{
			// The active state changes only when it differs, but the particle system is played or
			// stopped on every call.
			if ((_objEffect != null) && (_objEffect.gameObject.activeSelf != visible))
			{
				_objEffect.gameObject.SetActive(visible);
			}

			if (_particle != null)
			{
				if (visible)
				{
					_particle.Play();
				}
				else
				{
					_particle.Stop();
				}
			}
		}

		public virtual void AimTo(Vector3 targetPos)
		{
			_weaponBase.LegacyAimTo(targetPos);
		}

		public bool IsPossibleLaunch
		{
			get
			{
				// Remaining ammo is the total minus the count fired this round. For example, a
				// total of 4 with 4 fired gives 0, so launching is not possible.
				return (_weaponBase.weaponBaseData._iAmmoTotalCount - _curFiredAmmoCount > 0) ? true : false;
			}
		}
	}
}
