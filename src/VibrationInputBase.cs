/*
 * Empty virtual hooks that subclasses override: Vibration starts an effect, Update advances it.
 */
using UnityEngine;
namespace TELRATO
{
    public class VibrationInputBase
    {
        public VibrationInputBase ()
        {
        }

        public virtual void Vibration(VibrationsElem elem)
        {
        }

        public virtual void Update()
        {
        }
    }
}
