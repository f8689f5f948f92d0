/*
 * Turns phone tilt into axis values. Initialize seeds the filter with the current reading so
 * smoothing starts from the present pose, Update blends each new accelerometer sample into the
 * filtered vector, and GetAxis measures each bound mapping against the neutral pose. Until Zero is
 * called that pose is the zero vector, so the axes read the raw filtered acceleration. Button
 * queries report nothing, so only axes come from this device.
 */
using UnityEngine;
using TELRATO.Input.Device.Mapping;

namespace TELRATO.Input.Device
{
	/// <summary>
	/// Tilt control of a phone: the accelerometer, smoothed by a low-pass filter whose kernel
	/// widths come from the Mobile mapping, drives the mouse-type axes (Mouse_X is the sideways
	/// tilt, Mouse_Y the forward tilt), measured from the pose captured by Zero.
	/// </summary>
	public class MobileEntity : Entity {

		public Mobile _mobileInputMapping;

		/// <summary>
		/// Off in the touch-camera scheme, where tilt axes read 0.
		/// </summary>
		public bool _useTilt = true;

		private Vector3 _vFilteredAcceleration = Vector3.zero;
		private Vector3 _vZeroAcceleration = Vector3.zero;

		public MobileEntity () {}

		public override void Initialize (TELRATO.Input.Device.Mapping.Base inputmapping)
		{
			base.Initialize (inputmapping);

			// A mapping assigned before this call is kept; otherwise the base mapping is cast, and
			// a mapping of another type leaves it null, so Update and GetAxis then do nothing.
			if (_mobileInputMapping == null) {
				_mobileInputMapping = _InputMapping as Mobile;
			}

			if (_mobileInputMapping != null) {
				for (int i = 0; i < _mobileInputMapping._AxisMapping.Count; ++i) {
					_mobileInputMapping._AxisMapping [i].Initialize ();
				}
			}

			_vFilteredAcceleration = UnityEngine.Input.acceleration;
		}

		public override void Update ()
		{
			if (_mobileInputMapping == null) {
				return;
			}

			Vector3 acceleration = UnityEngine.Input.acceleration;

			// Example: with deltaTime 0.02 s and a kernel of 0.1 s the factor is 0.2, so the
			// filtered value moves a fifth of the way to the new sample this frame. x uses the
			// horizontal kernel; y and z use the vertical one.
			float factorH = GetFilterFactor (_mobileInputMapping.LowPassKernelWidthInSecondsHorizontal);
			float factorV = GetFilterFactor (_mobileInputMapping.LowPassKernelWidthInSecondsVertical);

			_vFilteredAcceleration.x = Mathf.Lerp (_vFilteredAcceleration.x, acceleration.x, factorH);
			_vFilteredAcceleration.y = Mathf.Lerp (_vFilteredAcceleration.y, acceleration.y, factorV);
			_vFilteredAcceleration.z = Mathf.Lerp (_vFilteredAcceleration.z, acceleration.z, factorV);
		}

		/// <summary>
		/// A kernel of 0 or less means no smoothing.
		/// </summary>
		private float GetFilterFactor(float kernelWidth) {
			if (kernelWidth <= 0f) {
				return 1f;
			}

			// A frame longer than the kernel gives a factor of 1, so the value jumps straight to
			// the sample.
			return Mathf.Clamp01 (Time.deltaTime / kernelWidth);
		}

		/// <summary>
		/// The current pose becomes the neutral one.
		/// </summary>
		public override void Zero ()
		{
			_vZeroAcceleration = _vFilteredAcceleration;
		}

		public override bool GetButton (ECommand command, ref float weight)
		{
			return false;
		}

		public override bool GetButtonDown (ECommand command, ref float weight)
		{
			return false;
		}

		public override bool GetButtonUp (ECommand command, ref float weight)
		{
			return false;
		}

		public override float GetAxis (ECommand command, ref bool result)
		{
			result = false;
			if (_mobileInputMapping == null || command == ECommand.NONE) {
				return 0.0f;
			}

			float value = 0.0f;

			// result becomes true on any matching mapping, even one reading 0.
			for (int i = 0; i < _mobileInputMapping._AxisMapping.Count; ++i) {
				MappingAxis mapping = _mobileInputMapping._AxisMapping [i];
				if (mapping != null && mapping.command == command) {
					result = true;
					float axis = GetMappingValue (mapping);
					// The mapping with the largest magnitude wins and keeps its sign: 0.3 and -0.5
					// give -0.5, which is then clamped to the range -1 to 1.
					if (Mathf.Abs (axis) > Mathf.Abs (value)) {
						value = axis;
					}
				}
			}

			return Mathf.Clamp (value, -1f, 1f);
		}

		protected override float GetAxisValueRaw (ECommand command)
		{
			bool result = false;
			return GetAxis (command, ref result);
		}

		private float GetMappingValue(MappingAxis mapping) {
			float value = 0.0f;

			switch (mapping.type) {
				case MappedAxisType.PositiveNegativeKeyAxis:
					if (UnityEngine.Input.GetKey (mapping.buttonsPositive)) {
						++value;
					}
					// Holding both keys cancels to 0.
					if (UnityEngine.Input.GetKey (mapping.buttonsNegative)) {
						--value;
					}
					break;
				case MappedAxisType.MouseAxis:
					if (_useTilt == false) {
						return 0.0f;
					}
					switch (mapping.mouseAxisId) {
						case MappedMouseAxis.Mouse_X:
							value = _vFilteredAcceleration.x - _vZeroAcceleration.x;
							break;
						case MappedMouseAxis.Mouse_Y:
							value = _vFilteredAcceleration.y - _vZeroAcceleration.y;
							break;
					}
					break;
			}

			// Weight scales the value before it is inverted: a tilt offset of 0.2 with weight 3
			// gives 0.6, or -0.6 when inverted.
			value *= mapping.weight;

			if (mapping.invert) {
				value = -value;
			}

			return value;
		}
	}
}
