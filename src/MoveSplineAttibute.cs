/*
 * Per-point path data on a child object: group key, target speed and point type.
 */
using UnityEngine;

namespace TELRATO
{
    public class MoveSplineAttibute : MonoBehaviour
    {
        /// <summary>
        /// Group key used by SpecialStageMoveManager; values should not decrease along the path.
        /// </summary>
        public int groupIndex;
        public float _fSpeed;
        public EMovePointType _eMovePointType;
    }
}
