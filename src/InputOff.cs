/*
 * Switches on check mode and blocks player input, keeping only the Ok, RotateX and RotateY
 * commands usable, then finishes.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.Input;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class InputOff : ActionTask
    {
        protected override void OnExecute()
        {
            // With no InputManager instance, EndAction is never reached and the task stays
            // running.
            if (InputManager.instance != null)
            {
                InputManager.instance.SetCheckMode(true);
                // Disabling everything must come before the three UseCommand calls, or those
                // commands would be switched off again.
                InputManager.instance.SetAllUse(false);
                InputManager.instance.UseCommand(ECommand.Ok, true);
                InputManager.instance.UseCommand(ECommand.RotateX, true);
                InputManager.instance.UseCommand(ECommand.RotateY, true);
                EndAction();
            }
        }
    }
}
