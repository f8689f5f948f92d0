// Stand-in for Google VR (laser pointer, arm model, recentering): components that keep the values set on them and draw nothing.
using UnityEngine;

public class GvrLaserPointer : MonoBehaviour
{
    public float maxLaserDistance;
    public float maxReticleDistance;

    public void OnInputModuleEnabled()
    {
    }

    public void OnInputModuleDisabled()
    {
    }
}

public class GvrArmModelOffsets : MonoBehaviour
{
    public enum Joint
    {
        Pointer,
        Wrist,
        None
    }

    public Joint joint;
}

public class GvrRecenterOnlyController : MonoBehaviour
{
    public void Init()
    {
    }
}
