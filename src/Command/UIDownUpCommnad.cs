/*
 * Sends pointer-down and pointer-up to the first Item_Toolip component under the screen center, so
 * that element receives press and release as a pair.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO.Command
{
    public class UIDownUpCommnad : UICommand
    {
        /// <summary>
        /// Set by ButtonDown and cleared after pointer-up in ButtonUp; it stays null when the press
        /// hit no Item_Toolip.
        /// </summary>
        GameObject pickObject;

        public UIDownUpCommnad(TELRATO.Input.ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonDown()
        {
            PointerEventData pointerEventData = new PointerEventData(null);
            pointerEventData.position = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);

            List<RaycastResult> results = new List<RaycastResult>();
            UIManager.instance.Raycast(pointerEventData, results);
            if (results.Count > 0)
            {
                for (int i = 0; i < results.Count; ++i)
                {
                    // Only the hit object itself is checked, not its parents, and the first match
                    // in raycast order wins.
                    Item_Toolip item = results[i].gameObject.GetComponent<Item_Toolip>();
                    if (item != null)
                    {
                        pickObject = item.gameObject;
                        break;
                    }
                }

                if (pickObject != null)
                {
                    ExecuteEvents.Execute(pickObject, pointerEventData, ExecuteEvents.pointerDownHandler);
                }
            }
        }

        public override void ButtonUp()
        {
            // The release event carries no position and the raycast is not repeated, so pointer-up
            // goes to the pressed object wherever the pointer is now. This class does not check
            // the click lock.
            PointerEventData pointerEventData = new PointerEventData(null);
            if (pickObject != null)
            {
                ExecuteEvents.Execute(pickObject, pointerEventData, ExecuteEvents.pointerUpHandler);
                pickObject = null;
            }
        }
    }
}
