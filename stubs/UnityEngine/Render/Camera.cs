// Stand-in for Unity's engine (UnityEngine): cameras. Keep their settings; project points from the camera's transform and field of view; draw nothing.
namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        // The first enabled, active camera tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float Aspect
        {
            // Unlike Unity, where a camera's aspect ratio can be set, the ratio here is always the
            // screen's width over its height, and 1 when the screen height is zero.
            get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
        }

        private float TanHalfFov
        {
            get { return (float)System.Math.Tan(fieldOfView * 0.5f * System.Math.PI / 180.0); }
        }

        // Rotates v by q, or by its inverse.
        private static Vector3 Rotate(Quaternion q, Vector3 v, bool inverse)
        {
            float qx = inverse ? -q.x : q.x, qy = inverse ? -q.y : q.y, qz = inverse ? -q.z : q.z, qw = q.w;
            float tx = 2f * (qy * v.z - qz * v.y);
            float ty = 2f * (qz * v.x - qx * v.z);
            float tz = 2f * (qx * v.y - qy * v.x);
            return new Vector3(
                v.x + qw * tx + (qy * tz - qz * ty),
                v.y + qw * ty + (qz * tx - qx * tz),
                v.z + qw * tz + (qx * ty - qy * tx));
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            Vector3 local = Rotate(transform.rotation, new Vector3(position.x - p.x, position.y - p.y, position.z - p.z), true);
            float t = TanHalfFov;
            return new Vector3(
                0.5f + 0.5f * local.x / (local.z * t * Aspect),
                0.5f + 0.5f * local.y / (local.z * t),
                local.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            // Unity maps viewport points into the camera's own pixel rectangle; this stub always
            // spreads them over the whole screen, as if every camera covered all of it.
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float t = TanHalfFov;
            float vx = Screen.width > 0 ? position.x / Screen.width * 2f - 1f : 0f;
            float vy = Screen.height > 0 ? position.y / Screen.height * 2f - 1f : 0f;
            Vector3 local = new Vector3(vx * t * Aspect, vy * t, 1f);
            Vector3 dir = Rotate(transform.rotation, local, false);
            float len = (float)System.Math.Sqrt(dir.x * dir.x + dir.y * dir.y + dir.z * dir.z);
            Vector3 p = transform.position;
            float n = nearClipPlane;
            Vector3 origin = new Vector3(p.x + dir.x * n, p.y + dir.y * n, p.z + dir.z * n);
            return new Ray(origin, new Vector3(dir.x / len, dir.y / len, dir.z / len));
        }
    }

    public sealed class FlareLayer : Behaviour { }
}
