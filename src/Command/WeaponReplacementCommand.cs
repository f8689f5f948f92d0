/*
 * Rebinds the shared WeaponOnFireCommand to one weapon when this command's key is pressed, then
 * refreshes the weapon HUD.
 */
using TELRATO.Input.Command;

namespace TELRATO.Command
{
    /// <summary>
    /// Switches the shared fire command to this weapon and key when pressed. Ignored while paused.
    /// </summary>
    public class WeaponReplacementCommand : ICommand
    {
        private Weapon _weapon;
        private WeaponOnFireCommand _fireCommand;
        TELRATO.Input.ECommand _command;

        public WeaponReplacementCommand(Weapon weapon, WeaponOnFireCommand command, TELRATO.Input.ECommand value)
        {
            _weapon = weapon;
            _fireCommand = command;

            _keyValue = (int)value;
            _command = value;
        }
        public override void Execute(float intensity)
        {
            // Any nonzero intensity triggers, including a negative one. Pressing the key of the
            // weapon already bound makes SetWeapon a no-op, but the HUD is still refreshed.
            if (TSingleton<GameEnviroment>.instance.isPauseGame || intensity == 0f)
            {
                return;
            }
            _fireCommand.SetWeapon(_weapon, _command);
            TSingleton<CommandManager>.instance.SelectWeaponUI();
        }
    }
}
