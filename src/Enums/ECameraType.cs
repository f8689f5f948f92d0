/*
 * Camera kinds, numbered from 0 in order: Normal, Special, VR.
 */
namespace TELRATO
{
    public enum ECameraType
    {
        Normal,
        Special,
        VR,
    }
}
