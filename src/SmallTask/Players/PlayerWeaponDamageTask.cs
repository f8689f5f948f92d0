/*
 * Raises the target weapons' damage for the task's time by a percentage of each weapon's table
 * damage. It records the amount added to each weapon and subtracts exactly that amount when the
 * time runs out.
 */
namespace TELRATO.SmallTask.Players
{
    public class PlayerWeaponDamageTask : UnitWeaponTask
    {
        public PlayerWeaponDamageTask(Unit unit, EWeaponType typeTarget, float value, float time)
            : base(unit, typeTarget, value, time)
        {
        }

        protected override int ApplyPerWeapon(Weapon weapon)
        {
            int addValue = 0;
            if (weapon != null)
            {
                AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon.weaponbasedata._iAmmoSetIndex);
                if (ammoData != null)
                {
                    // Value is a percent and the result is truncated: table damage 120 and value
                    // 25 give (int)(120 * 25 * 0.01) = 30.
                    addValue = (int)(ammoData._iDamageValue * _value * 0.01f);
                    // This adds to earlier bonuses rather than replacing them.
                    weapon.AddDamageValue += addValue;
                }
            }
            // 0 is returned when the weapon or its ammo entry is missing, so nothing is taken off
            // later.
            return addValue;
        }

        protected override void UnApplyPerWeapon(Weapon weapon, int addedValue)
        {
            // The ammo lookup is repeated so the undo is gated the same way as the apply.
            AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon.weaponbasedata._iAmmoSetIndex);
            if( ammoData != null)
            {
                // Subtracts the added amount and then clamps the result at zero.
                weapon.AddDamageValue -= addedValue;
                if( weapon.AddDamageValue < 0 )
                {
                    weapon.AddDamageValue = 0;
                }                
            }
        }
    }
}
