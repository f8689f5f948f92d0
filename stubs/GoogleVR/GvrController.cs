// Stand-in for Google VR (Daydream controller, GvrController): a device that keeps the state set on it; no controller is read.
using UnityEngine;

public static class GvrController
{
    public static Quaternion Orientation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);

    public static bool IsTouching { get; set; }
    public static bool TouchDown { get; set; }
    public static bool TouchUp { get; set; }
    public static Vector2 TouchPos { get; set; }

    public static bool ClickButton { get; set; }
    public static bool ClickButtonDown { get; set; }
    public static bool ClickButtonUp { get; set; }

    public static bool AppButton { get; set; }
    public static bool AppButtonDown { get; set; }
    public static bool AppButtonUp { get; set; }

    public static bool Recentered { get; set; }
}
