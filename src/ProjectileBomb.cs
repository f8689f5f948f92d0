/*
 * Drops a bomb straight down at a constant speed set through SetSpeed, and counts the drop as
 * distance travelled before handing off to the base Projectile update. OnFire resets the
 * projectile, stores the launch data and pose itself rather than calling the base OnFire, and then
 * runs PreCollisionCheck.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileBomb : Projectile
    {
        /// <summary>
        /// Downward speed in units per second, used both to lower the bomb and to grow the
        /// travelled distance.
        /// </summary>
        protected float downSpeed;
        public void SetSpeed(float speed)
        {
            downSpeed = speed;
        }
        public override void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit, Vector3 vPos, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            Reset();
            _weaponBaseData = weaponBaseData;
            _parentUnit = parentUnit;
            _ammoData = ammoData;
            _vStartPos = vPos;
            SetPosition(vPos);
            SetDirection(vDir);
            PreCollisionCheck();
        }
        protected override void FixedUpdate()
        {
            if (GameEnviroment.instance.isPauseGame)
            {
                return;
            }

            // Travelled distance and drop are the same amount each step; for example, downSpeed 20
            // with a 0.02 s step adds 0.4 to the distance and lowers y by 0.4. Inside FixedUpdate,
            // Unity returns the fixed step for Time.deltaTime.
            _fAccumulateDistance += downSpeed * Time.deltaTime;
            transform.position = new Vector3(transform.position.x, transform.position.y - downSpeed * Time.deltaTime, transform.position.z);
            base.FixedUpdate();
        }
    }
}
