using UnityEngine;

/// <summary>
/// Debug drawing of shapes made of Debug.DrawLine segments.
/// </summary>
public static class DebugExtension
{
    private const int CIRCLE_SEGMENTS = 16;

    /// <summary>
    /// A cylinder from start to end: a circle of the radius at each end, joined by four lines.
    /// </summary>
    public static void DebugCylinder(Vector3 start, Vector3 end, Color color, float radius, float duration, bool depthTest)
    {
        Vector3 up = end - start;
        if (up == Vector3.zero)
        {
            up = Vector3.up;
        }
        up.Normalize();

        // Any direction across the axis.
        Vector3 right = Vector3.Cross(up, Vector3.forward);
        if (right.sqrMagnitude < 0.0001f)
        {
            right = Vector3.Cross(up, Vector3.right);
        }
        right = right.normalized * radius;
        Vector3 forward = Vector3.Cross(right, up).normalized * radius;

        DebugCircle(start, right, forward, color, duration, depthTest);
        DebugCircle(end, right, forward, color, duration, depthTest);

        Debug.DrawLine(start + right, end + right, color, duration, depthTest);
        Debug.DrawLine(start - right, end - right, color, duration, depthTest);
        Debug.DrawLine(start + forward, end + forward, color, duration, depthTest);
        Debug.DrawLine(start - forward, end - forward, color, duration, depthTest);
    }

    private static void DebugCircle(Vector3 center, Vector3 right, Vector3 forward, Color color, float duration, bool depthTest)
    {
        Vector3 last = center + right;
        for (int i = 1; i <= CIRCLE_SEGMENTS; ++i)
        {
            float angle = (Mathf.PI * 2f) * i / CIRCLE_SEGMENTS;
            Vector3 next = center + right * Mathf.Cos(angle) + forward * Mathf.Sin(angle);
            Debug.DrawLine(last, next, color, duration, depthTest);
            last = next;
        }
    }
}
