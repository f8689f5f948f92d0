/*
 * Places a tooltip by moving the serialized _offset rect, either onto a given transform's position
 * and rotation or onto the current pointer position in screen coordinates.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_ITooltip : TELRATO.UI.Panel
    {
        [SerializeField]
        private RectTransform _offset;
        

        /// <summary>
        /// Uses the first touch when any touch is active and falls back to the mouse position
        /// otherwise.
        /// </summary>
        private Vector2 GetMousePosition()
        {
            if (UnityEngine.Input.touchCount > 0)
            {
                return UnityEngine.Input.touches[0].position;
            }
            else
            {
                return UnityEngine.Input.mousePosition;
            }
        }

        private void Pivot()
        {
            _offset.pivot = new Vector2 (0f, 1f);

        }

        public void SetOffset(Transform _trans)
        {
            _offset.position = _trans.position;
            _offset.rotation = _trans.rotation;
        }
        public void ProcessMousePos()
        {
            Vector3 pos = GetMousePosition();
            _offset.position = pos;
        }

    
        private void Update()
        {
        }


    }
}
