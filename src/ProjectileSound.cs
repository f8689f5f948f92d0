/*
 * Holds two AudioClip fields set on the component, with no behavior of its own.
 */
using UnityEngine;

namespace TELRATO
{
    public class ProjectileSound : MonoBehaviour
    {
        public AudioClip m_createSound;
        public AudioClip m_destroySound;
    }
}
