/*
 * Exit confirmation in the pause menu. No returns to the previous pause menu, and Yes deactivates
 * this panel.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class Pause_Exit : SlidePanel
    {
        public void OnButtonNo()
        {
            InGameUI.pauseUI.OnPrevMenu();
        }

        public void OnButtonYes()
        {
            gameObject.SetActive(false);
        }
    }
}
