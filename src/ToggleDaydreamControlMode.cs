/*
 * NodeCanvas action that switches input between Daydream and Daydream_v2, then resets the current
 * player's commands and recreates its active skill, and ends at once.
 */
using TELRATO.Input.Device;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO {
    [Category("★ TELRATO Tutorial")]
    public class ToggleDaydreamControlMode : ActionTask {
        protected override void OnExecute() {
            EType type = InputManager.instance.GetCurrentType();
            if (type == EType.Daydream) {
                InputManager.instance.SetInputDevice(EType.Daydream_v2);
            }
            else {
                InputManager.instance.SetInputDevice(EType.Daydream);
            }
            
            TSingleton<CommandManager>.instance.SetCommand(GameManager.instance.GetCurPlayer());
            GameManager.instance.GetCurPlayer().CreateActiveSkill();

            EndAction();
        }
    }
}
