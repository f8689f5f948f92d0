namespace TELRATO
{
    /// <summary>
    /// ExtraBaseAbility ConditionType column; same numbers as
    /// PassiveSkillCondition.EPassiveType.
    /// </summary>
    public enum EAbilityConditionType
    {
        DefaultAttribute = 1,
        AmmoCount = 2,
        DamagedState = 3,
        Position = 4,
        AttackedState = 5,
    }
}
