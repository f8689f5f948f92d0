/*
 * Pairs a device type with its input entity and mapping, and derives look sensitivity from the
 * active input type and option levels. The constructor initializes the given entity with the
 * mapping, while Initialize can swap in a new entity that matches _deviceType. The sensitivity
 * getters multiply a per-input-type factor from the mapping by a per-level entry chosen through
 * OptionMgr.
 */
using System;
using UnityEngine;

namespace TELRATO.Input.Device
{
    [Serializable]
    public class Base
    {
        [SerializeField]
        public bool _use = false; // 사용하는지

        public EType _deviceType;            // 장치 종류
        public Entity _device;
        public Mapping.Base _mapping;
    

        public Base(EType deviceType, Entity device, Mapping.Base mapping)
        {
            _deviceType = deviceType;        
            _mapping = mapping;
            _device = device;

            // The passed entity is initialized immediately, so a null device throws here.
            _device.Initialize(_mapping);
        }

        /// <summary>
        /// Replaces _device with a new entity for _deviceType and initializes it with the same
        /// mapping. The four gamepad types share GamepadEntity and both Daydream types share
        /// DaydreamEntity; types not listed keep the current entity.
        /// </summary>
        public void Initialize()
        {
            switch (_deviceType)
            {
                case EType.StandAlone:
                    this._device = new StandAloneEntity();
                    this._device.Initialize(this._mapping);
                    break;
                case EType.Mobile:
                    // The mobile entity also receives the mapping as Mapping.Mobile, which is null
                    // when the mapping is of another type.
                    MobileEntity mobile = new MobileEntity();
                    mobile._mobileInputMapping = (_mapping as Mapping.Mobile);
                    this._device = mobile;
                    this._device.Initialize(this._mapping);
                    break;
                case EType.Touch:
                    this._device = new TouchEntity();
                    this._device.Initialize(_mapping);
                    break;
                case EType.SamsumgGamePad:
                case EType.PSGamePad:
                case EType.XBoxGamePad:
                case EType.SteelSeries:
                    this._device = new GamepadEntity();
                    this._device.Initialize(_mapping);
                    break;
                case EType.Daydream:
                case EType.Daydream_v2:
                    this._device = new DaydreamEntity();
                    this._device.Initialize(_mapping);
                    break;
            }
        }

        public void UpdateProcess()
        {
            _device.Update();
        }

        public float GetVerticalSensitivity()
        {
            // Returns zero when no GameManager exists. Option levels are one-based: level 3 with
            // AnalogueSensitivityV of 2 under Analog input gives 2 times VerticalSensitivitys[2].
            if (GameManager.IsExist() == false)
                return 0.0f;

            return TypeToSensitivityV(GameManager.instance._eInputType) * _mapping.VerticalSensitivitys[OptionMgr.instance.VerticalSensitivity - 1];
        }

        public float TypeToSensitivityV(EInputType type)
        {
            // A missing mapping gives a neutral factor of 1, as do input types not listed below.
            if (_mapping == null)
                return 1f;

            float sensitivity = 1f;

            switch (type)
            {
                case EInputType.Classic:           sensitivity = _mapping.TiltSensitivityV; break;
                case EInputType.Keyboard:          sensitivity = _mapping.MouseSensitivityV; break;
                case EInputType.Analog:				
				case EInputType.XBoxGamepad:
				case EInputType.PSGamepad:
				case EInputType.SamsungGamepad:
                case EInputType.SteelSeries:       sensitivity = _mapping.AnalogueSensitivityV; break;
            }

            return sensitivity;
        }

        public float GetHorizontalSensitivity()
        {
            if (GameManager.IsExist() == false)
                return 0.0f;

            // Mirrors the vertical case, using the horizontal option level and table.
            return TypeToSensitivityH(GameManager.instance._eInputType) * _mapping.HorizontalSensitivitys[OptionMgr.instance.HorizontalSensitivity - 1];
        }

        public float TypeToSensitivityH(EInputType type)
        {
            if (_mapping == null)
                return 1f;

            float sensitivity = 1f;

            switch (type)
            {
                case EInputType.Classic:           sensitivity = _mapping.TiltSensitivityH; break;
                case EInputType.Keyboard:          sensitivity = _mapping.MouseSensitivityH; break;
                case EInputType.Analog:				                                         				
				case EInputType.XBoxGamepad:
				case EInputType.PSGamepad:
				case EInputType.SamsungGamepad:
                case EInputType.SteelSeries:       sensitivity = _mapping.AnalogueSensitivityH; break;
            }

            return sensitivity;
        }
    }
}
