// Stand-in for Unity's engine (UnityEngine, UnityEngine.UI): layout. Sizes are estimated from text and sprites; no layout pass runs.
namespace UnityEngine
{
    [System.Flags]
    public enum DrivenTransformProperties
    {
        None = 0,
        SizeDeltaX = 1 << 12,
        SizeDeltaY = 1 << 13,
    }

    // Records which rectangles a layout component drives; the record changes nothing.
    public struct DrivenRectTransformTracker
    {
        public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties) { }

        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutSelfController : ILayoutController { }

    public static class LayoutRebuilder
    {
        // No layout pass runs; a rebuild asked for changes nothing.
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }

    public static class LayoutUtility
    {
        // The largest preferred size (axis 0 = width, 1 = height) of the text and images on the object.
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            float size = 0f;
            if (rect == null)
            {
                return size;
            }
            foreach (Text t in rect.GetComponents<Text>())
            {
                size = System.Math.Max(size, axis == 0 ? t.preferredWidth : t.preferredHeight);
            }
            foreach (Image i in rect.GetComponents<Image>())
            {
                size = System.Math.Max(size, axis == 0 ? i.preferredWidth : i.preferredHeight);
            }
            return size;
        }
    }
}
