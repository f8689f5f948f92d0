/*
 * Target status: Alive is 0 and the default, Died is 1.
 */
namespace TELRATO
{
    public enum ETargetStatus
    {
        Alive,
        Died,
    }
}
