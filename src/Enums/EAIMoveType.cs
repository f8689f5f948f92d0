namespace TELRATO
{
    /// <summary>
    /// How a patrol or move path is followed (PatrolPointerBuilder).
    /// </summary>
    public enum EAIMoveType
    {
        eNone,
        eOnce,
        eRepeat,
        eRandomRepeat,
        eReverseRepeat,
        eStop,
    }
}
