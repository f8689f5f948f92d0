/*
 * Data for one hit: its direction, fire point and hit point, all zero by default, plus an integer
 * impulse.
 */
using UnityEngine;

namespace TELRATO
{
    public class DamageInfo
    {
        public UnityEngine.Vector3 dir = UnityEngine.Vector3.zero;
        public UnityEngine.Vector3 firePoint = UnityEngine.Vector3.zero;
        public UnityEngine.Vector3 hitPoint = UnityEngine.Vector3.zero;
        public int impulse;
    }
}
