using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TELRATO.Input.Command;
using TELRATO.Input.Device;
using TELRATO.Input.Device.Mapping;

namespace TELRATO.Input
{
    /// <summary>
    /// Owns the input devices of the platform and the registered commands. Once a frame it reads
    /// every command from the active devices and from values set by on-screen controls, and
    /// executes the registered command with that value (0 when nothing is pressed).
    /// </summary>
    public class InputManager : TSingleton<InputManager>
    {
        /// <summary>
        /// Drives UpdateProcess from the player loop.
        /// </summary>
        private class Updater : MonoBehaviour
        {
            private void Update()
            {
                InputManager.instance.UpdateProcess();
            }
        }

        // Every device made for the platform, and the merged set of those in use.
        private List<Device.Base> _devices = new List<Device.Base>();
        private TELRATO.Input.Base _input = new TELRATO.Input.Base();

        private Command.Base _command = new Command.Base();
        private List<ECommand> _commandList = new List<ECommand>();
        private List<ECommand> _gameCommandList = new List<ECommand>();

        private Framework.Platform _platform;
        private Device.EType _currentType = Device.EType.None;

        private Updater _updater = null;
        private int _deviceUpdateFrame = -1;

        // Values set from on-screen controls: held ones stay until released, frame ones are used
        // once.
        private Dictionary<ECommand, float> _uiHoldValues = new Dictionary<ECommand, float>();
        private Dictionary<ECommand, float> _uiFrameValues = new Dictionary<ECommand, float>();

        private Dictionary<ECommand, float> _lastValues = new Dictionary<ECommand, float>();
        private Dictionary<ECommand, bool> _pressed = new Dictionary<ECommand, bool>();

        // Check mode: only commands marked in use are read; the press and release of those call
        // the callbacks.
        private bool _checkMode = false;
        private Dictionary<ECommand, bool> _useCommand = new Dictionary<ECommand, bool>();
        private Action _callbackPress = null;
        private Action _callbackUp = null;

        private bool _useTilt = true;

        /// <summary>
        /// False while scenes switch or a popup takes over: commands are not read or executed.
        /// </summary>
        public bool IsUpdate { get; set; }

        public InputManager()
        {
            IsUpdate = true;
        }

        public void Initialize()
        {
            // Each command once, in value order; aliases (NONE, WeaponReplacement1) are not
            // repeated and None is no command.
            _commandList = _command._commandList.Where(command => command != ECommand.None).Distinct().ToList();
            _gameCommandList = _commandList.Where(command => _command._uiCommandList.Contains(command) == false).ToList();

            SetAllUse(true);

            if (_updater == null)
            {
                GameObject updaterObject = new GameObject("(singleton) " + typeof(InputManager).ToString());
                _updater = updaterObject.AddComponent<Updater>();
                GameObject.DontDestroyOnLoad(updaterObject);
            }

            IsUpdate = true;
        }

        /// <summary>
        /// Makes the devices of the platform from their mapping assets ("input_" + device type).
        /// The keyboard and gamepads are read on every platform.
        /// </summary>
        public void SetPlatformInput(Framework.Platform platform)
        {
            _platform = platform;
            _devices.Clear();

            Device.EType mainType = Device.EType.StandAlone;

            switch (platform)
            {
                case Framework.Platform.Mobile:
                    AddDevice<Mobile>(Device.EType.Mobile);
                    AddDevice<Device.Mapping.Touch>(Device.EType.Touch);
                    mainType = Device.EType.Mobile;
                    break;
                case Framework.Platform.GearVR:
                    mainType = Device.EType.SamsumgGamePad;
                    break;
                case Framework.Platform.PS4VR:
                    mainType = Device.EType.PSGamePad;
                    break;
                case Framework.Platform.XBox:
                    mainType = Device.EType.XBoxGamePad;
                    break;
                case Framework.Platform.Daydream:
                    AddDevice<DaydreamController>(Device.EType.Daydream);
                    AddDevice<DaydreamController>(Device.EType.Daydream_v2);
                    mainType = Device.EType.Daydream_v2;
                    break;
            }

            AddDevice<Gamepad>(Device.EType.SamsumgGamePad);
            AddDevice<Gamepad>(Device.EType.PSGamePad);
            AddDevice<Gamepad>(Device.EType.XBoxGamePad);
            AddDevice<Gamepad>(Device.EType.SteelSeries);
            AddDevice<StandAlone>(Device.EType.StandAlone);

            // Without a device of the platform's own kind, the first one made is used.
            if (FindDevice(mainType) == null && _devices.Count > 0)
            {
                mainType = _devices[0]._deviceType;
            }

            _currentType = Device.EType.None;
            UseDevice(mainType);
        }

