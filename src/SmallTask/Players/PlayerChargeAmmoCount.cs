/*
 * Charges ammo on the target weapon, or on every weapon for EWeaponType.Max, by the integer part
 * of the value, and completes at once.
 */
namespace TELRATO.SmallTask.Players
{
    public class PlayerChargeAmmoCount : UnitWeaponTask
    {
        public PlayerChargeAmmoCount(Unit unit, EWeaponType typeTarget, float value, float time)
            : base(unit, typeTarget, value, time)
        {
        }

        public override void Start()
        {
            base.Start();
            // This is set even when base Start returned early because the unit has no
            // WeaponManager.
            _state = EState.Complete;
        }

        protected override int ApplyPerWeapon(Weapon weapon)
        {
            if (weapon != null)
            {
                AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon.weaponbasedata._iAmmoSetIndex);
                if (ammoData != null)
                {
                    // The cast truncates: a value of 2.7 charges 2.
                    weapon.ChargeAmmo( (int)_value );
                }
            }
            // Returning 0 records nothing to undo.
            return 0;
        }
    }
}
