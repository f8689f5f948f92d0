/*
 * Singleton that builds gameplay and UI command objects and registers them with InputManager under
 * their command keys. SetCommand clears the registry, then adds rotation, movement, boost and
 * weapon commands for a user. On the Daydream_v2 device it registers one merged fire command plus
 * per-weapon replacement commands; elsewhere it registers one fire command per weapon. UI commands
 * are created once in field initializers and toggled in and out by the UI methods, while
 * ResetKeyList and ResetUICommand clear registrations and command state.
 */
using UnityEngine;

using TELRATO.Input.Command;

using TELRATO.Command;
using System.Collections.Generic;
using TELRATO.Input;

namespace TELRATO
{
    public class CommandManager : TSingleton<CommandManager>
    {
        /// <summary>
        /// Base key for per-weapon fire commands outside Daydream_v2: each normal weapon uses 100
        /// plus its position among normal weapons, counted from zero.
        /// </summary>
        const int NormalFireCommandStart = 100;

        /// <summary>
        /// Stays set only in the Daydream_v2 layout. SetWeaponList clears it after each use, so
        /// SetBomberFunction and SelectWeaponUI do nothing after that path.
        /// </summary>
        TELRATO.Command.WeaponOnFireCommand _weaponFire;

        TELRATO.Command.GunshipMoveForwardCommand _moveForward;
        TELRATO.Command.GunshipMoveBackwardCommand _moveBackward;
        TELRATO.Command.GunshipMoveRightCommand _moveRight;
        TELRATO.Command.GunshipMoveUpCommand _moveUp;

        TELRATO.Command.GunshipBoostCommand _moveBoost;

        TELRATO.Command.GunshipRotateXCommand _moveRotateX;
        TELRATO.Command.GunshipRotateYCommand _moveRotateY;

        /// <summary>
        /// Shared by every fire command this class creates; its observers are cleared in
        /// ResetKeyList.
        /// </summary>
        InputSubjectWeaponFire _weaponFireSubject = new InputSubjectWeaponFire();

        /// <summary>
        /// Each UI command is a single instance reused across every add and remove.
        /// </summary>
        UIOkCommand _uiOkCommand = new UIOkCommand(ECommand.Ok);
        UIBackCommand _uiBackCommand = new UIBackCommand(ECommand.Back);
        UIHelpCommand _uiHelpCommand = new UIHelpCommand(ECommand.Help);
        UIOptionCommand _uioptionCommand = new UIOptionCommand(ECommand.Option);
        UIClickCommand _uiClickCommand = new UIClickCommand(ECommand.UIClick);
        UIDownUpCommnad _uiDownUpCommnad = new UIDownUpCommnad(ECommand.UIDownUp);
        UIPageDownCommand _uiPageDownCommand = new UIPageDownCommand(ECommand.UIPageDown);
        UIPageUpCommand _uiPageUpCommand = new UIPageUpCommand(ECommand.UIPageUp);
        UIPageSlideXCommand _uiPageSlideXCommand = new UIPageSlideXCommand(ECommand.UIPageSlideX);
        UIPageSlideYCommand _uiPageSlideYCommand = new UIPageSlideYCommand(ECommand.UIPageSlideY);

        UISwipeXCommand _uiSwipeXCommand = new UISwipeXCommand(ECommand.UISwipeX);
        UISwipeYCommand _uiSwipeYCommand = new UISwipeYCommand(ECommand.UISwipeY);

        /// <summary>
        /// Last values passed to UIInput, read back by the GetState methods.
        /// </summary>
        bool _bCurOK = false;
        bool _bCurBack = false;
        bool _bCurOption = false;

        /// <summary>
        /// Adds or removes the four page commands as a set.
        /// </summary>
        public void UIPage(bool active)
        {
            if (active == true)
            {
                InputManager.instance.AddCommand(_uiPageDownCommand);
                InputManager.instance.AddCommand(_uiPageUpCommand);

                InputManager.instance.AddCommand(_uiPageSlideXCommand);
                InputManager.instance.AddCommand(_uiPageSlideYCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiPageDownCommand);
                InputManager.instance.RemoveCommand(_uiPageUpCommand);

                InputManager.instance.RemoveCommand(_uiPageSlideXCommand);
                InputManager.instance.RemoveCommand(_uiPageSlideYCommand);
            }
        }

        public void UISwipe(bool active)
        {
            if (active == true)
            {
                InputManager.instance.AddCommand(_uiSwipeXCommand);
                InputManager.instance.AddCommand(_uiSwipeYCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiSwipeXCommand);
                InputManager.instance.RemoveCommand(_uiSwipeYCommand);
            }
        }

