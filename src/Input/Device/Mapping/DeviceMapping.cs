/*
 * Serializable gamepad button and axis records. Initialize fills their hidden name strings from
 * the chosen enum values through Utility, and GamepadEntity calls it on each record before passing
 * the names to Unity input queries. Until then the names are empty.
 */
using System;
using UnityEngine;
using TELRATO.Input.Device.Mapping;

namespace TELRATO.Input.Device.Mapping
{
	[Serializable]
	public class ButtonMapping {
		public ECommand			command;
		public GamepadButton		button;
		public float weight = 0f;

		[HideInInspector]
		public string			ButtonName = string.Empty;

		public ButtonMapping ()
		{}

		public void Initialize() {
			ButtonName = Utility.GetKeyCodeName (1, (int)button);
		}
	}

	[Serializable]
	public class AxisMapping {
		public ECommand		command;
		public GamepadAxis		axis;
		public GamepadButton		buttonsPositive;
		public GamepadButton		buttonsNegative;
		public bool			invert;

		[HideInInspector]
		public string		AxisName = string.Empty;
		[HideInInspector]
		public string		ButtonPositiveName = string.Empty;
		[HideInInspector]
		public string		ButtonNegativeName = string.Empty;

		public AxisMapping ()
		{}

		public void Initialize() {
			AxisName = Utility.GetAxisString (1, (int)axis);
			ButtonPositiveName = Utility.GetKeyCodeName (1, (int)buttonsPositive);
			ButtonNegativeName = Utility.GetKeyCodeName (1, (int)buttonsNegative);
		}
	}
}
