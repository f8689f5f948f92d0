/*
 * Leaves check mode and re-enables every input command, undoing InputOff.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class InputOn : ActionTask
    {
        protected override void OnExecute()
        {
            // EndAction only runs when an InputManager exists; otherwise the task keeps running.
            if (InputManager.instance != null)
            {
                InputManager.instance.SetCheckMode(false);
                InputManager.instance.SetAllUse(true);
                EndAction();
            }
        }
    }
}
