/*
 * Range-bonus task built on UnitWeaponTask. Start finds the target weapons and records what
 * ApplyPerWeapon returns for each. When the time runs out, UnApplyPerWeapon subtracts that
 * recorded amount from AddDamageRange.
 */
namespace TELRATO.SmallTask.Players
{
    /// <summary>
    /// ApplyPerWeapon records 0 for every weapon, so the undo below takes nothing off the range.
    /// </summary>
    public class PlayerWeaponDamageRange : UnitWeaponTask
    {
        public PlayerWeaponDamageRange(Unit unit, EWeaponType typeTarget, float value, float time)
            : base(unit, typeTarget, value, time)
        {
        }

        protected override int ApplyPerWeapon(Weapon weapon)
        {
            int addValue = 0;
            return addValue;
        }

        protected override void UnApplyPerWeapon(Weapon weapon, int addedValue)
        {
            // The subtraction happens only when the weapon's ammo set index finds a table entry.
            AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon.weaponbasedata._iAmmoSetIndex);
            if (ammoData != null)
            {
                weapon.AddDamageRange -= addedValue;
                // Keeps the range bonus from going below zero.
                if (weapon.AddDamageRange < 0)
                {
                    weapon.AddDamageRange = 0;
                }
            }
        }
    }
}
