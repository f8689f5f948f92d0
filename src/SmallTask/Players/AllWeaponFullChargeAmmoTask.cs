/*
 * Passes -1 to ChargeAmmo on every weapon of a User unit and completes at once; units of other
 * types are left unchanged.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Players
{
    /// <summary>
    /// 모든 무기 Ammo Charge
    /// </summary>
    public class AllWeaponFullChargeAmmoTask : Task
    {
        protected Unit _unit;

        public AllWeaponFullChargeAmmoTask(Unit unit)
        {
            _unit = unit;
        }

        public override void Start()
        {
            User unit = _unit as User;
            if (unit != null)
            {
                for( int i = 0; i < unit._weaponManager._listWeapon.Count; ++i)
                {
                    unit._weaponManager._listWeapon[i].ChargeAmmo(-1);
                }
            }

            // Completion is set for non-User units too.
            _state = EState.Complete;
        }
    }
}
