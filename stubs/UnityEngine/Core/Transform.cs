// Stand-in for Unity's engine (UnityEngine): Transform and RectTransform, a real parent/child hierarchy with local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal virtual void CopyFrom(Transform other)
        {
            m_Parent = other.m_Parent;
            m_Children.AddRange(other.m_Children);
            foreach (var c in m_Children) c.m_Parent = this;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(other)] = this;
            m_LocalPosition = other.localPosition;
            m_LocalRotation = other.m_LocalRotation;
            m_LocalScale = other.m_LocalScale;
        }

        public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = TMath.Normalize(value); } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : TMath.Mul(m_Parent.rotation, m_LocalRotation); }
            set { localRotation = m_Parent == null ? value : TMath.Mul(TMath.Inverse(m_Parent.rotation), value); }
        }

        public Vector3 lossyScale
        {
            // Multiplies the parents' scales component by component and ignores their rotation, so
            // under a rotated parent with non-uniform scale it differs from Unity, whose
            // lossyScale comes from the world matrix.
            get { return m_Parent == null ? m_LocalScale : TMath.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 forward { get { return TMath.Rotate(rotation, new Vector3(0f, 0f, 1f)); } set { rotation = TMath.LookRotation(value, new Vector3(0f, 1f, 0f)); } }
        public Vector3 right { get { return TMath.Rotate(rotation, new Vector3(1f, 0f, 0f)); } set { rotation = TMath.Mul(TMath.FromTo(new Vector3(1f, 0f, 0f), value), new Quaternion(0f, 0f, 0f, 1f)); } }
        public Vector3 up { get { return TMath.Rotate(rotation, new Vector3(0f, 1f, 0f)); } set { rotation = TMath.FromTo(new Vector3(0f, 1f, 0f), value); } }


        // Filled through Matrix4x4's m00..m33 fields where the maths stand-in has them.
        public Matrix4x4 localToWorldMatrix
        {
            // Built from world rotation, lossyScale and position, so it loses the shear that
            // Unity's chained parent matrices keep under rotated, non-uniformly scaled parents.
            get
            {
                var r = rotation;
                var s = lossyScale;
                var p = position;
                var cx = TMath.Mul(TMath.Rotate(r, new Vector3(1f, 0f, 0f)), s.x);
                var cy = TMath.Mul(TMath.Rotate(r, new Vector3(0f, 1f, 0f)), s.y);
                var cz = TMath.Mul(TMath.Rotate(r, new Vector3(0f, 0f, 1f)), s.z);
                object m = default(Matrix4x4);
                float[,] v = { { cx.x, cy.x, cz.x, p.x }, { cx.y, cy.y, cz.y, p.y }, { cx.z, cy.z, cz.z, p.z }, { 0f, 0f, 0f, 1f } };
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 4; j++)
                        typeof(Matrix4x4).GetField("m" + i + j)?.SetValue(m, v[i, j]);
                return (Matrix4x4)m;
            }
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        /// <summary>
        /// This is a plain flag that moving, rotating, scaling or reparenting never sets, unlike
        /// Unity, which sets it on any transform change.
        /// </summary>
        public bool hasChanged { get; set; }

        public Transform GetChild(int index) { return m_Children[index]; }
        public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var a = p; a != null; a = a.m_Parent) if (a == this) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            var before = Lifecycle.Snapshot(gameObject);
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
                if (!gameObject.m_IsAsset && p.gameObject.m_IsAsset) gameObject.m_IsAsset = p.gameObject.m_IsAsset;
            }
            if (worldPositionStays)
            {
                rotation = wr;
                if (p != null)
                {
                    var ps = p.lossyScale;
                    m_LocalScale = new Vector3(TMath.Div(ws.x, ps.x), TMath.Div(ws.y, ps.y), TMath.Div(ws.z, ps.z));
                }
                else m_LocalScale = ws;
                position = wp;
            }
            Lifecycle.Apply(before);
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                Transform found = null;
                foreach (var c in t.m_Children) if (c.gameObject.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }
        public bool IsChildOf(Transform parent) { for (var t = this; t != null; t = t.m_Parent) if (t == parent) return true; return false; }

        public int GetSiblingIndex() { return m_Parent == null ? SceneObjects.RootIndex(gameObject) : m_Parent.m_Children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) { SceneObjects.SetRootIndex(gameObject, index); return; }
            var l = m_Parent.m_Children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren() { foreach (var c in new List<Transform>(m_Children)) c.SetParent(null, true); }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position = TMath.Add(position, relativeTo == Space.World ? translation : TransformDirection(translation));
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
        public void Translate(Vector3 translation, Transform relativeTo)
        {
            position = TMath.Add(position, relativeTo == null ? translation : relativeTo.TransformDirection(translation));
        }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = TMath.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = TMath.Mul(m_LocalRotation, q);
            else rotation = TMath.Mul(q, rotation);
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = TMath.Mul(m_LocalRotation, TMath.AngleAxis(angle, axis));
            else rotation = TMath.Mul(TMath.AngleAxis(angle, axis), rotation);
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = TMath.AngleAxis(angle, axis);
            position = TMath.Add(point, TMath.Rotate(q, TMath.Sub(position, point)));
            rotation = TMath.Mul(q, rotation);
        }

        public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            var d = TMath.Sub(worldPosition, position);
            if (TMath.Dot(d, d) > 1e-12f) rotation = TMath.LookRotation(d, worldUp);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = TMath.Add(localPosition, TMath.Rotate(m_LocalRotation, TMath.Scale(m_LocalScale, p)));
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            return TMath.InvScale(m_LocalScale, TMath.Rotate(TMath.Inverse(m_LocalRotation), TMath.Sub(v, localPosition)));
        }
        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
        public Vector3 TransformDirection(Vector3 d) { return TMath.Rotate(rotation, d); }
        public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
        public Vector3 InverseTransformDirection(Vector3 d) { return TMath.Rotate(TMath.Inverse(rotation), d); }
        public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }
        public Vector3 TransformVector(Vector3 v)
        {
            var r = TMath.Rotate(m_LocalRotation, TMath.Scale(m_LocalScale, v));
            return m_Parent == null ? r : m_Parent.TransformVector(r);
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            var r = m_Parent == null ? v : m_Parent.InverseTransformVector(v);
            return TMath.InvScale(m_LocalScale, TMath.Rotate(TMath.Inverse(m_LocalRotation), r));
        }

        internal IEnumerable<GameObject> DepthFirst()
        {
            yield return gameObject;
            foreach (var c in new List<Transform>(m_Children))
                foreach (var g in c.DepthFirst()) yield return g;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }
        public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

        internal Vector2 m_AnchoredPosition;
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            anchoredPosition = new Vector2(m_LocalPosition.x, m_LocalPosition.y);
        }

        Vector2 ParentSize()
        {
            var p = m_Parent as RectTransform;
            return p == null ? new Vector2(0f, 0f) : p.Size();
        }

        internal Vector2 Size()
        {
            var ps = ParentSize();
            return new Vector2(m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * ps.x, m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * ps.y);
        }

        Vector2 AnchorReference()
        {
            var p = m_Parent as RectTransform;
            if (p == null) return new Vector2(0f, 0f);
            var ps = p.Size();
            float minX = -p.m_Pivot.x * ps.x, minY = -p.m_Pivot.y * ps.y;
            float ax = m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x;
            float ay = m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y;
            return new Vector2(minX + ax * ps.x, minY + ay * ps.y);
        }

        public override Vector3 localPosition
        {
            get { var a = AnchorReference(); return new Vector3(a.x + m_AnchoredPosition.x, a.y + m_AnchoredPosition.y, m_LocalPosition.z); }
            set { var a = AnchorReference(); m_AnchoredPosition = new Vector2(value.x - a.x, value.y - a.y); m_LocalPosition = value; }
        }

        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(m_AnchoredPosition.x, m_AnchoredPosition.y, m_LocalPosition.z); }
            set { m_AnchoredPosition = new Vector2(value.x, value.y); m_LocalPosition.z = value.z; }
        }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Vector2 offsetMin
        {
            get { return new Vector2(m_AnchoredPosition.x - m_SizeDelta.x * m_Pivot.x, m_AnchoredPosition.y - m_SizeDelta.y * m_Pivot.y); }
            set
            {
                var min = offsetMin;
                float dx = value.x - min.x, dy = value.y - min.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + dx * (1f - m_Pivot.x), m_AnchoredPosition.y + dy * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return new Vector2(m_AnchoredPosition.x + m_SizeDelta.x * (1f - m_Pivot.x), m_AnchoredPosition.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
            set
            {
                var max = offsetMax;
                float dx = value.x - max.x, dy = value.y - max.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
                m_AnchoredPosition = new Vector2(m_AnchoredPosition.x + dx * m_Pivot.x, m_AnchoredPosition.y + dy * m_Pivot.y);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var ps = ParentSize();
            if (axis == Axis.Horizontal) m_SizeDelta.x = size - (m_AnchorMax.x - m_AnchorMin.x) * ps.x;
            else m_SizeDelta.y = size - (m_AnchorMax.y - m_AnchorMin.y) * ps.y;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            bool end = edge == Edge.Right || edge == Edge.Top;
            float anchor = end ? 1f : 0f;
            int i = horizontal ? 0 : 1;
            if (i == 0) { m_AnchorMin.x = anchor; m_AnchorMax.x = anchor; m_SizeDelta.x = size; m_AnchoredPosition.x = end ? -inset - size * (1f - m_Pivot.x) : inset + size * m_Pivot.x; }
            else { m_AnchorMin.y = anchor; m_AnchorMax.y = anchor; m_SizeDelta.y = size; m_AnchoredPosition.y = end ? -inset - size * (1f - m_Pivot.y) : inset + size * m_Pivot.y; }
        }

        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            var s = Size();
            float x0 = -m_Pivot.x * s.x, y0 = -m_Pivot.y * s.y;
            fourCornersArray[0] = new Vector3(x0, y0, 0f);
            fourCornersArray[1] = new Vector3(x0, y0 + s.y, 0f);
            fourCornersArray[2] = new Vector3(x0 + s.x, y0 + s.y, 0f);
            fourCornersArray[3] = new Vector3(x0 + s.x, y0, 0f);
        }

        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            GetLocalCorners(fourCornersArray);
            for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
        }

        /// <summary>
        /// Empty, unlike Unity, which recalculates pending layout here. Size, rect and
        /// localPosition are worked out from the parent on every read, so nothing is left waiting.
        /// </summary>
        public void ForceUpdateRectTransforms() { }

        public Rect rect
        {
            get
            {
                var s = Size();
                return new Rect(-m_Pivot.x * s.x, -m_Pivot.y * s.y, s.x, s.y);
            }
        }
    }

    // Quaternion and vector helpers for the transform maths, written on the fields.
    internal static class TMath
    {
        const float Deg2Rad = (float)(Math.PI / 180.0);

        public static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
        public static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 Sub(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Mul(Vector3 a, float s) { return new Vector3(a.x * s, a.y * s, a.z * s); }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public static Vector3 InvScale(Vector3 s, Vector3 v) { return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z)); }
        public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static Vector3 Normalized(Vector3 v) { float m = (float)Math.Sqrt(Dot(v, v)); return m > 1e-5f ? Mul(v, 1f / m) : new Vector3(0f, 0f, 0f); }

        public static Quaternion Normalize(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-12f ? new Quaternion(0f, 0f, 0f, 1f) : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion Mul(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n < 1e-12f) return new Quaternion(0f, 0f, 0f, 1f);
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Mul(Cross(u, v), 2f);
            return Add(Add(v, Mul(t, q.w)), Cross(u, t));
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var n = Normalized(axis);
            float h = angle * Deg2Rad * 0.5f, s = (float)Math.Sin(h);
            return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
        }

        public static Quaternion Euler(Vector3 e)
        {
            var qx = AngleAxis(e.x, new Vector3(1f, 0f, 0f));
            var qy = AngleAxis(e.y, new Vector3(0f, 1f, 0f));
            var qz = AngleAxis(e.z, new Vector3(0f, 0f, 1f));
            return Mul(Mul(qy, qx), qz);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var f = Normalized(forward);
            if (Dot(f, f) < 1e-10f) return new Quaternion(0f, 0f, 0f, 1f);
            var r = Normalized(Cross(up, f));
            if (Dot(r, r) < 1e-10f) r = Normalized(Cross(Math.Abs(f.y) < 0.9f ? new Vector3(0f, 1f, 0f) : new Vector3(1f, 0f, 0f), f));
            var u = Cross(f, r);
            return FromMatrix(r.x, u.x, f.x, r.y, u.y, f.y, r.z, u.z, f.z);
        }

        public static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            var a = Normalized(from);
            var b = Normalized(to);
            float d = Dot(a, b);
            if (d > 0.999999f) return new Quaternion(0f, 0f, 0f, 1f);
            if (d < -0.999999f)
            {
                var axis = Cross(new Vector3(1f, 0f, 0f), a);
                if (Dot(axis, axis) < 1e-6f) axis = Cross(new Vector3(0f, 1f, 0f), a);
                return AngleAxis(180f, axis);
            }
            var c = Cross(a, b);
            return Normalize(new Quaternion(c.x, c.y, c.z, 1f + d));
        }

        static Quaternion FromMatrix(float m00, float m01, float m02, float m10, float m11, float m12, float m20, float m21, float m22)
        {
            float tr = m00 + m11 + m22;
            float x, y, z, w;
            if (tr > 0f)
            {
                float s = (float)Math.Sqrt(tr + 1f) * 2f;
                w = 0.25f * s; x = (m21 - m12) / s; y = (m02 - m20) / s; z = (m10 - m01) / s;
            }
            else if (m00 > m11 && m00 > m22)
            {
                float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
                w = (m21 - m12) / s; x = 0.25f * s; y = (m01 + m10) / s; z = (m02 + m20) / s;
            }
            else if (m11 > m22)
            {
                float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
                w = (m02 - m20) / s; x = (m01 + m10) / s; y = 0.25f * s; z = (m12 + m21) / s;
            }
            else
            {
                float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
                w = (m10 - m01) / s; x = (m02 + m20) / s; y = (m12 + m21) / s; z = 0.25f * s;
            }
            return Normalize(new Quaternion(x, y, z, w));
        }
    }
}
