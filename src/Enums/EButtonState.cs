/*
 * Button states: normal is 0 and the default, down is 1.
 */
namespace TELRATO
{
    public enum EButtonState
    {
        normal,
        down,
    }
}
