namespace TELRATO
{
    /// <summary>
    /// ItemBase ItemEffect codes (same numbers as EItemEffect).
    /// </summary>
    public enum EItenEffectType
    {
        IE23_Gain_Exp_Plus = 23,
    }
}
