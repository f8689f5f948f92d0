/*
 * Dwell clicking: each frame it raycasts the screen centre through UIManager and tracks the first
 * Button hit with enter and exit events. It clicks that button after it stays under the centre for
 * 2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace TELRATO
{
    public class VRInput : MonoBehaviour
    {
        [SerializeField]
        GraphicRaycaster _graphicRaycaster = null;
        Button _oldPickButton = null;

        float _accumTime = 0.0f;

        private void Update()
        {
            PointerEventData pe = new PointerEventData(null);
            pe.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            List<RaycastResult> list = new List<RaycastResult>();
            UIManager.instance.Raycast(pe, list);
            Button button = null;
            if (list.Count > 0)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Button tempButton = list[i].gameObject.GetComponent<Button>();
                    if (tempButton != null)
                    {
                        button = tempButton;
                        break;
                    }
                }
                if (button != null)
                {
                    if (_oldPickButton != button)
                    {
                        if (_oldPickButton != null)
                        {
                            ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerExitHandler);
                        }
                        ExecuteEvents.Execute(button.gameObject, pe, ExecuteEvents.pointerEnterHandler);
                        _oldPickButton = button;
                        // The dwell timer restarts whenever a different button becomes hovered.
                        _accumTime = 0.0f;
                    }
                }
                else
                {
                    if (_oldPickButton != null)
                    {
                        ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerExitHandler);
                    }
                    _oldPickButton = null;
                }
            }
            else
            {
                if (_oldPickButton != null)
                {
                    ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerExitHandler);
                }
                _oldPickButton = null;
            }

            if (button != null && _oldPickButton == button)
            {
                _accumTime += Time.deltaTime;
                // Example: at 60 frames per second, about 120 consecutive frames on one button
                // reach 2 s and click it.
                if (_accumTime >= 2.0f)
                {
                    ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerClickHandler);
                    _accumTime = 0.0f;
                    // Clearing the hovered button makes the next frame treat it as newly entered,
                    // with another enter event and a fresh timer. Keeping the centre on it
                    // therefore clicks again every 2 s.
                    _oldPickButton = null;
                }
            }
            else
            {
                // Any frame without the same button under the centre discards the accumulated
                // time.
                _accumTime = 0.0f;
            }
        }
    }
}
