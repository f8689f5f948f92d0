/*
 * Answers the input system's button and axis queries from the keyboard and mouse, using the
 * StandAlone mapping handed to Initialize. Every query returns false or 0 until Initialize has
 * stored that mapping. Button queries walk the mapping's button list in order and stop at the
 * first mapping for the command whose key matches, reporting its weight through the ref argument.
 * GetAxis scans every axis mapping for the command, while GetAxisValueRaw reads just the one
 * GetAxisMapping returns; both turn a mapping into a number through GetMappingValue.
 */
using UnityEngine;
using TELRATO.Input.Device.Mapping;

namespace TELRATO.Input.Device
{
	/// <summary>
	/// Reads the keyboard and mouse through a StandAlone mapping. A held positive key reports the
	/// mapping's weight, a held negative key the weight negated.
	/// </summary>
	public class StandAloneEntity : Entity {

		private StandAlone _standAloneMapping;

		public StandAloneEntity () {}

		/// <summary>
		/// The mapping must be a StandAlone; the axis names it caches are built here.
		/// </summary>
		public override void Initialize (TELRATO.Input.Device.Mapping.Base inputmapping)
		{
			base.Initialize (inputmapping);

			// A cast, not as: a mapping of another type throws here instead of leaving the field
			// null.
			_standAloneMapping = (StandAlone)_InputMapping;
			_standAloneMapping.Initialize ();
		}

		public override bool GetButton (ECommand command, ref float weight)
		{
			if(_standAloneMapping == null) {
				return false;
			}

			for(int i = 0; i < _standAloneMapping._ButtonMapping.Count; ++i) {
				MappingButtons mapping = _standAloneMapping._ButtonMapping [i];
				if (mapping != null && mapping.command == command) {
					// Positive is tested first, so with both keys held the weight is reported
					// positive; weight is left untouched when false is returned.
					if (UnityEngine.Input.GetKey (mapping.buttonsPositive)) {
						weight = mapping.weight;
						return true;
					}
					if (UnityEngine.Input.GetKey (mapping.buttonsNegative)) {
						weight = -mapping.weight;
						return true;
					}
				}
			}

			return false;
		}

		public override bool GetButtonDown (ECommand command, ref float weight)
		{
			if(_standAloneMapping == null) {
				return false;
			}

			for(int i = 0; i < _standAloneMapping._ButtonMapping.Count; ++i) {
				MappingButtons mapping = _standAloneMapping._ButtonMapping [i];
				if (mapping != null && mapping.command == command) {
					// Same order as GetButton, but only the frame the key goes down counts.
					if (UnityEngine.Input.GetKeyDown (mapping.buttonsPositive)) {
						weight = mapping.weight;
						return true;
					}
					if (UnityEngine.Input.GetKeyDown (mapping.buttonsNegative)) {
						weight = -mapping.weight;
						return true;
					}
				}
			}

			return false;
		}

		public override bool GetButtonUp (ECommand command, ref float weight)
		{
			if(_standAloneMapping == null) {
				return false;
			}

			for(int i = 0; i < _standAloneMapping._ButtonMapping.Count; ++i) {
				MappingButtons mapping = _standAloneMapping._ButtonMapping [i];
				if (mapping != null && mapping.command == command) {
					// Only the release frame counts; otherwise weight keeps the caller's value.
					if (UnityEngine.Input.GetKeyUp (mapping.buttonsPositive)) {
						weight = mapping.weight;
						return true;
					}
					if (UnityEngine.Input.GetKeyUp (mapping.buttonsNegative)) {
						weight = -mapping.weight;
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Result is true when the command has an axis mapping. With several mappings the reading
		/// of largest magnitude wins.
		/// </summary>
		public override float GetAxis (ECommand command, ref bool result)
		{
			result = false;
			if(_standAloneMapping == null || command == ECommand.NONE) {
				return 0.0f;
			}

			float value = 0.0f;

			for(int i = 0; i < _standAloneMapping._AxisMapping.Count; ++i) {
				MappingAxis mapping = _standAloneMapping._AxisMapping [i];
				if (mapping != null && mapping.command == command) {
					result = true;
					float axis = GetMappingValue (mapping);
					// Strictly greater, so ties keep the earlier reading: mappings giving 0.3 then
					// -0.8 return -0.8, while 0.5 then -0.5 return 0.5.
					if (Mathf.Abs (axis) > Mathf.Abs (value)) {
						value = axis;
					}
				}
			}

			return value;
		}

		protected override float GetAxisValueRaw (ECommand command)
		{
			if(_standAloneMapping == null) {
				return 0.0f;
			}

			MappingAxis mapping = _standAloneMapping.GetAxisMapping (command);
			// Unlike GetAxis, only the one mapping GetAxisMapping picks is read.
			if (command == ECommand.NONE || mapping == null) {
				return 0.0f;
			}

			return GetMappingValue (mapping);
		}

		private float GetMappingValue(MappingAxis mapping) {
			float value = 0.0f;

			// Both keys held cancel to 0, and a type with no case here stays 0. Example: positive
			// key held, weight 2 and invert set gives 1 * 2 = 2, then -2.
			switch (mapping.type) {
				case MappedAxisType.PositiveNegativeKeyAxis:
					if (UnityEngine.Input.GetKey (mapping.buttonsPositive)) {
						++value;
					}
					if (UnityEngine.Input.GetKey (mapping.buttonsNegative)) {
						--value;
					}
					break;
				case MappedAxisType.MouseAxis:
					value = UnityEngine.Input.GetAxis (mapping.mouseAxisName);
					break;
			}

			value *= mapping.weight;

			if (mapping.invert) {
				value = -value;
			}

			return value;
		}
	}
}
