/*
 * An ordinary projectile weapon that fires once per eFire frame and then goes straight to eReLoad.
 * Its shot direction either leads a moving target or points straight from the muzzle to the cached
 * target position. Initialize reads a shared accuracy value and the ammo record that the lead
 * calculation needs. PredictedFire and AccuracyCalc together turn a lead point into a muzzle
 * rotation, adding random angular error.
 */
using UnityEngine;
using System;
using TELRATO;

namespace TELRATO.AI
{
	public class NormalWeapon : AIWeapon
	{
		//---------------------------------------------------------------------
		AmmoData _ammodata;
		/// <summary>
		/// An accuracy of 1 means no random aim error. It stays at 1 if the constant table has no
		/// row.
		/// </summary>
		float _accuracy = 1.0f;
        //---------------------------------------------------------------------

        public NormalWeapon() : base() {}

		//---------------------------------------------------------------------
		//초기화 관련 코드(프레임당 호출 아님)
		//---------------------------------------------------------------------
		public override void Initialize(AIWeaponBase weaponBase)
		{
			base.Initialize(weaponBase);

			// The accuracy comes from the shared PVP AI constant data, not from per-weapon data.
			PVPAIConstance ct = Singleton<TableManager>.instance.pvpAIConstance.GetData();

			if (ct != null)
			{
				_accuracy = ct.PredictFireAccuracy;
			}

			// The launch velocity on this record sets the projectile flight time in PredictedFire.
			// A null result turns prediction off.
			_ammodata = Singleton<TableManager>.instance.ammomanager.FindIndex(_weaponBase.ammoData._iAmmoSetIndex);
		}
		

		//---------------------------------------------------------------------
		//프레임별 호출 코드
		//---------------------------------------------------------------------
		override public void UpdateFire()
		{
			// Fire's result is ignored, so the weapon always moves to eReLoad after one attempt.
			Fire();

			_state = ETrackingState.eReLoad;
		}


		override public bool Fire()
		{
			base.Fire();

			// Unlike the laser weapons, no interval check comes first. Timing is left to the state
			// flow.
			_elapsedTime  = 0;

			//	Making Projectile
			GameObject prefab = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_weaponBase.ammoData._strResourcePath, true, true);
			Projectile proj = ProjectileFactory.CreateProjectile(prefab, _weaponBase.weaponBaseData, _weaponBase.agent.Owner.teamEnum);

			Vector3 shootDir                = _weaponBase.GetMuzzleForward(_curFireSlot);
			// Lead prediction needs both the agent flag and a live target. Otherwise the shot aims
			// directly at _targetPos.
			if (_weaponBase.agent.PredictFire == true && _weaponBase.target != null)
			{
				shootDir                    = PredictedFire();
			}
			else
			{
				shootDir = _targetPos - _weaponBase.GetMuzzlePosition(_curFireSlot);
			}

			Transform target = _weaponBase.target != null ? _weaponBase.target.transform : null;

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
						,shootDir.normalized	
						,true
						,0
						,0, target);


			//	총기 Ammocount 또는 총기를 장전했는지, 한번 체크한다.
			if (_weaponBase.weaponBaseData._iAmmoTotalCount != 0)
			{
				// A total ammo count of 0 means unlimited rounds. Reaching the total resets the
				// count and starts a reload of at least 0.5 s.
				if (++_curFiredAmmoCount >= _weaponBase.weaponBaseData._iAmmoTotalCount)
				{
					_curFiredAmmoCount = 0;
					_reloadCoolTime = Mathf.Max(0.5f, _weaponBase.weaponBaseData._fReloadCoolTime);
					_reloading = true;
				}
			}

			proj.ResetEffect();
			_weaponBase.PlayMuzzleflash(_curFireSlot);

			//	Rotate socket
			if (_curFireSlot + 1 < _maxFireSlot)
				_curFireSlot++;
			else
				_curFireSlot = 0;

			if (_meshAnimClips != null)
				_meshAnimClips.Play("Take 001");

			return true;
		}


        /// <summary>
        /// Flight time is distance divided by launch velocity. At 100 units and a velocity of 50
        /// that is 2 s, so a target moving (10,0,0) per second is led 20 units. The muzzle forward
        /// is then turned toward the lead point, about the axis perpendicular to both, by the angle
        /// between them plus jitter.
        /// </summary>
        public override Vector3 PredictedFire()
        {
            Vector3 muzeelPos       = _weaponBase.GetMuzzlePosition(_curFireSlot);
            float distance          = Vector3.Distance(_targetPos, muzeelPos);

            if (_ammodata == null)
            {
                return _targetPos - _weaponBase.GetMuzzlePosition(_curFireSlot);
            }

            float time              = distance / _ammodata._fLaunchMaxVelocity;
            Vector3 predictedPos    = _targetPos + _weaponBase.target.GetVelocity() * time;
            Vector3 direction       = (predictedPos - muzeelPos).normalized;
            
            Vector3 forward         = _weaponBase.GetMuzzleForward(_curFireSlot);
            float angle             = Vector3.Angle(forward, direction);
            angle                   += AccuracyCalc(angle);

            Vector3 cross           = Vector3.Cross(forward, direction);
            Quaternion dirQuation   = Quaternion.AngleAxis(angle, cross);

            return dirQuation * forward;
        }


        /// <summary>
        /// The jitter grows with the needed turn. At accuracy 0.8 and a 10° angle it is a random
        /// value between -2° and 2°.
        /// </summary>
        private float AccuracyCalc(float fAngle)
        {
            float cAngle = 0.0f;
            if (_accuracy < 1.0f)
            {
                float angle = fAngle * (1.0f - _accuracy);
                cAngle = UnityEngine.Random.Range(-angle, angle);
            }
            return cAngle;
        }
    }
}
