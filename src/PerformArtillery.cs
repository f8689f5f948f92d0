/*
 * Inspector data for artillery: a layer mask (empty by default), bullet spread, trace heights and
 * minimum sensor radius.
 */
namespace TELRATO
{
    using UnityEngine;

    public class PerformArtillery : MonoBehaviour
    {
        public LayerMask _LayerMask = ((LayerMask)(0));
        public Vector3 _bulletSpread = Vector3.zero;
        public float[] _traceHeight;
        public float _sensorRadiusMin;
    }
}