        public void UIClick(bool active)
        {
            if (active == true)
            {
                InputManager.instance.AddCommand(_uiClickCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiClickCommand);
            }
        }     

        public void UIDownUp(bool active)
        {
            if(active == true)
            {
                InputManager.instance.AddCommand(_uiDownUpCommnad);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiDownUpCommnad);
            }
        }
        public void UIHelp(bool help)
        {
            if (help == true)
            {
                InputManager.instance.AddCommand(_uiHelpCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiHelpCommand);
            }
        }
        public void UIOption(bool option)
        {
            if(option == true)
            {
                InputManager.instance.AddCommand(_uioptionCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uioptionCommand);
            }
        }
        

        /// <summary>
        /// Registers or unregisters OK and Back. The option flag is only recorded for
        /// GetStateOption; the option command itself is toggled through UIOption.
        /// </summary>
        public void UIInput(bool ok, bool back, bool option = false)
        {
            if (ok)
            {
                InputManager.instance.AddCommand(_uiOkCommand);
            }
            else
            {
	            InputManager.instance.RemoveCommand(_uiOkCommand);
            }
            if (back)
            {
                InputManager.instance.AddCommand(_uiBackCommand);
            }
            else
            {
                InputManager.instance.RemoveCommand(_uiBackCommand);
            }

            _bCurBack = back;
            _bCurOK = ok;
            _bCurOption = option;
        }

        public bool GetStateBack()
        {
            return _bCurBack;
        }

        public bool GetStateOK()
        {
            return _bCurOK;
        }

        public bool GetStateOption()
        {
            return _bCurOption;
        }

        /// <summary>
        /// Daydream_v2 is routed to the merged-fire layout before anything is cleared.
        /// </summary>
        public void SetCommand(User user)
        {
            if (InputManager.instance.GetCurrentType() == Input.Device.EType.Daydream_v2)
            {
                SetCommand_Ver2(user);
                return;
            }

            // Clears all registered commands first, so the new user's commands replace the
            // previous set rather than adding to it.
            InputManager.instance.ClearCommand();

            SetRotate(user.gameObject);
            SetMoveMent(user.movement);
            SetWeaponList(user._weaponManager._listWeapon);
        }

        //공격을 하나로 합쳐보자!
        public void SetCommand_Ver2(User user)
        {
            InputManager.instance.ClearCommand();

            SetRotate(user.gameObject);
            SetMoveMent(user.movement);
            SetWeaponList_Ver2(user._weaponManager._listWeapon);
        }

        public void SetBomberFunction(BomberFunction function)
        {
            if (_weaponFire != null)
            {
                _weaponFire.SetBomberFunction(function);
            }
        }

        public void SelectWeaponUI()
        {
            if(_weaponFire != null)
            {
                _weaponFire.SelectWeaponUI();
            }
        }

        /// <summary>
        /// Adds a command built elsewhere, such as an ActiveSkillCommand variant, without clearing
        /// existing ones.
        /// </summary>
        public void SetActiveSkill(ICommand activeSkillCommand)
        {
            InputManager.instance.AddCommand(activeSkillCommand);
        }

        /// <summary>
        /// Creates new rotation commands on each call, replacing the fields.
        /// </summary>
        private void SetRotate(GameObject gunshipObj)
        {
            _moveRotateX = new TELRATO.Command.GunshipRotateXCommand(gunshipObj, ECommand.RotateX);
            _moveRotateY = new TELRATO.Command.GunshipRotateYCommand(gunshipObj, ECommand.RotateY);

            InputManager.instance.AddCommand(_moveRotateX);
            InputManager.instance.AddCommand(_moveRotateY);
        }

        private void SetMoveMent(Movement move)
        {
            _moveForward = new TELRATO.Command.GunshipMoveForwardCommand(move, ECommand.MoveForward);
            _moveBackward = new TELRATO.Command.GunshipMoveBackwardCommand(move, ECommand.MoveBackward);
            _moveRight = new TELRATO.Command.GunshipMoveRightCommand(move, ECommand.MoveRight);
            _moveUp = new TELRATO.Command.GunshipMoveUpCommand(move, ECommand.MoveUp);

            _moveBoost = new TELRATO.Command.GunshipBoostCommand(move, ECommand.Boost);

            InputManager.instance.AddCommand(_moveForward);
            InputManager.instance.AddCommand(_moveBackward);
            InputManager.instance.AddCommand(_moveRight);
            InputManager.instance.AddCommand(_moveUp);

            InputManager.instance.AddCommand(_moveBoost);
        }

