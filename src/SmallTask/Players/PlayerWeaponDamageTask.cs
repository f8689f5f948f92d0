namespace TELRATO.SmallTask.Players
{
    /// <summary>
    /// Gives weapons a damage bonus of _value percent of their ammo's base damage for a time.
    /// </summary>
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
                    // E.g. a base damage of 80 with _value 25 gives 20.
                    addValue = (int)(ammoData._iDamageValue * _value * 0.01f);
                    // This is an assignment, not an addition, so it sets the value rather than
                    // adding to earlier bonuses.
                    weapon.AddDamageValue = addValue;
                }
            }
            return addValue;
        }

        protected override void UnApplyPerWeapon(Weapon weapon, int addedValue)
        {
            AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(weapon.weaponbasedata._iAmmoSetIndex);
            if( ammoData != null)
            {
                // Assigns the negative amount and then clamps it at zero, so expiry sets the value
                // to 0.
                weapon.AddDamageValue = -addedValue;
                if( weapon.AddDamageValue < 0 )
                {
                    weapon.AddDamageValue = 0;
                }                
            }
        }
    }
}
