/*
 * A laser weapon follows the same eReady, eLockOn and eFire path through _state. It tracks the
 * enemy, shows its beam while the target is in the firing cone, waits out a prewarm lock-on, then
 * fires one projectile along the current muzzle's forward axis. Reloading after a spent magazine
 * is left to the base class's reload handling.
 */
namespace TELRATO.AI
{
	public class LaserWeapon : AIWeapon
	{
		public LaserWeapon() : base() {}


        /// <summary>
        /// The beam effect is hidden on top of the base reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            VisibleEffect(false);
        }


        /// <summary>
        /// CreateEffect has to run before any VisibleEffect call. The prewarm duration sets how
        /// long UpdateLockOn tracks before firing.
        /// </summary>
        public override void    Start(AttackProperty attkProp, int maxFireSlot)
        {
            base.Start(attkProp, maxFireSlot);
            CreateEffect(attkProp.effectPath, attkProp.effectSocket);
            
            _prewarmDuration = attkProp.prewarmDuration;
        }
		
		
		public override void    Stop()
		{
			base.Stop();
			VisibleEffect(false);
		}
	
	
		/// <summary>
		/// A missing enemy or transform hides the beam and returns to eReady. While tracking, the
		/// beam's visibility follows IsInAngleToFire on every frame.
		/// </summary>
		public override void    UpdateAim()
		{
            if (_weaponBase.target == null || _weaponBase.target.transform == null)
            {
                VisibleEffect(false);
                _state = ETrackingState.eReady;
                return;
            }

            _targetPos = _weaponBase.target.transform.position;
            AimTo(_targetPos);
            bool inAngle = _weaponBase.IsInAngleToFire(_targetPos);
            
            VisibleEffect(inAngle);

			// Lock-on needs both the cone test and CanFire, and it restarts its timer from zero.
			if (CanFire() && inAngle)
            {
				_state      = ETrackingState.eLockOn;
				_lockOnTimer= 0;
			}
		}


		public override void    UpdateLockOn()
		{
            if(_weaponBase.target == null || _weaponBase.target.transform == null)
            {
                VisibleEffect(false);
                _state = ETrackingState.eReady;
                return;
            }

			// With a prewarm of 0, the first lock-on frame goes straight to eFire without
			// re-aiming.
			if(_lockOnTimer >= _prewarmDuration)
			{
				VisibleEffect(false);
				_state = ETrackingState.eFire;
			}
            else
            {
                _targetPos = _weaponBase.target.transform.position;
                AimTo(_targetPos);

			    _lockOnTimer += UnityEngine.Time.deltaTime;
            }
		}


		/// <summary>
		/// The projectile direction comes straight from the muzzle's forward vector. A false return
		/// means the fire interval stopped this shot.
		/// </summary>
		public override bool    Fire()
		{
            base.Fire();

            //Limit time of attack in each of gun.
            float dur = _weaponBase.weaponBaseData._fFireTimeInterval;
            // A fresh magazine, with _curFiredAmmoCount at 0, skips the interval check, so the
            // first shot after a reload is never delayed here.
            if(_elapsedTime < dur && _curFiredAmmoCount > 0)
            {
                return false;
            }
            _elapsedTime = 0.0f;

			UnityEngine.GameObject prefab   = Singleton<ResourceManager>.instance.LoadResource<UnityEngine.GameObject>(_weaponBase.ammoData._strResourcePath, true, true);
			Projectile proj					= ProjectileFactory.CreateProjectile(prefab, _weaponBase.weaponBaseData, _weaponBase.agent.Owner.teamEnum);

            UnityEngine.Vector3 direction   = _weaponBase.GetMuzzleForward(_curFireSlot);
            UnityEngine.Transform target    = _weaponBase.target != null ? _weaponBase.target.transform : null;
            if (_weaponBase.ammoData._bFx)
            {
                proj.ShowFX();
            }
            else if (_fxElapsedTime < _weaponBase.ammoData._fFXTime)
            {
                proj.ShowFX();
            }
            _fxElapsedTime = 0.0f;
            

                        proj.OnFire(_weaponBase.weaponBaseData
                    ,_weaponBase.ammoData
                    ,_weaponBase.agent.Owner
                    ,_weaponBase.GetMuzzle(_curFireSlot)
                    ,direction	
                    ,true
                    ,0
                    ,0, target);

            // Zero total ammo turns magazines off. Otherwise the last round resets the count and
            // sets a reload of at least 0.5 s.
            if (_weaponBase.weaponBaseData._iAmmoTotalCount != 0)
            {
                if (++_curFiredAmmoCount >= _weaponBase.weaponBaseData._iAmmoTotalCount)
                {
                    _curFiredAmmoCount    = 0;
                    _reloadCoolTime	      = UnityEngine.Mathf.Max(0.5f, _weaponBase.weaponBaseData._fReloadCoolTime);
                    _reloading            = true;
                }
            }

            // The muzzle flash and the slot rotation below both use _curFireSlot, so the flash has
            // to come first. The slot then wraps to 0 after _maxFireSlot - 1.
            proj.ResetEffect();
            _weaponBase.PlayMuzzleflash(_curFireSlot);

			//Rotate socket
			if (_curFireSlot + 1 < _maxFireSlot)
				_curFireSlot++;
			else
				_curFireSlot = 0;

            if (_meshAnimClips != null)
                _meshAnimClips.Play("Take 001");

            return true;

        }

        /// <summary>
        /// CanFire checks the slot count, whether the current muzzle exists, the reload timer and
        /// the fire interval, in that order.
        /// </summary>
        public override bool CanFire()
        {
            if (_maxFireSlot < 1)
                return false;

            if (!_weaponBase.HasMuzzleSlot(_curFireSlot))
            {
                return false;
            }

            //	Check reloading dummy
            if (_reloadTimer < _reloadCoolTime)
                return false;

            //	Check time
            if (_elapsedTime < _weaponBase.weaponBaseData._fFireTimeInterval)
                return false;

            return true;
        }
    }
}
