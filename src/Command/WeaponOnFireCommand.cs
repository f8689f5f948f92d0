/*
 * Fires or releases the currently bound weapon from an input intensity, and registers itself with
 * a subject when constructed. Execute drops input while the game is paused, during a shutter
 * outside Special stages, when no weapon is bound, or during a story dialog. A ready bomber
 * function takes the input instead of the weapon. SetWeapon rebinds the command and releases the
 * old weapon first.
 */
using TELRATO.Input.Command;
using UnityEngine;

namespace TELRATO.Command
{
    public class WeaponOnFireCommand : ICommand
    {
        private Weapon _weapon;
        /// <summary>
        /// True after a positive-intensity call fired the weapon, so HoldFire is sent only once on
        /// release.
        /// </summary>
        private bool _press;
        private BomberFunction _function;

        public WeaponOnFireCommand(ISubject subject, Weapon weapon, TELRATO.Input.ECommand value)
        {
            _weapon = weapon;
            _keyValue = (int)value;

            inputSubject = subject;
            inputSubject.RegisterObserver(this);
        }

        public void SetWeapon(Weapon weapon, TELRATO.Input.ECommand value)
        {
            // Passing the same weapon returns early, even when the key value differs.
            if (_weapon == weapon)
            {
                return;
            }

            // Execute(0) sends HoldFire to the old weapon if it was firing before the swap.
            Execute(0.0f);

            _weapon = weapon;
            _keyValue = (int)value;

            if (_function != null)
            {
                _function.Cancel();
            }
        }

        public void SelectWeaponUI()
        {
            TSingleton<ContentsManager>.instance._vrHudUI.HudUINormal.SelectWeapon((TELRATO.Input.ECommand)_keyValue);
        }

        public void SetBomberFunction(BomberFunction function)
        {
            _function = function;
        }

        public override void Execute(float intensity)
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                _press = false;
                return;
            }

            if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
            {
                if (TSingleton<GameEnviroment>.instance.isShutter)
                {
                    _press = false;
                    return;
                }
            }

            if (_weapon == null)
            {
                return;
            }

            if (TSingleton<ContentsManager>.instance._dialogUI.IsStory())
            {
                return;
            }

            // While the bomber function is ready, every call goes to it whatever the intensity,
            // and the weapon HUD selection is refreshed.
            if(_function != null && _function.IsReady())
            {
                _function.InputProcess(102);

                SelectWeaponUI();
            }
            else
            {
                if (intensity > 0.0f)
                {
                    // OnFireWeapon is called on every positive call, not only the first one.
                    GameManager.instance.GetCurWeaponManager().OnFireWeapon(_weapon);
                    _press = true;
                }
                else if (_press)
                {
                    _press = false;
                    GameManager.instance.GetCurWeaponManager().HoldFire(_weapon);
                }

                // Runs after either branch, so the crosshair aim is disabled whenever curammocount
                // is 0, even on release.
                if (_weapon.curammocount == 0)
                {
                    if (TSingleton<ContentsManager>.instance._vrHudUI.Crosshair != null)
                    {
                        TSingleton<ContentsManager>.instance._vrHudUI.Crosshair.SetDisableAim();
                    }
                }
            }
        }
    }
}
