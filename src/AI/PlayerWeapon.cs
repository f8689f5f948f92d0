/*
 * The player's weapon fires one projectile from the current muzzle straight at the cached target
 * position, with no lead, no interval check and no accuracy jitter. Ammo counting, reload start,
 * FX, the muzzle flash and slot rotation follow the same steps as the other weapon actions.
 */
using UnityEngine;
using TELRATO;

namespace TELRATO.AI
{
	public class PlayerWeapon : AIWeapon
	{                
        public PlayerWeapon() : base() {}

        override public bool Fire()
		{
			base.Fire();

			// The elapsed time is reset without any interval gate, so the caller decides how often
			// Fire runs.
			_elapsedTime  = 0;

			//	Making Projectile
			GameObject prefab = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_weaponBase.ammoData._strResourcePath, true, true);
			Projectile proj = ProjectileFactory.CreateProjectile(prefab, _weaponBase.weaponBaseData, _weaponBase.agent.Owner.teamEnum);

			// The direction is normalized before it reaches OnFire. A target position equal to the
			// muzzle position would leave it as a zero vector.
			Vector3 shootDir                = _targetPos - _weaponBase.GetMuzzlePosition(_curFireSlot);
			Transform target                = _weaponBase.target != null ? _weaponBase.target.transform : null;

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
				// A total of 0 turns off magazine limits. Otherwise the last round resets the
				// count and sets a reload of at least 0.5 s.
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

			// The fire animation plays only when a mesh animation component was found.
			if (_meshAnimClips != null)
				_meshAnimClips.Play("Take 001");

			return true;
		}
    }
}
