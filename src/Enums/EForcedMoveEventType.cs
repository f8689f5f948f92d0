namespace TELRATO
{
    public enum EForcedMoveEventType
    {
        eAddForce,
    }
}
