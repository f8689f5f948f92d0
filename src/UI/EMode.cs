/*
 * Names the two modes the UI can run in: Mobile and VR.
 */
namespace TELRATO.UI
{
    public enum EMode
    {
        Mobile,
        VR,
    }
}
