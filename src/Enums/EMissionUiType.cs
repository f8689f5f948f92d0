namespace TELRATO
{
    /// <summary>
    /// MissionObjectiveBase MissionUiType column; starts at 1 like EMissionType.
    /// </summary>
    public enum EMissionUiType
    {
        Counter = 1,
        ReverseCounter,
        OneTimeHP,
    }
}
