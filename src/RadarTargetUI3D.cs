/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

namespace TELRATO
{
    public class RadarTargetUI3D : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
