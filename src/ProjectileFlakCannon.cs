/*
 * Flies a flak shell in a straight line and bursts it a fixed distance short of its aim point.
 * OnFire runs the base setup, picks an aim point from the target or from full effective range, and
 * stores how far the shell may travel. UpdateEffectiveRange moves the shell until its travelled
 * distance reaches that value, then plays the burst, creates a damage sphere and marks the shell
 * dead.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileFlakCannon : Projectile
    {
        /// <summary>
        /// Distance the shell travels before bursting, set once in OnFire.
        /// </summary>
        private float _EstimatedOfArrival;

        /// <summary>
        /// How far short of the aim point the shell bursts.
        /// </summary>
        public float DefaultRange = 25.0f;

        public override void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit,
            Vector3 vPos, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            base.OnFire(weaponBaseData, ammoData, parentUnit, vPos, vDir, bSocketRight,fAddEffectiveRange, iAddDamageValue, target);

            _projectileType = EProjectileType.Cannon;

            _vStartPos = vPos;

            FireToTarget();

            float dist = Vector3.Distance(_vStartPos, TargetPos);

            // For example, an aim point 100 away with DefaultRange 25 gives a burst after 75
            // units; an aim point closer than 25 gives a negative value, so the shell bursts on
            // its first update.
            _EstimatedOfArrival = dist - DefaultRange;
        }

        void FireToTarget()
        { 
            if (Target != null)
            {
                TargetPos = Target.position;
            }
            else
            {
                // Without a target, the aim point is the end of the effective range along the
                // firing direction.
                TargetPos = _vStartPos + _vDirection * _ammoData._fEffectiveRange;
            }
        }

        protected override void UpdateEffectiveRange()
        {
            if (_fAccumulateDistance < _EstimatedOfArrival)
            {
                float fMove = _fVelocity * Time.deltaTime;
                _fAccumulateDistance += fMove;
                transform.position += _vDirection * fMove;
            }
            else
            {
                // Short flights use the first sound and flights past the threshold use the second.
                string strExplosionSoundName = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strSound : _ammoData._strSound2;
                PlayFX(_ammoData._strExplosionEffect, strExplosionSoundName, EAudioGroup.PlayerWeaponHit, transform.position);
                CreateDamageSphere(transform.position, false);
                death = true;
            }
        }
    }
}
