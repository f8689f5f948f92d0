/*
 * Turns Daydream controller state from GvrController into command results, using the mapping lists
 * of a DaydreamController asset. Update must run each frame before any query. It refreshes the
 * orientation vectors, advances the shared touch tracker, and caches the touchpad sector that
 * area-bound buttons are matched against. Axes turn the controller's angle about its right or up
 * vector into a signed fraction of 180 degrees, which each mapping thresholds. Gestures read the
 * tracker's accumulated delta and keep per-mapping state in the mapping objects.
 */
using UnityEngine;
using TELRATO.Input.Device.Mapping;
using TELRATO.Input;

namespace TELRATO.Input.Device
{
	public class DaydreamEntity : Entity {
		private int _buttonCount;
		private int _gestureCount;
		private int _axisCount;
		private DaydreamController	_gvrMapping;
		/// <summary>
		/// Shared by every gesture mapping; its state advances only in Update.
		/// </summary>
		private DaydreamTouch		_gvrTouchpad = new DaydreamTouch();
		private DaydreamTouchArea	_curTouchArea;

		// Axis
		private Vector3 _vAxisUp		= Vector3.up;
		private Vector3 _vAxisForward	= Vector3.zero;

		/// <summary>
		/// Reference angle in degrees captured by InitAxis; it stays zero until InitAxis runs.
		/// </summary>
		private float	fStdAngle = 0f;

		private Vector3 _vCurUp		= Vector3.up;
		private Vector3 _vCurRight	= Vector3.right;
		private Vector3 _vCurForward	= Vector3.forward;
		private Vector3 _vCalcTmp		= Vector3.zero;

		private Vector2 _vAxisWeight	=  Vector2.zero;

		private Quaternion _qCurAxisUp	= Quaternion.identity;

		public DaydreamEntity () {}

		public override void Initialize(TELRATO.Input.Device.Mapping.Base inputmapping)
		{
			base.Initialize (inputmapping);
			// The cast throws if the asset is not a DaydreamController. List counts are cached
			// here, so the lists must keep their size after Initialize.
			_gvrMapping = (DaydreamController)_InputMapping;
			_buttonCount = _gvrMapping.buttonMappings.Count;
			_gestureCount = _gvrMapping.gestureMappings.Count;
			_axisCount = _gvrMapping.axisMappings.Count;

			for (int i = 0; i < _axisCount; ++i) {
				_gvrMapping.axisMappings[i].Initialize();
			}
		}

		public void InitAxis() {
			UpdateDirection();
			_vAxisForward = GvrController.Orientation * Vector3.forward;
			// Records the current pose as the X axis zero. The value is the negated signed angle
			// from world up to forward, measured about right. Held level, forward (0,0,1) and
			// right (1,0,0) give atan2(1, 0) = 90, so fStdAngle becomes -90. _qCurAxisUp only
			// takes the new angle at the next UpdateDirection.
			fStdAngle = -Mathf.Atan2(Vector3.Dot(_vCurRight, Vector3.Cross(_vAxisUp, _vAxisForward)), Vector3.Dot(_vAxisUp, _vAxisForward)) * Mathf.Rad2Deg;
		}

		public override void Update () {
			UpdateDirection();
			_gvrTouchpad.Update ();
			_curTouchArea = _gvrTouchpad.GetCurrentArea ();
		}

		private void UpdateDirection() {
			_vCurUp = GvrController.Orientation * Vector3.up;
			_vCurRight = GvrController.Orientation * Vector3.right;
			_vCurForward = GvrController.Orientation * Vector3.forward;
			// Rotating forward by fStdAngle about right undoes the reference pitch. In the level
			// example, (0,0,1) turned -90 degrees about x becomes (0,1,0), world up, so the X axis
			// reads 0 at the pose InitAxis captured.
			_qCurAxisUp = Quaternion.AngleAxis(fStdAngle, _vCurRight);
		}

