/*
 * Declares the aim-assist control mode enum, which defines no named members.
 */
namespace TELRATO
{
    public enum EAimAssistControlMode
    {
    }
}
