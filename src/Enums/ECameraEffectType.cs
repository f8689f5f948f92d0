namespace TELRATO
{
    /// <summary>
    /// The kinds in a camera effect group.
    /// </summary>
    public enum ECameraEffectType
    {
        Shake,
        Zoom,
        HandHeld,
    }
}