        /// <summary>
        /// Also callable directly, so it repeats the Daydream_v2 check and hands off to the merged
        /// layout.
        /// </summary>
        public void SetWeaponList(List<Weapon> weaponList)
        {
            if(weaponList == null)
            {
                return;
            }

            if (InputManager.instance.GetCurrentType() == Input.Device.EType.Daydream_v2)
            {
                SetWeaponList_Ver2(weaponList);
                return;
            }
            _weaponFire = null;

            //AUTO Weapon
            int keyCmd = 0;
            // Only Normal fire-type weapons get keys, numbered by their order among normal
            // weapons; for example, [Normal, other, Normal] gives keys 100 and 101.
            for (int i = 0; i < weaponList.Count; i++)
            {
                Weapon weapon = weaponList[i];
                if (weapon.weaponbasedata._eFireType == EFireType.Normal)
                {
                    _weaponFire = new TELRATO.Command.WeaponOnFireCommand(_weaponFireSubject, weapon, (ECommand)(NormalFireCommandStart + keyCmd));
                    int cmdIndex = NormalFireCommandStart + keyCmd;
                    // An existing key is replaced in place rather than added twice.
                    if (InputManager.instance.ContainsKeyCommand(cmdIndex) == false)
                    {
                        InputManager.instance.AddCommand(_weaponFire);
                    }
                    else
                    {
                        InputManager.instance.SetCommand((ECommand)cmdIndex, _weaponFire);
                    }

                    _weaponFire = null;
                    keyCmd++;
                }
            }
        }

        public void SetWeaponList_Ver2(List<Weapon> weaponList)
        {
            if (weaponList == null)
            {
                return;
            }

            // One Fire command serves every weapon and starts with no weapon; the replacement
            // commands swap which weapon it fires.
            _weaponFire = new TELRATO.Command.WeaponOnFireCommand(_weaponFireSubject, null, ECommand.Fire);
            int cmdIndex = (int)ECommand.Fire;
           
            if(InputManager.instance.ContainsKeyCommand(cmdIndex) == false)
            {
                InputManager.instance.AddCommand(_weaponFire);
            }
            else
            {
                InputManager.instance.SetCommand((ECommand)cmdIndex, _weaponFire);
            }

            TELRATO.Command.WeaponReplacementCommand weaponReplacement = null;

            int keyCmd = 0;
            // Each normal weapon gets a replacement command keyed WeaponReplacement plus n, where
            // n counts normal weapons; for example, [Normal, Normal] gives offsets 0 and 1.
            for (int i = 0; i < weaponList.Count; i++)
            {
                Weapon weapon = weaponList[i];
                if (weapon.weaponbasedata._eFireType == EFireType.Normal)
                {
                    weaponReplacement = new TELRATO.Command.WeaponReplacementCommand(weapon, _weaponFire, (ECommand)((int)ECommand.WeaponReplacement + keyCmd));
                    int cmdIndexReplacement = (int)ECommand.WeaponReplacement + keyCmd;
                    if (InputManager.instance.ContainsKeyCommand(cmdIndexReplacement) == false)
                    {
                        InputManager.instance.AddCommand(weaponReplacement);
                    }
                    else
                    {
                        InputManager.instance.SetCommand((ECommand)cmdIndexReplacement, weaponReplacement);
                    }

                    weaponReplacement = null;
                    keyCmd++;

                    // The first list entry is loaded into the fire command at once, with its
                    // replacement key, only when that entry is a normal weapon.
                    if(i == 0)
                    {
                        _weaponFire.SetWeapon(weapon, (ECommand)cmdIndexReplacement);
                    }
                }
            }
        }

        /// <summary>
        /// Forwards by integer key, so value must match a key registered above.
        /// </summary>
        public void ExecuteCommand(ECommand value, float intensity)
        {
            InputManager.instance.ExecuteCommand((int)value, intensity);
        }
        
        /// <summary>
        /// Unlike SetCommand, this also drops fire-subject observers and the held fire command.
        /// </summary>
        public void ResetKeyList()
        {
            _weaponFireSubject.ClearObserver();
            InputManager.instance.ClearCommand();
            _weaponFire = null;
        }

        /// <summary>
        /// Resets each button, click, up-down and page command.
        /// </summary>
        public void ResetUICommand()
        {
            _uiOkCommand.Reset();
            _uiBackCommand.Reset();
            _uiHelpCommand.Reset();
            _uioptionCommand.Reset();
            _uiClickCommand.Reset();
            _uiDownUpCommnad.Reset();
            _uiPageDownCommand.Reset();
            _uiPageUpCommand.Reset();
            _uiPageSlideXCommand.Reset();
            _uiPageSlideYCommand.Reset();
        }
    }
}
