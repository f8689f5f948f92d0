/*
 * Forced-move event kinds; eNone is 0 and the default, eAddForce 1.
 */
namespace TELRATO
{
    public enum EForcedMoveEventType
    {
        eNone,
        eAddForce,
    }
}
