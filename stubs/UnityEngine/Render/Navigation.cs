// Stand-in for Unity's engine (UnityEngine): navigation. No mesh is baked here: the whole world is walkable, a point samples to itself and a path is the straight line.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        private Vector3[] _corners = new Vector3[0];

        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;

        public Vector3[] corners
        {
            get { return (Vector3[])_corners.Clone(); }
            internal set { _corners = value; }
        }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        private static readonly List<string> s_Areas = new List<string> { "Walkable", "Not Walkable", "Jump" };

        // The built-in areas, then each other name the project asks for, in order of asking.
        public static int GetAreaFromName(string areaName)
        {
            lock (s_Areas)
            {
                int i = s_Areas.IndexOf(areaName);
                // Unity gives -1 for a name the project did not define; here an unknown name takes
                // the next free index (the first one asked for gets 3), and -1 comes back only
                // once 32 areas exist.
                if (i < 0 && s_Areas.Count < 32)
                {
                    s_Areas.Add(areaName);
                    i = s_Areas.Count - 1;
                }
                return i;
            }
        }

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = new Vector3(0f, 1f, 0f), distance = 0f, mask = areaMask, hit = true };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new Vector3[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
        }
    }
}
