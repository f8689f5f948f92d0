namespace TELRATO
{
    /// <summary>
    /// ExtraBaseAbility AbilityType column; same numbers as PassiveSkill.EType.
    /// </summary>
    public enum EAbilityType
    {
        State = 1,
        WeaponDamage = 2,
        InRadar = 3,
    }
}
