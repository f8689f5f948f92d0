// Stand-in for Unity's engine (UnityEngine): physics queries against the sphere, box and capsule colliders in the scene
// (world position, rotation and scale of their transforms, layers), CharacterController.Move, and the trigger messages.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // A collider's world shape: a segment (a point for a sphere) swept by a radius, or an oriented box.
    internal struct PhysicsShape
    {
        public bool isBox;
        public Vector3 p0, p1;
        public float radius;
        public Vector3 center, half;
        public Quaternion rotation;
        public Bounds bounds;

        public static PhysicsShape Capsule(Vector3 p0, Vector3 p1, float radius)
        {
            Vector3 lo = new Vector3(Math.Min(p0.x, p1.x), Math.Min(p0.y, p1.y), Math.Min(p0.z, p1.z)) - Vector3.one * radius;
            Vector3 hi = new Vector3(Math.Max(p0.x, p1.x), Math.Max(p0.y, p1.y), Math.Max(p0.z, p1.z)) + Vector3.one * radius;
            return new PhysicsShape { p0 = p0, p1 = p1, radius = radius, bounds = new Bounds((lo + hi) * 0.5f, hi - lo) };
        }

        public static PhysicsShape Box(Vector3 center, Quaternion rotation, Vector3 half)
        {
            Vector3 ax = rotation * Vector3.right, ay = rotation * Vector3.up, az = rotation * Vector3.forward;
            Vector3 ext = new Vector3(
                Math.Abs(ax.x) * half.x + Math.Abs(ay.x) * half.y + Math.Abs(az.x) * half.z,
                Math.Abs(ax.y) * half.x + Math.Abs(ay.y) * half.y + Math.Abs(az.y) * half.z,
                Math.Abs(ax.z) * half.x + Math.Abs(ay.z) * half.y + Math.Abs(az.z) * half.z);
            return new PhysicsShape { isBox = true, center = center, rotation = rotation, half = half, bounds = new Bounds(center, ext * 2f) };
        }

        public PhysicsShape Moved(Vector3 offset)
        {
            PhysicsShape s = this;
            s.p0 += offset; s.p1 += offset; s.center += offset;
            s.bounds.center += offset;
            return s;
        }

        // Nearest point of the core (segment or solid box) to p.
        public Vector3 CoreClosest(Vector3 p)
        {
            if (isBox)
            {
                Vector3 local = Quaternion.Inverse(rotation) * (p - center);
                local = new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z));
                return center + rotation * local;
            }
            Vector3 d = p1 - p0;
            float len2 = d.sqrMagnitude;
            if (len2 < 1E-12f) return p0;
            return p0 + d * Mathf.Clamp01(Vector3.Dot(p - p0, d) / len2);
        }

        public float CoreDistance(Vector3 p) => (p - CoreClosest(p)).magnitude;

        // Distance of p to the solid shape (0 inside).
        public float Distance(Vector3 p) => Math.Max(0f, CoreDistance(p) - radius);
    }

    internal static class PhysicsGeometry
    {
        // Minimum of a convex function on [a, b] (golden-section search); returns the argument.
        public static float MinimizeConvex(Func<float, float> f, float a, float b)
        {
            const float g = 0.618034f;
            if (b - a < 1E-7f) return a;
            float c = b - g * (b - a), d = a + g * (b - a);
            float fc = f(c), fd = f(d);
            for (int i = 0; i < 64 && b - a > 1E-6f * Math.Max(1f, Math.Abs(a) + Math.Abs(b)); i++)
            {
                if (fc < fd) { b = d; d = c; fd = fc; c = b - g * (b - a); fc = f(c); }
                else { a = c; c = d; fc = fd; d = a + g * (b - a); fd = f(d); }
            }
            float m = (a + b) * 0.5f;
            float best = m, fb = f(m);
            if (f(a) < fb) { best = a; fb = f(a); }
            if (f(b) < fb) best = b;
            return best;
        }

        // First argument in [a, b] where an f that falls from f(a) > 0 reaches 0 (f(b) <= 0).
        public static float FirstZero(Func<float, float> f, float a, float b)
        {
            for (int i = 0; i < 64; i++)
            {
                float m = (a + b) * 0.5f;
                if (f(m) > 0f) a = m; else b = m;
            }
            return b;
        }

        // Point of segment (s0, s1) nearest to the core of shape, as the segment parameter.
        public static float SegmentParamNearest(Vector3 s0, Vector3 s1, PhysicsShape shape)
        {
            Vector3 d = s1 - s0;
            if (d.sqrMagnitude < 1E-12f) return 0f;
            return MinimizeConvex(t => shape.CoreDistance(s0 + d * t), 0f, 1f);
        }

        public static bool Overlap(PhysicsShape a, PhysicsShape b)
        {
            if (!BoundsOverlap(a.bounds, b.bounds)) return false;
            if (a.isBox && b.isBox) return BoxesOverlap(a, b);
            if (a.isBox) { PhysicsShape t = a; a = b; b = t; }
            float s = SegmentParamNearest(a.p0, a.p1, b);
            Vector3 p = a.p0 + (a.p1 - a.p0) * s;
            return b.CoreDistance(p) <= a.radius + b.radius;
        }

        public static bool BoundsOverlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        static bool BoxesOverlap(PhysicsShape a, PhysicsShape b)
        {
            Vector3[] ua = { a.rotation * Vector3.right, a.rotation * Vector3.up, a.rotation * Vector3.forward };
            Vector3[] ub = { b.rotation * Vector3.right, b.rotation * Vector3.up, b.rotation * Vector3.forward };
            Vector3 t = b.center - a.center;
            List<Vector3> axes = new List<Vector3>(15);
            axes.AddRange(ua);
            axes.AddRange(ub);
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Vector3 c = Vector3.Cross(ua[i], ub[j]);
                    if (c.sqrMagnitude > 1E-8f) axes.Add(c.normalized);
                }
            }
            foreach (Vector3 l in axes)
            {
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Math.Abs(Vector3.Dot(ua[i], l)) * a.half[i];
                    rb += Math.Abs(Vector3.Dot(ub[i], l)) * b.half[i];
                }
                if (Math.Abs(Vector3.Dot(t, l)) > ra + rb) return false;
            }
            return true;
        }

        static bool RayMeetsBounds(Bounds b, Vector3 origin, Vector3 dir, float maxDistance)
        {
            Vector3 lo = b.min, hi = b.max;
            float tNear = 0f, tFar = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1E-12f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
                tNear = Math.Max(tNear, t1);
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar) return false;
            }
            return true;
        }

        // Where a ray (unit direction) from outside enters the shape within maxDistance.
        public static bool Raycast(PhysicsShape s, Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            if (s.isBox)
            {
                Quaternion inv = Quaternion.Inverse(s.rotation);
                Vector3 o = inv * (origin - s.center), d = inv * dir;
                float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
                int axis = -1;
                float sign = 0f;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1E-12f)
                    {
                        if (o[i] < -s.half[i] || o[i] > s.half[i]) return false;
                        continue;
                    }
                    float t1 = (-s.half[i] - o[i]) / d[i], t2 = (s.half[i] - o[i]) / d[i];
                    float enterSign = -1f;
                    if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; enterSign = 1f; }
                    if (t1 > tNear) { tNear = t1; axis = i; sign = enterSign; }
                    if (t2 < tFar) tFar = t2;
                }
                if (axis < 0 || tNear > tFar || tNear < 0f || tNear > maxDistance) return false;
                Vector3 n = Vector3.zero;
                n[axis] = sign;
                distance = tNear;
                normal = s.rotation * n;
                return true;
            }
            if (!RayMeetsBounds(s.bounds, origin, dir, maxDistance)) return false;
            if (s.CoreDistance(origin) <= s.radius) return false;
            float reach = Math.Max(Vector3.Dot(s.p0 - origin, dir), Vector3.Dot(s.p1 - origin, dir));
            float end = Math.Min(maxDistance, reach);
            if (end <= 0f) return false;
            Func<float, float> f = t => s.CoreDistance(origin + dir * t) - s.radius;
            float tMin = MinimizeConvex(f, 0f, end);
            if (f(tMin) > 0f) return false;
            distance = FirstZero(f, 0f, tMin);
            Vector3 p = origin + dir * distance;
            normal = (p - s.CoreClosest(p)).normalized;
            return true;
        }
    }

    public partial class Collider
    {
        /// <summary>
        /// A collider type that does not override this gives no shape, so raycasts, overlaps, Move
        /// and trigger pairs all pass it by, unlike Unity, where every enabled collider of any type
        /// takes part.
        /// </summary>
        internal virtual bool TryGetShape(out PhysicsShape shape)
        {
            shape = default(PhysicsShape);
            return false;
        }

        internal bool IsLive => this != null && enabled && gameObject != null && gameObject.activeInHierarchy;

        internal Vector3 WorldPoint(Vector3 local)
        {
            Transform t = transform;
            return t.position + t.rotation * Vector3.Scale(t.lossyScale, local);
        }

        public Bounds bounds
        {
            get
            {
                if (TryGetShape(out PhysicsShape s)) return s.bounds;
                return new Bounds(transform.position, Vector3.zero);
            }
        }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // The capsule of a capsule-like collider: axis 0/1/2 in local space, scaled as Unity scales it.
        internal PhysicsShape CapsuleShape(Vector3 center, float radius, float height, int direction)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            float sa = Math.Abs(s[direction]);
            float sr = Math.Max(Math.Abs(s[(direction + 1) % 3]), Math.Abs(s[(direction + 2) % 3]));
            float r = radius * sr;
            float h = Math.Max(height * sa * 0.5f - r, 0f);
            Vector3 axis = Vector3.zero;
            axis[direction] = 1f;
            Vector3 c = WorldPoint(center);
            Vector3 w = t.rotation * axis;
            return PhysicsShape.Capsule(c - w * h, c + w * h, r);
        }
    }

    public partial class SphereCollider
    {
        internal override bool TryGetShape(out PhysicsShape shape)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            Vector3 c = WorldPoint(center);
            shape = PhysicsShape.Capsule(c, c, r);
            return true;
        }
    }

    public partial class BoxCollider
    {
        internal override bool TryGetShape(out PhysicsShape shape)
        {
            Vector3 half = Vector3.Scale(transform.lossyScale, size) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            shape = PhysicsShape.Box(WorldPoint(center), transform.rotation, half);
            return true;
        }
    }

    public partial class CapsuleCollider
    {
        internal override bool TryGetShape(out PhysicsShape shape)
        {
            shape = CapsuleShape(center, radius, height, Mathf.Clamp(direction, 0, 2));
            return true;
        }
    }

    public partial class CharacterController
    {
        internal override bool TryGetShape(out PhysicsShape shape)
        {
            shape = CapsuleShape(center, radius, height, 1);
            return true;
        }

        /// <summary>
        /// A fixed gap is kept from what the controller hits, unlike Unity, where the controller's
        /// own skin width setting is used.
        /// </summary>
        const float SkinWidth = 0.01f;

        // Moves by motion, stopping at solid (non-trigger) colliders and sliding along them; tells this object of each
        // contact (OnControllerColliderHit).
        public CollisionFlags Move(Vector3 motion)
        {
            CollisionFlags flags = CollisionFlags.None;
            // A disabled or inactive controller does nothing here and returns no flags, where
            // Unity logs an error for a Move on an inactive controller.
            if (!IsLive || !TryGetShape(out PhysicsShape me)) return flags;
            // Every live solid collider is gathered whatever its layer, unlike Unity, where the
            // layer collision matrix can keep a controller from touching some layers.
            List<Collider> others = new List<Collider>();
            foreach (Collider c in Physics.LiveColliders())
            {
                if (c != this && !c.isTrigger && c.gameObject != gameObject) others.Add(c);
            }
            Vector3 moved = Vector3.zero;
            Vector3 remaining = motion;
            // The controller only stops and slides, never climbing a step or refusing a steep
            // slope, unlike Unity, which applies the controller's step offset and slope limit;
            // after three passes any motion left is dropped.
            for (int iteration = 0; iteration < 3 && remaining.sqrMagnitude > 1E-12f; iteration++)
            {
                PhysicsShape start = me.Moved(moved);
                float length = remaining.magnitude;
                float firstT = 1f;
                Collider hitCollider = null;
                PhysicsShape hitShape = default(PhysicsShape);
                foreach (Collider c in others)
                {
                    if (!c.TryGetShape(out PhysicsShape other)) continue;
                    Bounds sweep = start.bounds;
                    sweep.extents += new Vector3(Math.Abs(remaining.x), Math.Abs(remaining.y), Math.Abs(remaining.z));
                    if (!PhysicsGeometry.BoundsOverlap(sweep, other.bounds)) continue;
                    Vector3 step = remaining;
                    PhysicsShape s0 = start;
                    Func<float, float> gap = t => Gap(s0.Moved(step * t), other);
                    if (gap(0f) <= 0f) continue;
                    float tMin = PhysicsGeometry.MinimizeConvex(gap, 0f, 1f);
                    if (gap(tMin) > 0f) continue;
                    float t0 = PhysicsGeometry.FirstZero(gap, 0f, tMin);
                    if (t0 < firstT) { firstT = t0; hitCollider = c; hitShape = other; }
                }
                if (hitCollider == null)
                {
                    moved += remaining;
                    break;
                }
                float back = Math.Min(firstT, SkinWidth / length);
                moved += remaining * (firstT - back);
                PhysicsShape at = me.Moved(moved);
                float sp = PhysicsGeometry.SegmentParamNearest(at.p0, at.p1, hitShape);
                Vector3 mine = at.p0 + (at.p1 - at.p0) * sp;
                Vector3 theirs = hitShape.CoreClosest(mine);
                Vector3 normal = (mine - theirs).normalized;
                if (normal.sqrMagnitude < 0.5f) normal = -remaining.normalized;
                if (normal.y > 0.7f) flags |= CollisionFlags.Below;
                else if (normal.y < -0.7f) flags |= CollisionFlags.Above;
                else flags |= CollisionFlags.Sides;
                ControllerColliderHit hit = new ControllerColliderHit
                {
                    controller = this,
                    collider = hitCollider,
                    point = mine - normal * at.radius,
                    normal = normal,
                    moveDirection = motion.normalized,
                    moveLength = motion.magnitude,
                };
                gameObject.SendMessage("OnControllerColliderHit", hit, SendMessageOptions.DontRequireReceiver);
                Vector3 left = remaining * (1f - firstT + back);
                remaining = left - normal * Vector3.Dot(left, normal);
            }
            transform.position += moved;
            return flags;
        }

        static float Gap(PhysicsShape me, PhysicsShape other)
        {
            float s = PhysicsGeometry.SegmentParamNearest(me.p0, me.p1, other);
            Vector3 p = me.p0 + (me.p1 - me.p0) * s;
            return other.CoreDistance(p) - me.radius - other.radius;
        }
    }

    public partial struct RaycastHit
    {
        internal RaycastHit(Collider collider, Vector3 point, Vector3 normal, float distance)
        {
            _collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Transform transform => _collider != null ? _collider.transform : null;
        public Rigidbody rigidbody => _collider != null ? _collider.attachedRigidbody : null;
    }

    public static partial class Physics
    {
        internal static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.IsLive) list.Add(c);
            }
            return list;
        }

        static bool InMask(Collider c, int layerMask) => ((1 << c.gameObject.layer) & layerMask) != 0;

        // Every collider of the mask that the ray enters within maxDistance, nearest first.
        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude < 0.5f || maxDistance < 0f || float.IsNaN(maxDistance)) return hits;
            foreach (Collider c in LiveColliders())
            {
                if (!InMask(c, layerMask) || !c.TryGetShape(out PhysicsShape s)) continue;
                if (PhysicsGeometry.Raycast(s, origin, dir, maxDistance, out float distance, out Vector3 normal))
                {
                    hits.Add(new RaycastHit(c, origin + dir * distance, normal, distance));
                }
            }
            // Hits are sorted nearest first, so RaycastAll and RaycastNonAlloc give an order that
            // Unity does not promise for them.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, maxDistance, layerMask).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++) results[i] = hits[i];
            return count;
        }

        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastNonAlloc(ray.origin, ray.direction, results, maxDistance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            PhysicsShape probe = PhysicsShape.Capsule(position, position, radius);
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                if (InMask(c, layerMask) && c.TryGetShape(out PhysicsShape s) && PhysicsGeometry.Overlap(probe, s)) found.Add(c);
            }
            return found.ToArray();
        }

        // Trigger contacts: the pairs touching at the last DispatchContacts.
        static HashSet<Pair> _touching = new HashSet<Pair>();

        struct Pair : IEquatable<Pair>
        {
            public Collider a, b;

            public Pair(Collider a, Collider b) { this.a = a; this.b = b; }

            public bool Equals(Pair o) => (ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b)) || (ReferenceEquals(a, o.b) && ReferenceEquals(b, o.a));
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) ^ RuntimeHelpers.GetHashCode(b);
        }

        // Called by the player loop once each fixed step: finds the overlapping pairs of live colliders of which at least
        // one is a trigger and one moves (a rigidbody or a character controller), and sends OnTriggerEnter (new pair), OnTriggerStay (still touching) and OnTriggerExit (parted,
        // both still live) to both objects (and to each one's rigidbody object), with the other collider as argument.
        public static void DispatchContacts()
        {
            List<Collider> live = new List<Collider>();
            List<PhysicsShape> shapes = new List<PhysicsShape>();
            foreach (Collider c in LiveColliders())
            {
                if (c.TryGetShape(out PhysicsShape s)) { live.Add(c); shapes.Add(s); }
            }
            HashSet<Pair> now = new HashSet<Pair>();
            List<Pair> order = new List<Pair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // No layer check is made, unlike Unity, where the layer collision matrix can
                    // stop colliders of two layers from ever sending trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!PhysicsGeometry.Overlap(shapes[i], shapes[j])) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (ra != null && ra == b.attachedRigidbody) continue;
                    // As in Unity, two static colliders (no rigidbody, no character controller) send nothing.
                    if (ra == null && b.attachedRigidbody == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    Pair p = new Pair(a, b);
                    if (now.Add(p)) order.Add(p);
                }
            }
            List<Pair> parted = new List<Pair>();
            foreach (Pair p in _touching)
            {
                if (!now.Contains(p)) parted.Add(p);
            }
            HashSet<Pair> before = _touching;
            _touching = now;
            foreach (Pair p in order)
            {
                string message = before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(p, message);
            }
            foreach (Pair p in parted)
            {
                if (p.a.IsLive && p.b.IsLive) Send(p, "OnTriggerExit");
            }
        }

        static void Send(Pair p, string message)
        {
            Tell(p.a, p.b, message);
            if (p.a.IsLive && p.b.IsLive) Tell(p.b, p.a, message);
        }

        static void Tell(Collider to, Collider other, string message)
        {
            if (!to.IsLive) return;
            GameObject go = to.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            Rigidbody rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
            {
                rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
