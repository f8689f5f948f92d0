namespace TELRATO
{
    /// <summary>
    /// Skill gauge state sent to the VR HUD as an int.
    /// </summary>
    public enum SkillGaugeState
    {
        Active,
        Recharging,
        Disable,
    }
}
