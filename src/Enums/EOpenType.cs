namespace TELRATO
{
    /// <summary>
    /// PlayerUnitTree open type; NONE = not open yet.
    /// </summary>
    public enum EOpenType
    {
        NONE = 0,
        PLAY_COMPLETE,
    }
}
