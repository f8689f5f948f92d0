// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI): the canvas and its raycaster. Keeps values; hit-tests graphics by their rectangles.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }

        // A root canvas drawn over the screen covers the screen, as Unity places it.
        internal void FitScreen()
        {
            RectTransform rt = transform as RectTransform;
            if (renderMode != RenderMode.ScreenSpaceOverlay || rt == null || rt.parent != null)
            {
                return;
            }
            rt.sizeDelta = new Vector2(Screen.width, Screen.height);
            rt.position = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
        }
    }

    public static class RectTransformUtility
    {
        // Whether the rectangle, seen on screen through the camera (none for an overlay canvas), holds the point.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null)
            {
                return false;
            }
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            var xs = new float[4];
            var ys = new float[4];
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = corners[i];
                if (cam != null)
                {
                    c = cam.WorldToScreenPoint(c);
                    if (c.z <= 0f)
                    {
                        return false;
                    }
                }
                xs[i] = c.x;
                ys[i] = c.y;
            }
            // Inside a convex quad: the point lies on the same side of all four edges.
            int sign = 0;
            for (int i = 0; i < 4; i++)
            {
                int j = (i + 1) % 4;
                float cross = (xs[j] - xs[i]) * (screenPoint.y - ys[i]) - (ys[j] - ys[i]) * (screenPoint.x - xs[i]);
                int s = cross > 0f ? 1 : (cross < 0f ? -1 : 0);
                if (s == 0)
                {
                    continue;
                }
                if (sign == 0)
                {
                    sign = s;
                }
                else if (s != sign)
                {
                    return false;
                }
            }
            return sign != 0;
        }
    }
}

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay)
                {
                    return null;
                }
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }

        // Every active raycast-target graphic under this canvas whose rectangle holds the point;
        // later in the hierarchy is drawn on top and comes first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.FitScreen();
            }
            Camera cam = eventCamera;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            var hits = new List<RaycastResult>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.IsActive())
                {
                    continue;
                }
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam))
                {
                    continue;
                }
                hits.Add(new RaycastResult { gameObject = g.gameObject, module = this, depth = i, sortingOrder = canvas != null ? canvas.sortingOrder : 0 });
            }
            hits.Sort((a, b) => b.depth.CompareTo(a.depth));
            resultAppendList.AddRange(hits);
        }
    }
}
