namespace TELRATO
{
    /// <summary>
    /// MissionObjectiveBase OtherUiType column; starts at 1.
    /// </summary>
    public enum EMissionOtherUiType
    {
        Icon = 1,
        Direction,
    }
}
