/*
 * Simulates a click on the UI element under the center of the screen. ButtonDown raycasts,
 * remembers the first enabled Button it hits and sends that Button pointer-down. ButtonUp raycasts
 * again and sends a click only if the same Button is still under the center, then sends pointer-up
 * to the pressed Button. Toggles are flipped directly on release. Both halves do nothing in a
 * frame locked by UICommand.lockClick.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO.Command
{
    public class UIClickCommand : UICommand
    {
        /// <summary>
        /// Holds the Button pressed in ButtonDown; ButtonUp compares against it and clears it at
        /// the end.
        /// </summary>
        GameObject _pickObject = null;

        public UIClickCommand(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonDown()
        {
            if (IsLockClick())
            {
                return;
            }

            // The tooltip's _expect is raised while the button is pressed and lowered on release,
            // and the tooltip is hidden at press.
            TSingleton<ContentsManager>.instance._tooltipUI._expect = true;
            TSingleton<ContentsManager>.instance._tooltipUI.Hide();
            PointerEventData pointerEventData = new PointerEventData(null)
            {
                position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f)
            };

            List<RaycastResult> results = new List<RaycastResult>();
            UIManager.instance.Raycast(pointerEventData, results);

            if (results.Count > 0)
            {
                // Results are walked in the order the raycast returns them, and the first enabled
                // Button wins.
                for (int i = 0; i < results.Count; ++i)
                {
                    Button button = results[i].gameObject.GetComponent<Button>();
                    if (button != null && button.enabled)
                    {
                        _pickObject = button.gameObject;
                        break;
                    }
                }

                if (_pickObject != null)
                {
                    ExecuteEvents.Execute(_pickObject, pointerEventData, ExecuteEvents.pointerDownHandler);
                }
            }
        }

        public override void ButtonUp()
        {
            if (IsLockClick())
            {
                return;
            }
			
            TSingleton<ContentsManager>.instance._tooltipUI._expect = false;
            PointerEventData pointerEventData = new PointerEventData(null)
            {
                position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f)
            };
			
            List<RaycastResult> results = new List<RaycastResult>();
            UIManager.instance.Raycast(pointerEventData, results);
			
            GameObject pickObject = null;
            if (results.Count > 0)
            {
                for (int i = 0; i < results.Count; ++i)
                {
                    Button button = results[i].gameObject.GetComponent<Button>();
                    if (button != null && button.enabled)
                    {
                        pickObject = button.gameObject;
                        break;
                    }

                    // Checked only when the current hit has no enabled Button. A Toggle on that
                    // object or a parent is flipped and the method returns at once, before the
                    // pointer-up dispatch and before _pickObject is cleared.
                    Toggle toggle = results[i].gameObject.GetComponentInParent<Toggle>();
			        if(toggle != null && toggle.enabled)
					{
						toggle.isOn = !toggle.isOn;
						UIManager.instance._uiResources._click.OncePlay();
						return;
					}
                }
				
			    // Releasing over a different Button, or over none, produces no click; pointer-up
			    // still goes to the pressed Button below.
			    if (pickObject != null && pickObject == _pickObject)
                {
                    ExecuteEvents.Execute(pickObject, pointerEventData, ExecuteEvents.pointerClickHandler);
                    UIManager.instance._uiResources._click.OncePlay();
                }
            }
			
			if (_pickObject != null)
            {
                ExecuteEvents.Execute(_pickObject, pointerEventData, ExecuteEvents.pointerUpHandler);
            }
			
			_pickObject = null;
        }
    }
}
