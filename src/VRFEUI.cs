/*
 * Turns the scene's canvas into a world-space panel seen by a loaded camera, and drives its
 * buttons from the screen centre. Awake sets up the canvas, the raycaster and the camera. Each
 * Update first raycasts the centre point to track the hovered button, sending enter and exit
 * events when it changes. It then turns N key presses into down, up and click events on that
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace TELRATO
{
    public class VRFEUI : MonoBehaviour
    {

        Camera _vrCamera;

        Canvas _canvas;

        GraphicRaycaster _graphicRaycaster;
        Button _oldPickButton = null;
        Button _downButton = null;

        void Awake()
        {
            Init();
        }


        void Init()
        {
            // FindObjectOfType returns any one active Canvas, so a scene with several canvases
            // gets only one converted.
            _canvas = FindObjectOfType<Canvas>();
            if (_canvas != null)
            {
                _canvas.renderMode = RenderMode.WorldSpace;
                RectTransform rt = _canvas.GetComponent<RectTransform>();
                // A fixed 1280 x 720 panel at half scale with a centred pivot spans 640 x 360
                // world units when the canvas has no scaled parent.
                rt.sizeDelta = new Vector2(1280.0f, 720.0f);
                rt.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                rt.pivot = new Vector2(0.5f, 0.5f);
            }
            else
            {
                Debug.LogError("Canvas 없음");
            }
            _graphicRaycaster = FindObjectOfType<GraphicRaycaster>();
            if (_graphicRaycaster == null)
            {
                Debug.LogError("GraphicRaycaster 없음");
            }

            // Hands the loaded camera object the canvas so that VRFECamera can position itself
            // from it.
            GameObject goVRFECamera = Singleton<ResourceManager>.instance.LoadResource<GameObject>("Common/VR FE Camera", true, false);
            VRFECamera vrFEComponent = goVRFECamera.GetComponent<VRFECamera>();
            if (vrFEComponent != null)
            {
                vrFEComponent._canvas = _canvas;
            }

            _vrCamera = goVRFECamera.GetComponentInChildren<Camera>();
            if (_vrCamera != null && _canvas != null)
            {
                // The loaded camera must be the canvas's event camera for screen-centre raycasts
                // to hit this world-space canvas.
                _canvas.worldCamera = _vrCamera;
            }

        }

        void Update()
        {
            // Hover is refreshed first, so a key press this frame acts on the button now at the
            // centre.
            ExecuteEvent();
            UpdateInput();
        }

        void UpdateInput()
        {
            PointerEventData pe = new PointerEventData(null);
            pe.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            pe.pointerId = -4;
            // 키보드 N 키를 눌렀을때 클릭 이벤트 실행
            if (UnityEngine.Input.GetKeyDown(KeyCode.N))
            {
                if (_oldPickButton != null)
                {
                    // Remembered so that the release clicks only when it lands on the same button
                    // that was pressed.
                    _downButton = _oldPickButton;
                    ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerDownHandler);
                }
            }
            if (UnityEngine.Input.GetKeyUp(KeyCode.N))
            {
                if (_oldPickButton != null)
                    ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerUpHandler);
                // Pointer up goes to whichever button is hovered at release; the click fires only
                // if that is the pressed button, so moving off between press and release cancels
                // it.
                if (_oldPickButton != null && _downButton == _oldPickButton)
                    ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerClickHandler);

            }
        }

        void ExecuteEvent()
        {
            PointerEventData pe = new PointerEventData(null);
            pe.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            List<RaycastResult> list = new List<RaycastResult>();
            _graphicRaycaster.Raycast(pe, list);
            if (list.Count > 0)
            {
                Button button = null;
                // Takes the first hit that carries a Button, so hits on other graphics, such as a
                // child label, are passed over.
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
                    // Events are sent only on change: the old button gets exit before the new one
                    // gets enter, and staying on one button sends nothing.
                    if (_oldPickButton != button)
                    {
                        if (_oldPickButton != null)
                        {
                            ExecuteEvents.Execute(_oldPickButton.gameObject, pe, ExecuteEvents.pointerExitHandler);
                        }
                        ExecuteEvents.Execute(button.gameObject, pe, ExecuteEvents.pointerEnterHandler);
                        _oldPickButton = button;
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
        }
    }
}
