/*
 * Registers its GameObject as GameManager's _VRCameraOffset on the first Update where that slot is
 * empty, and checks again on every frame.
 */
namespace TELRATO
{
    using UnityEngine;

    public class VRCameraOffest : MonoBehaviour
    {
        void Update()
        {
            if (GameManager.instance != null && GameManager.instance._VRCameraOffset == null)
            {
                GameManager.instance._VRCameraOffset = this.gameObject;
            }
        }
    }
}
