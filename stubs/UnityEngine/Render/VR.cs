// Stand-in for Unity's engine (UnityEngine.VR): VR settings and head tracking. Keeps the settings; no headset, so tracking stays at rest.
namespace UnityEngine.VR
{
    public enum VRNode { LeftEye = 0, RightEye = 1, CenterEye = 2, Head = 3 }

    public static class VRSettings
    {
        public static bool enabled { get; set; }
        public static float renderScale { get; set; } = 1f;
        public static bool showDeviceView { get; set; } = true;
    }

    public static class InputTracking
    {
        public static Quaternion GetLocalRotation(VRNode node)
        {
            return new Quaternion(0f, 0f, 0f, 1f);
        }

        public static void Recenter() { }
    }
}