		public override bool GetButton (ECommand command, ref float weight)
		{
			if(_InputMapping == null) {
				return false;
			}

			DaydreamButtonMapping mapping = null;

			bool result = false;

			// The first mapping for the command whose button is held wins. Area None matches
			// anywhere, and other areas match only the sector cached by Update. isPress is set so
			// GetButtonUp can still report a release after the finger leaves that sector.
			for(int i = 0; i < _buttonCount; ++i) {
				mapping = _gvrMapping.buttonMappings [i];
				if (mapping != null && mapping.command == command) {

					if (mapping.area == DaydreamTouchArea.None) {
						result = GetUseButton(mapping.button);
					} else if (mapping.area == _curTouchArea) {
						result = GetUseButton(mapping.button);
					}

					if(result) {
						weight = mapping.weight;
						mapping.isPress = true;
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

			DaydreamButtonMapping mapping = null;

			for(int i = 0; i < _buttonCount; ++i) {
				mapping = _gvrMapping.buttonMappings [i];
				if (mapping != null && mapping.command == command) {
					if (mapping.area == DaydreamTouchArea.None) {
						// A press reported here does not set isPress; only GetButton does.
						if(GetUseButtonDown(mapping.button)) {
							weight = mapping.weight;
							return true;
						}
					} else {
						if(mapping.area == _curTouchArea) {
							if(GetUseButtonDown(mapping.button)) {
								weight = mapping.weight;
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		public override bool GetButtonUp (ECommand command, ref float weight)
		{
			if (_InputMapping == null) {
				return false;
			}

			DaydreamButtonMapping mapping = null;
			bool result = false;

			for(int i = 0; i < _buttonCount; ++i) {
				mapping = _gvrMapping.buttonMappings [i];
				if (mapping != null && mapping.command == command) {

					if (mapping.area == DaydreamTouchArea.None) {
						result = GetUseButtonUp(mapping.button);
					} else if(mapping.area == _curTouchArea) {
						result = GetUseButtonUp(mapping.button);
					} else {
						// For a mapping held in one sector, moving the touch to another sector
						// reports a release while the button is still down. Clearing isPress makes
						// this report happen once.
						result = mapping.isPress;
					}

					if(result) {
						weight = mapping.weight;
						mapping.isPress = false;
						return true;
					}
				}
			}

			return false;
		}

		private bool GetUseButton(TELRATO.Input.Device.DaydreamButton type) {
			switch (type) {
				case DaydreamButton.App:
					return GvrController.AppButton;
				case DaydreamButton.Click:
					return GvrController.ClickButton;
				case DaydreamButton.Touchpad:
					// A click is not also reported as a touchpad press.
					if(GvrController.ClickButton) {
						return false;
					}

					return GvrController.IsTouching;
				default:
					return false;
			}
		}

		private bool GetUseButtonDown(TELRATO.Input.Device.DaydreamButton type) {
			switch (type) {
				case DaydreamButton.App:
					return GvrController.AppButtonDown;
				case DaydreamButton.Click:
					return GvrController.ClickButtonDown;
				case DaydreamButton.Touchpad:
					return GvrController.TouchDown;
				default:
					return false;
			}
		}

		private bool GetUseButtonUp(TELRATO.Input.Device.DaydreamButton type) {
			switch (type) {
				case DaydreamButton.App:
					return GvrController.AppButtonUp;
				case DaydreamButton.Click:
					return GvrController.ClickButtonUp;
				case DaydreamButton.Touchpad:
					return GvrController.TouchUp;
				default:
					return false;
			}
		}

		protected override float GetAxisValueRaw(ECommand command) {
			// Not Use...
			return 0.0f;
		}

		public override float GetAxis (ECommand command, ref bool result)
		{
			result = false;
			if(_InputMapping == null) {
				return 0.0f;
			}

			if(command == ECommand.NONE) {
				return 0.0f;
			}

			float weight = 0.0f;

			// Every mapping for the command is evaluated, and the last match's weight is returned.
			// result is true once any mapping matches, even with weight 0. Axis values other than
			// X and Z leave weight unchanged. Raw angles are kept in _vAxisWeight.
			for(int i = 0; i < _axisCount; ++i) {
				if (_gvrMapping.axisMappings [i].command == command) {
					DaydreamAxisMapping mapping = _gvrMapping.axisMappings [i];

					switch (mapping.axis) {
						case DaydreamAxis.GvrAxis_X:
							{
								_vCalcTmp = _qCurAxisUp * _vCurForward;
								_vAxisWeight.x = GetSignAngle (_vAxisUp, _vCalcTmp, _vCurRight);
								weight = mapping.GetWeight(_vAxisWeight.x);
							}
							break;
						case DaydreamAxis.GvrAxis_Z:
							{
								_vAxisWeight.y = GetSignAngle (_vAxisUp, _vCurForward, _vCurUp);
								weight = mapping.GetWeight(_vAxisWeight.y);
							}
							break;
					}
					result = true;
				}
			}

			return weight;
		}

		private float GetSignAngle(Vector3 v1, Vector3 v2, Vector3 n) {
			// Signed angle from v1 to v2 about n, divided by 180, so it lies in -1 to 1; 90
			// degrees gives 0.5.
			return Mathf.Atan2 (Vector3.Dot (n, Vector3.Cross (v1, v2)), Vector3.Dot (v1, v2)) * Mathf.Rad2Deg / 180.0f;
		}

		public override bool GetGesture (ECommand command, ref float weight)
		{
			if(_InputMapping == null) {
				return false;
			}

			DaydreamGestureMapping	mapping = null;

			for(int i = 0; i < _gestureCount; ++i) {
				mapping = _gvrMapping.gestureMappings [i];
				if (mapping != null && mapping.command == command) {
					// Relies on the gesture enum order. Values before Tmp_UpDown are discrete
					// swipes, and the rest are continuous values from UpdateGestureTmp.
					if (mapping.gesture < DaydreamGesture.Tmp_UpDown) {
						UpdateGesture (mapping);

						if (mapping.gesture == mapping.CurrentState) {
							if (GvrController.IsTouching) {
								// With _continue, the swipe reports full weight every frame while
								// touching. Without it, the first frame reports full weight, and
								// later frames report true with weight 0 until Success is cleared
								// at release.
								if (mapping._continue) {
									weight = 1.0f * (mapping.invert ? -1.0f : 1.0f);
									mapping.Success = true;
									return true;
								} else {
									if (!mapping.Success) {
										weight = 1.0f * (mapping.invert ? -1.0f : 1.0f);
										mapping.Success = true;
										return true;
									} else {
										weight = 0.0f;
										return true;
									}
								}
							}
						} else {
							// After the touch ends, UpdateGesture has reset the state to
							// Swipe_Ready. This branch then rearms a one-shot mapping and reports
							// true with weight 0. A Swipe_Left mapping instead lets the loop go on
							// to later mappings for the same command.
							if (mapping.CurrentState == DaydreamGesture.Swipe_Ready) {
								if (GvrController.TouchUp) {
									weight = 0.0f;
									mapping.Success = false;

									if (mapping.gesture == DaydreamGesture.Swipe_Left) {
										continue;
									}
										
									return true;
								}
							}
						}
					} else {
						weight = UpdateGestureTmp (mapping) * (mapping.invert ? -1.0f : 1.0f);
						return true;
					}
				}
			}

			return false;
		}

		private float UpdateGestureTmp(DaydreamGestureMapping mapping) {
			// The start point is stored on the touch's first frame, which returns 0.
			if (GvrController.TouchDown) {
				mapping.StartPosition = GvrController.TouchPos;
				return 0.0f;
			}

			if (GvrController.IsTouching == false) {
				return 0.0f;
			}

			float move = 0.0f;

			switch (mapping.gesture) {
				case DaydreamGesture.Swipe_UpDown:
					move = GvrController.TouchPos.y - mapping.StartPosition.y;
					break;
				case DaydreamGesture.Swipe_LeftRight:
					move = GvrController.TouchPos.x - mapping.StartPosition.x;
					break;
				case DaydreamGesture.Swipe_X:
					// Uses the absolute position mapped from 0..1 to -1..1. For example, x 0.8
					// gives 0.6, while x 0.55 gives 0.1, which returns 0 under a 0.2 deadzone.
					move = (GvrController.TouchPos.x - 0.5f) * 2;
					if (Mathf.Abs (move) < mapping.deadzone) {
						return 0;
					}
					return move;
				case DaydreamGesture.Swipe_Y:
					move = (GvrController.TouchPos.y - 0.5f) * 2;
					if (Mathf.Abs (move) < mapping.deadzone) {
						return 0;
					}
					return move;
			}

			// A relative move passes only beyond range; it is then scaled by 10 and clamped. With
			// range 0.02, a move of 0.05 gives 0.5 and a move of 0.15 gives 1. Unlisted gestures
			// keep move at 0.
			if (Mathf.Abs (move) > mapping.range) {
				return Mathf.Clamp (move * 10.0f, -1.0f, 1.0f);
			}

			return 0.0f;
		}

		private void UpdateGesture(DaydreamGestureMapping mapping) {
			if (!GvrController.IsTouching && mapping.CurrentState != DaydreamGesture.Swipe_Ready) {
				mapping.CurrentState = DaydreamGesture.Swipe_Ready;
				return;
			}

			// A swipe must cross range within mapping.time seconds; after that the state holds
			// until release.
			if (_gvrTouchpad.TouchElapsedTime > mapping.time) {
				return;
			}

			Vector2 delta = _gvrTouchpad.AccumulatedDelta;

			// Horizontal is tested first, so a diagonal becomes Right or Left. Negative y is Up.
			// Example: with range 0.2, a move from x 0.4 to 0.7 gives 0.3, which is Swipe_Right.
			// The state changes only from Swipe_Ready, so the first swipe of a touch sticks.
			if (delta.x > mapping.range) {
				if (mapping.CurrentState == DaydreamGesture.Swipe_Ready) {
					mapping.CurrentState = DaydreamGesture.Swipe_Right;
				}
			} else if (delta.x < -mapping.range) {
				if (mapping.CurrentState == DaydreamGesture.Swipe_Ready) {
					mapping.CurrentState = DaydreamGesture.Swipe_Left;
				}
			} else if (delta.y < -mapping.range) {
				if (mapping.CurrentState == DaydreamGesture.Swipe_Ready) {
					mapping.CurrentState = DaydreamGesture.Swipe_Up;
				}
			} else if (delta.y > mapping.range) {
				if (mapping.CurrentState == DaydreamGesture.Swipe_Ready) {
					mapping.CurrentState = DaydreamGesture.Swipe_Down;
				}
			}
		}

		/// <summary>
		/// These are the raw scaled angles from the latest GetAxis call for each axis, not
		/// thresholded weights.
		/// </summary>
		public Vector2 GetAxisWeight() {
			return _vAxisWeight;
		}

		public DaydreamTouchArea GetCurrentTouchArea() {
			return (_curTouchArea);
		}
	}
}
