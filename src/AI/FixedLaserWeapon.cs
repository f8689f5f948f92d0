/*
 * A turret laser runs through an aim, lock-on, fire and reload cycle held in the shared _state
 * field. UpdateAim tracks the enemy and moves to eLockOn once the shot is in angle and CanFire
 * allows it. UpdateLockOn keeps tracking until the prewarm time has built up, then hides the
 * effect and moves to eFire. Fire launches one projectile along the current muzzle's forward axis
 * and rotates through the muzzle slots. UpdateReLoad returns the weapon to eReady when the reload
 * cooldown is over.
 */
namespace TELRATO.AI
{
    public class FixedLaserWeapon : AIWeapon
    {
        public FixedLaserWeapon() : base() { }


        /// <summary>
        /// Hides the aiming effect on top of the base reset, so a reused weapon does not start with
        /// the beam showing.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            VisibleEffect(false);
        }


        /// <summary>
        /// The effect must be created here, before UpdateAim calls VisibleEffect on it. The stored
        /// prewarm duration is the lock-on time that UpdateLockOn waits for.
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
        /// With no enemy or no transform, the beam is hidden and the state drops back to eReady.
        /// Otherwise the turret turns toward the enemy, and the beam shows only while the enemy is
        /// inside range and the attack cone.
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

            // Both the cone test and CanFire must pass. Lock-on then starts from a zeroed timer,
            // so an earlier, interrupted lock gives no head start.
            if (CanFire() && inAngle)
            {
                _state      = ETrackingState.eLockOn;
                _lockOnTimer= 0;
            }
        }


        /// <summary>
        /// Losing the target at any point during lock-on cancels it back to eReady.
        /// </summary>
        public override void    UpdateLockOn()
        {
            if(_weaponBase.target == null || _weaponBase.target.transform == null)
            {
                VisibleEffect(false);
                _state = ETrackingState.eReady;
                return;
            }

            // The timer adds Time.deltaTime each frame. For example, a prewarm of 1.5 s at 60 fps
            // reaches eFire after about 90 frames of tracking.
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
        /// The shot always goes along the muzzle's forward axis, with no prediction, so it hits
        /// only as well as the turret has aimed. It returns false when the fire interval blocks the
        /// shot.
        /// </summary>
        public override bool    Fire()
        {
            base.Fire();

            //Limit time of attack in each of gun.
            float dur = _weaponBase.weaponBaseData._fFireTimeInterval;
            // The interval only limits shots after the first one of a magazine. With an interval
            // of 0.2 s, an elapsed time of 0.1 s and zero rounds fired, the shot still goes.
            if(_elapsedTime < dur && _curFiredAmmoCount > 0)
            {
                return false;
            }
            _elapsedTime = 0.0f;

            UnityEngine.GameObject prefab   = Singleton<ResourceManager>.instance.LoadResource<UnityEngine.GameObject>(_weaponBase.ammoData._strResourcePath, true, true);
            Projectile proj                 = ProjectileFactory.CreateProjectile(prefab, _weaponBase.weaponBaseData, _weaponBase.agent.Owner.teamEnum);

            UnityEngine.Vector3 direction   = _weaponBase.GetMuzzleForward(_curFireSlot);
            UnityEngine.Transform target    = _weaponBase.target != null ? _weaponBase.target.transform : null;
            // When _bFx is false, the projectile shows its FX only while _fxElapsedTime is below
            // _fFXTime. That timer is reset to zero after every shot.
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

            // A total ammo count of 0 means the magazine never runs out. With a count of 5, the
            // fifth shot resets the counter and starts a reload that lasts at least 0.5 s, even
            // when the table gives 0.2 s.
            if (_weaponBase.weaponBaseData._iAmmoTotalCount != 0)
            {
                if (++_curFiredAmmoCount >= _weaponBase.weaponBaseData._iAmmoTotalCount)
                {
                    _curFiredAmmoCount    = 0;
                    _reloadCoolTime	      = UnityEngine.Mathf.Max(0.5f, _weaponBase.weaponBaseData._fReloadCoolTime);
                    _reloading            = true;
                }
            }

            proj.ResetEffect();
            // The flash uses the slot that just fired, so it has to play before the slot index
            // moves on. With three slots the order is 0, 1, 2, 0.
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
        /// The reload is over once _reloadTimer reaches _reloadCoolTime. All reload values are then
        /// cleared, so CanFire's reload check passes again. Until then the turret keeps tracking
        /// any enemy.
        /// </summary>
        public override void UpdateReLoad()
        {
            if(_reloadTimer >= _reloadCoolTime)
            {
                _reloading        = false;
                _reloadTimer      = 0.0f;
                _reloadCoolTime   = 0.0f;
                _state = ETrackingState.eReady;
            }
            else
            {
                if(_weaponBase.target != null)
                {
                    _targetPos = _weaponBase.target.transform.position;
                    AimTo(_targetPos);
                }
            }
        }

        /// <summary>
        /// Fails when there are no slots, when the current muzzle is missing or lies past the list,
        /// while the reload is running, or when the fire interval has not yet passed since the last
        /// shot.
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
