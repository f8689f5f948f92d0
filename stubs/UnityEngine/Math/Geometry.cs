// Stand-in for Unity's engine (UnityEngine): Rect, Bounds and Ray, for real; Matrix4x4's values.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        [SerializeField] float _x, _y, _width, _height;

        public Rect(float x, float y, float width, float height) { _x = x; _y = y; _width = width; _height = height; }
        public Rect(Vector2 position, Vector2 size) { _x = position.x; _y = position.y; _width = size.x; _height = size.y; }

        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public float width { get { return _width; } set { _width = value; } }
        public float height { get { return _height; } set { _height = value; } }

        public Vector2 position { get { return new Vector2(_x, _y); } set { _x = value.x; _y = value.y; } }
        public Vector2 size { get { return new Vector2(_width, _height); } set { _width = value.x; _height = value.y; } }
        public Vector2 center
        {
            get { return new Vector2(_x + _width / 2f, _y + _height / 2f); }
            set { _x = value.x - _width / 2f; _y = value.y - _height / 2f; }
        }
        /// <summary>
        /// This stub orders min and max per axis, so with a negative width or height they come out
        /// swapped: width -4 from x 10 gives min.x 6 and max.x 10. Unity's Rect.min is always (x,
        /// y) and max is (x + width, y + height).
        /// </summary>
        public Vector2 min => new Vector2(Math.Min(_x, _x + _width), Math.Min(_y, _y + _height));
        public Vector2 max => new Vector2(Math.Max(_x, _x + _width), Math.Max(_y, _y + _height));

        public void Set(float x, float y, float width, float height) { _x = x; _y = y; _width = width; _height = height; }

        /// <summary>
        /// Because min and max are ordered per axis, a rect with a negative width or height still
        /// contains the points between its edges in this stub; Unity's Contains(Vector2) finds no
        /// point inside such a rect.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            Vector2 lo = min, hi = max;
            return point.x >= lo.x && point.x < hi.x && point.y >= lo.y && point.y < hi.y;
        }

        public bool Contains(Vector3 point) => Contains(new Vector2(point.x, point.y));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", _x, _y, _width, _height);
    }

    public struct Bounds
    {
        [SerializeField] Vector3 _center, _extents;

        public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }

        public Vector3 center { get { return _center; } set { _center = value; } }
        public Vector3 extents { get { return _extents; } set { _extents = value; } }
        public Vector3 size { get { return _extents * 2f; } set { _extents = value * 0.5f; } }
        public Vector3 min => _center - _extents;
        public Vector3 max => _center + _extents;

        public bool Contains(Vector3 point)
        {
            Vector3 lo = min, hi = max;
            return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", _center, _extents);
    }

    public struct Ray
    {
        [SerializeField] Vector3 _origin, _direction;

        public Ray(Vector3 origin, Vector3 direction) { _origin = origin; _direction = direction.normalized; }

        public Vector3 origin { get { return _origin; } set { _origin = value; } }
        public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }

        public Vector3 GetPoint(float distance) => _origin + _direction * distance;

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Origin: {0}, Dir: {1}", _origin, _direction);
    }

    // Row r, column c in mRC; Transform.localToWorldMatrix fills it, Gizmos.matrix keeps it.
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03;
        public float m10, m11, m12, m13;
        public float m20, m21, m22, m23;
        public float m30, m31, m32, m33;
    }
}
