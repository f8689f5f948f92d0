// Stand-in for Unity's engine (UnityEngine.VR): VR settings and head tracking. Keeps the settings; the headset's head pose is
// the one the host gives it (at rest until then), and once given the main camera takes it each frame, as on a headset.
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
        static Quaternion s_Head = new Quaternion(0f, 0f, 0f, 1f);
        static bool s_Tracked;

        // For the start and tests: the head pose the headset reports from now on.
        public static void SetLocalRotation(VRNode node, Quaternion rotation)
        {
            s_Head = rotation;
            s_Tracked = true;
        }

        public static Quaternion GetLocalRotation(VRNode node)
        {
            return s_Head;
        }

        public static void Recenter() { }

        // Called by the player loop each frame: the eye camera's local rotation is the head pose.
        internal static void UpdateCamera()
        {
            Camera eye = s_Tracked ? Camera.main : null;
            if (eye != null)
            {
                eye.transform.localRotation = s_Head;
            }
        }
    }
}
