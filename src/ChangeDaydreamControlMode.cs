/*
 * Tutorial action that switches the input device to the chosen mode, rebinds commands for the
 * current player, creates its active skill and ends in the same call.
 */
using UnityEngine;
using TELRATO.Input.Device;

namespace TELRATO
{
    /// <summary> 
    /// 조작 방식을 변경함
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class ChangeDaydreamControlMode : NodeCanvas.Framework.ActionTask
    {
        public enum eMODE
        {
            SIMULATION = 8,
            ARCADE = 9,
        }
        public NodeCanvas.Framework.BBParameter<eMODE> _Mode;

        protected override void OnExecute()
        {
            // The cast keeps the number, so SIMULATION passes 8 and ARCADE passes 9 as the device
            // type.
            InputManager.instance.SetInputDevice((TELRATO.Input.Device.EType)_Mode.value);
            TSingleton<CommandManager>.instance.SetCommand(GameManager.instance.GetCurPlayer());
            GameManager.instance.GetCurPlayer().CreateActiveSkill();
            EndAction();
        }
    }
}
