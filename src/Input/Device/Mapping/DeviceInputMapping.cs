/*
 * Declares the serializable mapping records and the ScriptableObject mapping assets that device
 * entities read. Base carries sensitivity settings for every asset type. Each subclass holds
 * per-command record lists, and its lookups scan linearly, returning the first record for a
 * command or null. Hidden string fields are filled by each record's Initialize, and Daydream
 * records also carry runtime state that DaydreamEntity reads and writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO.Input.Device.Mapping
{
	[Serializable]
	public class MappingButtons {
		public ECommand		command;
		public MappedButtonType			type;

		public KeyCode		buttonsPositive;
		public KeyCode		buttonsNegative;

		public MappedMosueButton			mouseButtonId;
		public bool			holdController;
		public float		weight = 0f;

		public MappingButtons ()
		{}
	}

	[Serializable]
	public class MappingAxis {
		public ECommand		command;
		public MappedAxisType			type;

		public KeyCode		buttonsPositive;
		public KeyCode		buttonsNegative;

		public MappedMouseAxis		    mouseAxisId;
		public float		weight = 1f;
		public bool			holdController;
		public bool			invert = false;

		[HideInInspector]
		public string		buttonsPositiveName = string.Empty;
		[HideInInspector]
		public string		buttonsNegativeName = string.Empty;
		[HideInInspector]
		public string		keyAxisName = string.Empty;
		[HideInInspector]
		public string		mouseAxisName = string.Empty;

		public MappingAxis ()
		{}

		/// <summary>
		/// Builds the names from enum member names. With KeyCode.D positive and KeyCode.A negative,
		/// keyAxisName becomes "D/A". Until this runs, the names are empty.
		/// </summary>
		public void Initialize() {
			buttonsPositiveName = buttonsPositive.ToString ();
			buttonsNegativeName = buttonsNegative.ToString ();
			keyAxisName = buttonsPositiveName + "/" + buttonsNegativeName;
			mouseAxisName = mouseAxisId.ToString ();
		}

	}
}

namespace TELRATO.Input.Device.Mapping
{
	[Serializable]
	public class DaydreamButtonMapping {
		public ECommand			command;
		public DaydreamButton		button;
		public DaydreamTouchArea	area;
		public float weight = 0f;

		public DaydreamButtonMapping()
		{}

		/// <summary>
		/// Set when DaydreamEntity reports the button held and cleared when it reports the release,
		/// so a release can be reported after the touch leaves the mapping's area.
		/// </summary>
		public bool isPress {
			get;
			set;
		}

		public bool isTouch {
			get;
			set;
		}
	}

	[Serializable]
	public class DaydreamGestureMapping {
		public ECommand			command;
		public DaydreamGesture	gesture;
		/// <summary>
		/// Private fields without SerializeField are not saved by Unity, so the state, success flag
		/// and start point exist only at runtime.
		/// </summary>
		private DaydreamGesture	current = DaydreamGesture.Swipe_Ready;
		private bool			success = false;
		/// <summary>
		/// time is compared with the tracker's elapsed seconds, range with touchpad-unit offsets,
		/// and deadzone with the -1..1 position used by Swipe_X and Swipe_Y.
		/// </summary>
		public float			time = 0f;
		public float			range = 0f;
		public float			deadzone = 0f;
		public bool				invert = false;

		private Vector2			_startPosition;

		public bool	_continue = true;

		private DaydreamGestureMapping() {}

		public DaydreamGesture CurrentState {
			get { return current; }
			set { current = value; }
		}

		public bool Success {
			get { return success; }
			set { success = value; }
		}

		public Vector2 StartPosition {
			get { return _startPosition; }
			set { _startPosition = value; }
		}
	}

	[Serializable]
	public class DaydreamAxisMapping {
		public ECommand			command;
		public DaydreamAxis		axis;
		public float			min = 0f;
		public float			max = 1f;
		public bool				invert = false;
		public bool				unidirection = false;
		public float deadZone = 0f;

		public DaydreamAxisMapping() {}

		public void Initialize() {
		}

		/// <summary>
		/// Returns -1, 0 or 1. After inversion, the value is 0 inside deadZone and 0 when
		/// unidirection is set and it is negative. It is ±1 only when its magnitude lies strictly
		/// between min and max. With min 0.1 and max 1, 0.3 gives 1 and -0.5 gives -1, but exactly
		/// 1, a full 180 degrees, gives 0.
		/// </summary>
		public float GetWeight(float fWeight) {

			if(invert) {
				fWeight *= -1.0f;
			}

			float fAbsWeight = Mathf.Abs(fWeight);

			if(fAbsWeight < deadZone) {
				return 0f;
			}

			if(unidirection && fWeight < 0f){
				return 0f;
			}

			if(fAbsWeight > min && fAbsWeight < max) {
				if(fWeight > 0f) {
					return 1f;
				} else {
					return -1f;
				}
			}

			return 0f;
		}
	}
}



namespace TELRATO.Input.Device.Mapping
{
	public abstract class Base : ScriptableObject {

		// select input type option value
		public float[] HorizontalSensitivitys = new float[5];
		public float[] VerticalSensitivitys = new float[5];

		public float TiltSensitivityH = 1f;
		public float TiltSensitivityV = 1f;

		public float TouchSensitivityH = 1f;
		public float TouchSensitivityV = 1f;

		public float AnalogueSensitivityH = 1f;
		public float AnalogueSensitivityV = 1f;

		public float MouseSensitivityH = 1f;
		public float MouseSensitivityV = 1f;


		protected Base() {}
	}

	public class DaydreamController : Base {
		public List<DaydreamButtonMapping> 		buttonMappings = new List<DaydreamButtonMapping>();
		public List<DaydreamGestureMapping> 	gestureMappings = new List<DaydreamGestureMapping>();
		public List<DaydreamAxisMapping> 		axisMappings = new List<DaydreamAxisMapping>();

		public DaydreamController () {}

		public DaydreamButtonMapping GetButtonMapping(ECommand command) {
			int count = buttonMappings.Count;

			for (int i = 0; i < count; ++i) {
				if (buttonMappings [i].command == command) {
					return buttonMappings [i];
				}
			}

			return null;
		}

		public DaydreamGestureMapping GetGestureMapping(ECommand command) {
			int count = gestureMappings.Count;

			for (int i = 0; i < count; ++i) {
				if (gestureMappings [i].command == command) {
					return gestureMappings [i];
				}
			}

			return null;
		}

		public DaydreamAxisMapping GetAxisMapping(ECommand command) {
			int count = axisMappings.Count;

			for (int i = 0; i < count; ++i) {
				if (axisMappings [i].command == command) {
					return axisMappings [i];
				}
			}

			return null;
		}
	}

	public class Gamepad : Base {
		public List<ButtonMapping> 		buttonMappings = new List<ButtonMapping>();
		public List<AxisMapping> 		axisMappings = new List<AxisMapping>();

		public Gamepad () {}

		public ButtonMapping GetButtonMapping(ECommand command) {
			int count = buttonMappings.Count;

			for (int i = 0; i < count; ++i) {
				if (buttonMappings [i].command == command) {
					return buttonMappings [i];
				}
			}

			return null;
		}

		public AxisMapping GetAxisMapping(ECommand command) {
			int count = axisMappings.Count;

			for (int i = 0; i < count; ++i) {
				if (axisMappings [i].command == command) {
					return axisMappings [i];
				}
			}

			return null;
		}
	}

	public class Mobile : Base {

		public float LowPassKernelWidthInSecondsHorizontal = 0.5f;
		public float LowPassKernelWidthInSecondsVertical = 0.5f;

		public List<MappingAxis>				_AxisMapping = new List<MappingAxis>();

		public Mobile () {}
	}

	public class StandAlone : Base {
		public List<MappingButtons>	_ButtonMapping = new List<MappingButtons>();
		public List<MappingAxis>				_AxisMapping = new List<MappingAxis>();

		public StandAlone () {}

		/// <summary>
		/// Must run before the axis name strings are used; button records need no setup.
		/// </summary>
		public void Initialize() {
			int count = _AxisMapping.Count;
			for (int i = 0; i < count; ++i) {
				_AxisMapping [i].Initialize ();
			}
		}

		public MappingButtons GetButtonMapping(ECommand command) {
			for (int i = 0; i < _ButtonMapping.Count; ++i) {
				if (_ButtonMapping [i].command == command) {
					return _ButtonMapping [i];
				}
			}

			return null;
		}

		public MappingAxis GetAxisMapping(ECommand command) {
			for (int i = 0; i < _AxisMapping.Count; ++i) {
				if (_AxisMapping [i].command == command) {
					return _AxisMapping [i];
				}
			}

			return null;
		}
	}

	public class Touch : Base {
		public Touch () {}
	}


	// Custom Mapping Script Type
	// for make a custom input interface
	public enum MappedButtonType {
		Key
	}

	public enum MappedMosueButton {
		Mouse_0 = 0,
		Mouse_1 = 1,
		Mouse_2 = 2,
		Mouse_3 = 3,
		Mouse_4 = 4,
		Mouse_5 = 5,
		Mouse_6 = 6
	}

	public enum MappedAxisType {
		PositiveNegativeKeyAxis,
		MouseAxis,
	}

	public enum MappedMouseAxis {
		Mouse_X,
		Mouse_Y,
		Mouse_ScrollWheel,
	}
}