        private void AddDevice<T>(Device.EType deviceType) where T : Device.Mapping.Base
        {
            T mapping = ResourceManager.instance.LoadResource<T>("input_" + deviceType.ToString(), false, false);
            if (mapping == null)
            {
                Debug.LogWarning("Input mapping not found : " + deviceType.ToString());
                return;
            }

            Entity entity = null;
            switch (deviceType)
            {
                case Device.EType.StandAlone:
                    entity = new StandAloneEntity();
                    break;
                case Device.EType.Mobile:
                    MobileEntity mobile = new MobileEntity();
                    mobile._mobileInputMapping = mapping as Mobile;
                    mobile._useTilt = _useTilt;
                    entity = mobile;
                    break;
                case Device.EType.Touch:
                    entity = new TouchEntity();
                    break;
                case Device.EType.SamsumgGamePad:
                case Device.EType.PSGamePad:
                case Device.EType.XBoxGamePad:
                case Device.EType.SteelSeries:
                    entity = new GamepadEntity();
                    break;
                case Device.EType.Daydream:
                case Device.EType.Daydream_v2:
                    entity = new DaydreamEntity();
                    break;
            }

            if (entity == null)
            {
                return;
            }

            _devices.Add(new Device.Base(deviceType, entity, mapping));
        }

        /// <summary>
        /// Chooses the device the player controls with. The two Daydream devices are one
        /// controller with two mappings, so only the chosen one is read; other devices stay in use.
        /// A type that this platform has no device for is ignored.
        /// </summary>
        public void SetInputDevice(Device.EType deviceType)
        {
            if (FindDevice(deviceType) == null)
            {
                return;
            }

            // Released first so no command stays held on the device that is dropped.
            if (_currentType != deviceType && _currentType != Device.EType.None)
            {
                RunGameCommandExecuteValueZero();
            }

            UseDevice(deviceType);

            // The chosen device is the saved controller mode that the next start (UserData) and
            // the option screen's Show set again.
            Singleton<UserData>.instance.User.Data.controllerMode = (int)deviceType;
            Singleton<UserData>.instance.OnSave();
        }

        /// <summary>
        /// Rebuilds the set of devices read: all but the Daydream mapping not chosen.
        /// </summary>
        private void UseDevice(Device.EType deviceType)
        {
            _currentType = deviceType;

            _input.Clear();
            for (int i = 0; i < _devices.Count; ++i)
            {
                Device.Base device = _devices[i];
                bool isDaydream = device._deviceType == Device.EType.Daydream || device._deviceType == Device.EType.Daydream_v2;

                device._use = (isDaydream == false) || device._deviceType == deviceType;
                if (device._use)
                {
                    _input.Add(device);
                }
            }
        }

        public Device.EType GetCurrentType()
        {
            return _currentType;
        }

        public Device.Base FindDevice(Device.EType deviceType)
        {
            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._deviceType == deviceType)
                {
                    return _devices[i];
                }
            }

