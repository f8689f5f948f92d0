/*
 * Defines the common query surface for input devices, plus a gamepad implementation built on
 * Unity's named-input calls. An owner calls Initialize with a mapping asset, then Update each
 * frame, then asks for buttons, axes or gestures by command. The base class stores the asset and
 * supplies empty defaults for names, gestures, Update and Zero. GamepadEntity resolves names once
 * through each record's Initialize, then scans the Gamepad lists on every query.
 */
using UnityEngine;
using TELRATO.Input.Device.Mapping;
using TELRATO.Input;

namespace TELRATO.Input.Device
{
	/***********************************************************************************
	 * PACKAGE	: TELRATO.Input.Device
	 * ClASS	: Entity
	 * PARENT	: -
	 * 
	 * DESC		: Device Mapping Input Entity
	 ***********************************************************************************/
	public abstract class Entity {

		/// <summary>
		/// Null until Initialize; the Daydream and gamepad queries return a neutral result while it
		/// is null.
		/// </summary>
		protected TELRATO.Input.Device.Mapping.Base	_InputMapping;

		public abstract bool GetButton (ECommand command, ref float weight);
		public abstract bool GetButtonDown (ECommand command, ref float weight);
		public abstract bool GetButtonUp (ECommand command, ref float weight);

		public abstract float GetAxis (ECommand command, ref bool result);

		public virtual void Initialize (TELRATO.Input.Device.Mapping.Base inputmapping) {
			_InputMapping = inputmapping;
		}
		public virtual void Update () { }
		public virtual string GetButtonName (ECommand command) { return string.Empty; }
		public virtual string GetAxisName (ECommand command) { return string.Empty; }
		public virtual bool GetGesture (ECommand command, ref float weight) { return false; }
		public virtual void Zero() {}

		protected abstract float GetAxisValueRaw (ECommand command);

		protected Entity() {}

		public TELRATO.Input.Device.Mapping.Base GetInputMapping() {
			return _InputMapping;
		}
	}


	public class GamepadEntity : Entity {

		private int	_buttonCount;
		private int	_axisCount;

		public GamepadEntity () {}

		public override void Initialize (TELRATO.Input.Device.Mapping.Base inputmapping)
		{
			base.Initialize (inputmapping);

			// The cast throws if the asset is not a Gamepad. The button count is cached, so the
			// button list must keep its size; GetAxis reads the axis list's live count instead.
			_buttonCount = ((Gamepad)_InputMapping).buttonMappings.Count;
			for(int i = 0; i < _buttonCount; ++i) {
				((Gamepad)_InputMapping).buttonMappings [i].Initialize();
			}

			_axisCount = ((Gamepad)_InputMapping).axisMappings.Count;
			for(int i = 0; i < _axisCount; ++i) {
				((Gamepad)_InputMapping).axisMappings [i].Initialize();
			}
		}

		public override string GetButtonName (ECommand command)
		{
			if(_InputMapping == null) {
				return string.Empty;
			}

			// Only the first mapping for the command supplies the name.
			ButtonMapping mapping = (_InputMapping as Gamepad).GetButtonMapping (command);
			if (mapping != null) {
				return mapping.ButtonName;
			}

			return string.Empty;
		}

		public override string GetAxisName (ECommand command)
		{
			if(_InputMapping == null) {
				return string.Empty;
			}

			AxisMapping mapping = (_InputMapping as Gamepad).GetAxisMapping (command);
			if (mapping != null) {
				return mapping.AxisName;
			}

			return string.Empty;
		}

		public override bool GetButton (ECommand command, ref float weight)
		{
			if(_InputMapping == null) {
				return false;
			}

			ButtonMapping mapping = null;

			// Returns on the first mapping whose named key is held, always with weight 1, whatever
			// the record's own weight field holds.
			for(int i = 0; i < _buttonCount; ++i) {
				mapping = (_InputMapping as Gamepad).buttonMappings [i];
				if (mapping != null && mapping.command == command) {
					if (UnityEngine.Input.GetKey (mapping.ButtonName)) {
						weight = 1.0f;
						return true;
					}
				}
			}

			return false;
		}

		public override bool GetButtonDown (ECommand command, ref float weight)
		{
			if(_InputMapping == null) {
				return false;
			}

			ButtonMapping mapping = null;

			for(int i = 0; i < _buttonCount; ++i) {
				mapping = (_InputMapping as Gamepad).buttonMappings [i];
				if (mapping != null && mapping.command == command) {
					if (UnityEngine.Input.GetKeyDown (mapping.ButtonName)) {
						weight = 1.0f;
						return true;
					}
				}
			}

			return false;
		}
		public override bool GetButtonUp (ECommand command, ref float weight)
		{
			if(_InputMapping == null) {
				return false;
			}

			ButtonMapping mapping = null;

			for(int i = 0; i < _buttonCount; ++i) {
				mapping = (_InputMapping as Gamepad).buttonMappings [i];
				if (mapping != null && mapping.command == command) {
					if (UnityEngine.Input.GetKeyUp (mapping.ButtonName)) {
						weight = 1.0f;
						return true;
					}
				}
			}

			return false;
		}

		public override float GetAxis (ECommand command, ref bool result)
		{
			if(_InputMapping == null) {
				result = false;
				return 0.0f;
			}

			if(command == ECommand.NONE) {
				result = false;
				return 0.0f;
			}

			float f1_Value = 0.0f;
			float f2_Value = 0.0f; // 수평 축, 수직 축 2개 축이 있는 경우 한쪽 축이 0.0이 나오는 경우가 있음, 가장 큰 값을 선택하기 위해 2차 확인작업.

			result = false;

			for(int i = 0; i < (_InputMapping as Gamepad).axisMappings.Count; ++i) {
				if ((_InputMapping as Gamepad).axisMappings [i].command == command) {
					AxisMapping mapping = (_InputMapping as Gamepad).axisMappings [i];
					f2_Value = UnityEngine.Input.GetAxis (mapping.AxisName);
					result = true;

					// Invert flips only this mapping's own reading before it is compared.
					if (mapping.invert) {
						f2_Value = -f2_Value;
					}

					// Keeps the strongest reading of at least 0.1, and a later mapping wins ties.
					// Readings 0.05 and -0.4 return -0.4. If all readings are below 0.1, the
					// result is 0 while result stays true.
					if (Mathf.Abs (f2_Value) >= 0.1 && Mathf.Abs (f1_Value) <= Mathf.Abs (f2_Value)) {
						f1_Value = f2_Value;
					}
				}
			}

			return Mathf.Clamp(f1_Value, -1f, 1f);
		}

		override protected float GetAxisValueRaw (ECommand command)
		{
			if(_InputMapping == null) {
				return 0.0f;
			}

			float result = 0.0f;
			AxisMapping mapping = (_InputMapping as Gamepad).GetAxisMapping (command);
			if (command == ECommand.NONE || mapping == null) {
				return 0.0f;
			}

			// Adds the analog axis plus one step per held key. Axis 0.5 with the positive key held
			// gives 1.5, clamped to 1. Holding both keys cancels them out.
			result += UnityEngine.Input.GetAxis (mapping.AxisName);
			if (UnityEngine.Input.GetKey (mapping.ButtonPositiveName)) {
				++result;
			}
			if (UnityEngine.Input.GetKey (mapping.ButtonNegativeName)) {
				--result;
			}

			if (mapping.invert) {
				result = -result;
			}

			return Mathf.Clamp(result, -1f,1f);
		}
	}
}
