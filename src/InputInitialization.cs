/*
 * Returns player input to a neutral state. It reinitialises the weapon button, releases the boost
 * button and resets the control manager. It then stops the gunship's movement on the forward-back,
 * left-right and up-down axes. Each part is skipped when it is null, and the task finishes in the
 * same frame.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class InputInitialization : ActionTask
    {
        protected override void OnExecute()
        {
            // On GearVR and Daydream none of the resets run; the task only finishes.
            if (Framework.instance._platform == Framework.Platform.GearVR ||
            Framework.instance._platform == Framework.Platform.Daydream)
            {
                EndAction();
                return;
            }
            if (InGameUI.weaponButtonUI != null)
            {
                InGameUI.weaponButtonUI.Init();
            }
            if (InGameUI.boostbuttonUI != null)
            {
                InGameUI.boostbuttonUI.OnButtonUp();
            }
            if (InGameUI.controlmanager != null)
            {
                InGameUI.controlmanager.Reset();
            }

            if (GameManager.instance._gunshipObject != null)
            {
                UserMovement move = GameManager.instance._gunshipObject.GetComponent<UserMovement>();
                if (move != null)
                {
                    move.MoveNoneFB();
                    move.MoveNoneLR();
                    move.MoveNoneUD();
                }
            }

            EndAction();
        }

    }
}
