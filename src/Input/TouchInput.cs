using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Camera swipe of the touch scheme: the drag of a finger on the right half of the screen (the
    /// left half holds the move stick) this frame, scaled like Unity's mouse axes (0.1 per pixel).
    /// </summary>
    public static class TouchInput
    {
        private const float PIXEL_TO_AXIS = 0.1f;

        public static float GetAxisX()
        {
            return GetSwipeDelta().x * PIXEL_TO_AXIS;
        }

        public static float GetAxisY()
        {
            return GetSwipeDelta().y * PIXEL_TO_AXIS;
        }

        private static Vector2 GetSwipeDelta()
        {
            for (int i = 0; i < UnityEngine.Input.touchCount; ++i)
            {
                UnityEngine.Touch touch = UnityEngine.Input.GetTouch(i);
                if (touch.phase != TouchPhase.Moved)
                {
                    continue;
                }

                if (touch.position.x > Screen.width * 0.5f)
                {
                    return touch.deltaPosition;
                }
            }

            return Vector2.zero;
        }
    }
}
