/*
 * Animation event kinds: eEnter is 0 and the default, eExit is 1.
 */
namespace TELRATO
{
    public enum EAnimEventType
    {
        eEnter,
        eExit,
    }
}
