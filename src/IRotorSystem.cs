/*
 * MonoBehaviour base class whose stop, play and accelerate hooks do nothing unless a subclass
 * overrides them.
 */
using UnityEngine;

namespace TELRATO {
    public class IRotorSystem : MonoBehaviour
    {
        public virtual void StopRotor()
        {
        }

        public virtual void PlayRotor()
        {
        }
        
        public virtual void AccelRotor(float time = 1f)
        {
        }
    }
}
