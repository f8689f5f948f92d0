/*
 * Keeps an ordered list of input devices and answers input queries by polling them in the order
 * they were added. Button, button-down, button-up and gesture queries return true at the first
 * device that reports the command, write that device's type into deviceType and stop. Weight is
 * passed to each polled device by reference. UpdateDeivces updates only the devices whose entity
 * is set.
 */
using System.Collections.Generic;

namespace TELRATO.Input
{
    public class Base
    {
        private List<Device.Base> _devices = new List<Device.Base>();

        /// <summary>
        /// Null devices are ignored, so the list holds only non-null wrappers; several devices of
        /// the same type are all kept.
        /// </summary>
        public void Add(Device.Base device)
        {
            if (device == null)
                return;

            _devices.Add(device);
        }

        /// <summary>
        /// Returns the first device added with that type, or null when none matches.
        /// </summary>
        public Device.Base FindDevice(Device.EType deviceType)
        {
            for (int i = 0; i < _devices.Count; i++)
            {
                if (_devices[i]._deviceType == deviceType)
                    return _devices[i];
            }

            return null;
        }

        public void Clear()
        {
            _devices.Clear();
        }
        public void UpdateDeivces()
        {
            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device != null)
                    _devices[i].UpdateProcess();
            }
        }

        public bool GetButton(ref Device.EType deviceType, ECommand command, ref float weight)
        {
            bool isPressed = false;

            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device.GetButton(command, ref weight))
                {
                    isPressed = true;
                    deviceType = _devices[i]._deviceType;
                    break;
                }
            }

            return isPressed;
        }

        public bool GetButtonDown(ref Device.EType deviceType, ECommand command, ref float weight)
        {
            bool isPressed = false;

            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device.GetButtonDown(command, ref weight))
                {
                    isPressed = true;
                    deviceType = _devices[i]._deviceType;
                    break;
                }
            }

            return isPressed;
        }

        public bool GetButtonUp(ref Device.EType deviceType, ECommand command, ref float weight)
        {
            bool isPressed = false;

            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device.GetButtonUp(command, ref weight))
                {
                    isPressed = true;
                    deviceType = _devices[i]._deviceType;
                    break;
                }
            }

            return isPressed;
        }

        /// <summary>
        /// axis takes each device's value in turn, and the loop stops at the first device that sets
        /// focus. With two devices returning 0.3 without focus, then -0.5 with focus, the result is
        /// -0.5 and deviceType is the second device's type. If no device sets focus, the last
        /// device's value is returned and deviceType is unchanged; an empty list gives 0.
        /// </summary>
        public float GetAxis(ref Device.EType deviceType, ECommand command)
        {
            float axis = 0.0f;

            for (int i = 0; i < _devices.Count; ++i)
            {
                bool focus = false;
                axis = _devices[i]._device.GetAxis(command, ref focus);

                if (focus)
                {
                    deviceType = _devices[i]._deviceType;
                    break;
                }
            }

            return axis;
        }

        public bool GetGesture(ref Device.EType deviceType, ECommand command, ref float weight)
        {
            bool isPressed = false;

            for (int i = 0; i < _devices.Count; ++i)
            {
                if (_devices[i]._device.GetGesture(command, ref weight))
                {
                    isPressed = true;
                    deviceType = _devices[i]._deviceType;
                    break;
                }
            }

            return isPressed;
        }
    }
}
