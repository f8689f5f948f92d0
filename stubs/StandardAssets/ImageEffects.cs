// Stand-in for Unity Standard Assets image effects (UnityStandardAssets.ImageEffects): camera effects that keep their settings and draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
    }

    public class NoiseAndScratches : MonoBehaviour
    {
        public float grainIntensityMin;
        public float grainIntensityMax;
        public float grainSize;
        public float scratchIntensityMin;
        public float scratchIntensityMax;
        public float scratchFPS;
        public float scratchJitter;
    }
}
