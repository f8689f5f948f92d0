namespace TELRATO
{
    /// <summary>
    /// How an AI unit is attached to its parent unit.
    /// </summary>
    public enum EAttachType
    {
        eNone,
        eSquad,
        eTurret,
    }
}