            return null;
        }

        // Command ///////////////////////////////////////////////////////////////////////////////
        public void AddCommand(ICommand command)
        {
            // A command already bound to the key is replaced.
            _command.SetCommand(command._keyValue, command);
        }

        public void RemoveCommand(ICommand command)
        {
            _command.RemoveCommand(command);
            ClearState((ECommand)command._keyValue);
        }

        public void SetCommand(ECommand key, ICommand command)
        {
            _command.SetCommand((int)key, command);
        }

        public bool ContainsKeyCommand(int key)
        {
            return _command.ContainsKeyCommand(key);
        }

        public void ClearCommand()
        {
            _command.Clear();
            _lastValues.Clear();
            _pressed.Clear();
            _uiHoldValues.Clear();
            _uiFrameValues.Clear();
        }

        public void ExecuteCommand(int key, float intensity)
        {
            _command.ExecuteCommand(key, intensity);
        }

        private void ClearState(ECommand command)
        {
            _lastValues.Remove(command);
            _pressed.Remove(command);
            _uiHoldValues.Remove(command);
            _uiFrameValues.Remove(command);
        }

        // Update ////////////////////////////////////////////////////////////////////////////////
        public void UpdateProcess()
        {
            // Devices advance once a frame even when this is called again in the same frame.
            if (_deviceUpdateFrame != Time.frameCount)
            {
                _deviceUpdateFrame = Time.frameCount;
                _input.UpdateDeivces();
            }

            if (IsUpdate == false)
            {
                return;
            }

            for (int i = 0; i < _commandList.Count; ++i)
            {
                ECommand command = _commandList[i];
                int key = (int)command;

                if (_command.ContainsKeyCommand(key) == false)
                {
                    // In check mode a command in use reports its press and release even with
                    // nothing bound to it (the tutorial waits for Back or Ok in play).
                    if (_checkMode && IsUse(command))
                    {
                        CheckCallback(command, ReadCommand(command));
                    }
                    continue;
                }

                if (_checkMode && IsUse(command) == false)
                {
                    // A command switched off while held gets its release once.
                    if (GetLastValue(command) != 0f)
                    {
                        Execute(command, 0f);
                    }
                    continue;
                }

                float intensity = ReadCommand(command);

                if (_checkMode)
                {
                    CheckCallback(command, intensity);
                }

                // A command at rest is executed once (its release), then no more until pressed.
                float last;
                if (intensity == 0f && _lastValues.TryGetValue(command, out last) && last == 0f)
                {
                    continue;
                }

                Execute(command, intensity);
            }

            _uiFrameValues.Clear();
        }

        /// <summary>
        /// The strongest of the device button, axis and gesture readings and the value set from
        /// the screen.
        /// </summary>
        private float ReadCommand(ECommand command)
        {
            Device.EType deviceType = _currentType;
            float value = 0f;

            float weight = 0f;
            if (_input.GetButton(ref deviceType, command, ref weight))
            {
                value = weight;
            }
            else
            {
                // Also lets a device clear the press it recorded for the command.
                _input.GetButtonUp(ref deviceType, command, ref weight);
            }

            float axis = _input.GetAxis(ref deviceType, command);
            if (Mathf.Abs(axis) > Mathf.Abs(value))
            {
                value = axis;
            }

            float gesture = 0f;
            if (_input.GetGesture(ref deviceType, command, ref gesture) && Mathf.Abs(gesture) > Mathf.Abs(value))
            {
                value = gesture;
            }

            float uiValue;
            if (_uiHoldValues.TryGetValue(command, out uiValue) && Mathf.Abs(uiValue) > Mathf.Abs(value))
            {
                value = uiValue;
            }
            if (_uiFrameValues.TryGetValue(command, out uiValue) && Mathf.Abs(uiValue) > Mathf.Abs(value))
            {
                value = uiValue;
            }

            return value;
        }

        private void Execute(ECommand command, float intensity)
        {
            _lastValues[command] = intensity;
            _command.ExecuteCommand((int)command, intensity);
        }

        private float GetLastValue(ECommand command)
        {
            float value;
            if (_lastValues.TryGetValue(command, out value))
            {
                return value;
            }

            return 0f;
        }

        private void CheckCallback(ECommand command, float intensity)
        {
            bool wasPressed;
            _pressed.TryGetValue(command, out wasPressed);

            bool isPressed = intensity > 0f;
            _pressed[command] = isPressed;

            if (isPressed && wasPressed == false)
            {
                if (_callbackPress != null)
                {
                    _callbackPress();
                }
            }
            else if (isPressed == false && wasPressed)
            {
                if (_callbackUp != null)
                {
                    _callbackUp();
                }
            }
        }

        /// <summary>
        /// Releases every game (non-UI) command and drops what the screen controls hold for them,
        /// so nothing stays pressed through a pause or popup.
        /// </summary>
        public void RunGameCommandExecuteValueZero()
        {
            for (int i = 0; i < _gameCommandList.Count; ++i)
            {
                ECommand command = _gameCommandList[i];
                _uiHoldValues.Remove(command);
                _uiFrameValues.Remove(command);

                if (_command.ContainsKeyCommand((int)command))
                {
                    Execute(command, 0f);
                }
            }
        }

        /// <summary>
        /// A value from an on-screen control: Down holds it until Up, None applies it to the next
        /// update only.
        /// </summary>
        public void SetUIInputCommand(ECommand command, float value, EButtonStatus status)
        {
            switch (status)
            {
                case EButtonStatus.Down:
                    _uiHoldValues[command] = value;
                    break;
                case EButtonStatus.Up:
                    _uiHoldValues.Remove(command);
                    break;
                case EButtonStatus.None:
                    _uiFrameValues[command] = value;
                    break;
            }
        }

        // Check mode ////////////////////////////////////////////////////////////////////////////
        public void SetCheckMode(bool checkMode)
        {
            _checkMode = checkMode;
            _pressed.Clear();
        }

        public void SetAllUse(bool use)
        {
            for (int i = 0; i < _commandList.Count; ++i)
            {
                _useCommand[_commandList[i]] = use;
            }
        }

        public void UseCommand(ECommand command, bool use)
        {
            _useCommand[command] = use;
        }

        private bool IsUse(ECommand command)
        {
            bool use;
            if (_useCommand.TryGetValue(command, out use))
            {
                return use;
            }

            return false;
        }

        public void CallbackPress(Action callback)
        {
            _callbackPress = callback;
        }

        public void CallbackUp(Action callback)
        {
            _callbackUp = callback;
        }

        /// <summary>
        /// Leaves only the given command in use; None puts every command back in use.
        /// </summary>
        public void SetCommandIndex(ECommand command)
        {
            if (command == ECommand.None)
            {
                SetAllUse(true);
                return;
            }

            SetAllUse(false);
            UseCommand(command, true);
        }

        // Devices ///////////////////////////////////////////////////////////////////////////////
        public void UseTilt(bool use)
        {
            _useTilt = use;

            for (int i = 0; i < _devices.Count; ++i)
            {
                MobileEntity mobile = _devices[i]._device as MobileEntity;
                if (mobile != null)
                {
                    mobile._useTilt = use;
                }
            }
        }

        /// <summary>
        /// Every device takes its current pose as neutral.
        /// </summary>
        public void Zero()
        {
            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device != null)
                {
                    _devices[i]._device.Zero();
                }
            }
        }

        /// <summary>
        /// The Daydream controllers take their current pointing direction as the tilt reference.
        /// </summary>
        public void InitGoogleVRAxis()
        {
            for (int i = 0; i < _devices.Count; ++i)
            {
                DaydreamEntity daydream = _devices[i]._device as DaydreamEntity;
                if (daydream != null)
                {
                    daydream.InitAxis();
                }
            }
        }
    }
}
