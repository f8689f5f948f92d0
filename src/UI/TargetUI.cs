using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Target part of the mobile in-game UI; InGameUI finds it among its children.
    /// </summary>
    public class TargetUI : MonoBehaviour
    {
    }
}
