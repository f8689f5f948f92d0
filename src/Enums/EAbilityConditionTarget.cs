namespace TELRATO
{
    /// <summary>
    /// Stat a passive ability changes (AbilityTarget column); starts at 1.
    /// </summary>
    public enum EAbilityConditionTarget
    {
        State_HP = 1,
        State_Speed,
        State_Armor,
    }
}
