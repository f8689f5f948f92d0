namespace TELRATO
{
    /// <summary>
    /// ExtraBaseAbility ConditionValueRangeType column; same numbers as
    /// PassiveSkillCondition.EValueRangeType (other values mean Same).
    /// </summary>
    public enum EAbilityConditionValueRangeType
    {
        Below = 1,
        Above = 2,
    }
}
