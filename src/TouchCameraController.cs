/*
 * Turns screen touches into movement and camera commands for InputManager. The left half of the
 * screen acts as a virtual stick. Its centre and radius come from the analog panel's anchored
 * position, scaled from reference resolution to screen pixels. A touch must start inside that
 * circle, but once held it keeps steering anywhere on the left half. The mouse is used only when
 * no touch qualifies. Rotation axes from TouchInput are sent every frame. OnEnter turns tilt off
 * and Reset turns it back on. SetEffect starts a blink timer that UpdateEffect runs down at the
 * end of each OnExecute.
 */
namespace TELRATO
{
	public class TouchCameraController : ControllerBase
	{
		/// <summary>
		/// Its anchoredPosition serves as the stick centre, and its x component also serves as the
		/// stick radius.
		/// </summary>
		private UnityEngine.RectTransform _analogPanelRectTF;

		public UnityEngine.UI.Image image;

		public UnityEngine.UI.Image _touchImage;

		public UnityEngine.Sprite Normal;

		public UnityEngine.Sprite Down;

		public UnityEngine.UI.Image _effectImage;

		/// <summary>
		/// Seconds of blinking left on _effectImage.
		/// </summary>
		private float _fEffectTime;

		private UnityEngine.Vector2 _touchPos;

		/// <summary>
		/// Last frame's IsTouch. It lets a held drag keep steering after leaving the start circle.
		/// </summary>
		private bool _bTouchOld;

		/// <summary>
		/// Remembers that Down commands were sent, so exactly one pair of Up commands follows a
		/// release.
		/// </summary>
		public bool IsTouchFlag;

		public bool IsTouch
		{
			get;
			set;
		}

		public override void Init()
		{
			_analogPanelRectTF = InGameUI.analogUI.GetComponent<UnityEngine.RectTransform>();
			if (_analogPanelRectTF == null)
			{
				UnityEngine.Debug.LogError("Not Find _analogPanelRectTF");
			}
			base.Init();
		}

		public override void OnEnter()
		{
			base.OnEnter();
			InGameUI.swipeUI.SwipeType = ESwipeType.Vertical;
			InputManager.instance.UseTilt(false);
		}

		public override void OnExecute()
		{
			base.OnExecute();
			float x = (float)UnityEngine.Screen.width;
			UnityEngine.Vector2 referenceResolution = InGameUI.hudCanvasScaler.referenceResolution;
			// Example: a 1920-wide screen with a reference width of 1280 gives scale 1.5. An
			// anchored position of (150, 150) then puts the centre at (225, 225) px, with radius
			// 225.
			float scale = x / referenceResolution.x;
			UnityEngine.Vector2 moveDir = new UnityEngine.Vector2();
			IsTouch = false;
			bool bPushTuch = false;
			int touchCount = UnityEngine.Input.touchCount;
			UnityEngine.Touch[] touches = UnityEngine.Input.touches;
			for (int i = 0; i < touchCount; i++)
			{
				UnityEngine.Vector2 position = touches[i].position;
				if (UnityEngine.Screen.width / 2 > position.x)
				{
					_touchPos = position;
					moveDir.x = position.x - _analogPanelRectTF.anchoredPosition.x * scale;
					moveDir.y = position.y - _analogPanelRectTF.anchoredPosition.y * scale;
					// Example with centre (225, 225): a touch at (300, 260) gives moveDir (75,
					// 35), magnitude about 82.8, which is within 225, so the stick is pushed.
					if (moveDir.magnitude <= _analogPanelRectTF.anchoredPosition.x * scale)
					{
						bPushTuch = true;
					}
					if (!_bTouchOld && bPushTuch)
					{
						moveDir.Normalize();
						IsTouch = true;
						// The first qualifying touch wins. Right-half touches earlier in the array
						// still recentre _touchImage.
						break;
					}
					if (_bTouchOld)
					{
						moveDir.Normalize();
						IsTouch = true;
						break;
					}
				}
				else
				{
					_touchImage.rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
				}
			}
			if (!IsTouch)
			{
				// The mouse fallback mirrors the touch rules so the stick also works with a
				// pointer.
				if (UnityEngine.Input.GetMouseButton(0))
				{
					UnityEngine.Vector2 mousePos;
					_touchPos = (mousePos = UnityEngine.Input.mousePosition);
					UnityEngine.Vector3 mousePos3 = mousePos;
					if (UnityEngine.Screen.width / 2 > mousePos3.x)
					{
						moveDir.x = mousePos3.x - _analogPanelRectTF.anchoredPosition.x * scale;
						moveDir.y = mousePos3.y - _analogPanelRectTF.anchoredPosition.y * scale;
						if (moveDir.magnitude <= _analogPanelRectTF.anchoredPosition.x * scale)
						{
							bPushTuch = true;
						}
						if (!_bTouchOld && bPushTuch)
						{
							moveDir.Normalize();
							IsTouch = true;
						}
						else if (_bTouchOld)
						{
							moveDir.Normalize();
							IsTouch = true;
						}
					}
				}
				else
				{
					_touchImage.rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
				}
			}
			if (IsTouch)
			{
				IsTouchFlag = true;
				// A 0.3 dead zone is applied per component of the normalised direction. Example:
				// (0.98, 0.2) sends right 0.98 and forward 0.
				float forward = ((!(UnityEngine.Mathf.Abs(moveDir.y) > 0.3f)) ? 0f : moveDir.y);
				InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, forward, TELRATO.Input.Device.EButtonStatus.Down);
				float right = ((!(UnityEngine.Mathf.Abs(moveDir.x) > 0.3f)) ? 0f : moveDir.x);
				InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveRight, right, TELRATO.Input.Device.EButtonStatus.Down);
				UnityEngine.RectTransform rectTF = GetComponent<UnityEngine.RectTransform>();
				UnityEngine.Vector3 center = rectTF.position;
				// Within 100 units of the controller's position the knob follows the finger.
				// Beyond that it is placed toward the finger at 0.35 of the larger side, so 70 for
				// a 200 by 200 rect.
				if (UnityEngine.Vector2.Distance(_touchPos, rectTF.position) < 100f)
				{
					_touchImage.rectTransform.position = _touchPos;
				}
				else
				{
					UnityEngine.Vector3 touchPos3 = _touchPos;
					_touchImage.rectTransform.position = center + (touchPos3 - center).normalized * UnityEngine.Mathf.Max(rectTF.sizeDelta.x, rectTF.sizeDelta.y) * 0.35f;
				}
			}
			else
			{
				if (image != null && Normal != null)
				{
					image.sprite = Normal;
				}
				if (IsTouchFlag)
				{
					InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, 0f, TELRATO.Input.Device.EButtonStatus.Up);
					InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveRight, 0f, TELRATO.Input.Device.EButtonStatus.Up);
					IsTouchFlag = false;
				}
			}
			_bTouchOld = IsTouch;
			// Rotation is sent every frame whether or not the stick is held, clamped to the range
			// -1 to 1.
			float axisY = TouchInput.GetAxisY();
			axisY = UnityEngine.Mathf.Clamp(axisY, -1f, 1f);
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.RotateX, axisY, TELRATO.Input.Device.EButtonStatus.None);
			float axisX = TouchInput.GetAxisX();
			axisX = UnityEngine.Mathf.Clamp(axisX, -1f, 1f);
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.RotateY, axisX, TELRATO.Input.Device.EButtonStatus.None);
			UpdateEffect();
		}

		public void SetEffect(float fTime)
		{
			_fEffectTime = fTime;
		}

		public void UpdateEffect()
		{
			if (_fEffectTime > 0f)
			{
				_fEffectTime -= UnityEngine.Time.deltaTime;
				if (_fEffectTime < 0f)
				{
					_fEffectTime = 0f;
				}
				// The step changes every 0.3 s. Example: 0.75 s gives 75 / 30 = 2, which is even,
				// so the image is hidden; 0.45 s gives 1, so it is shown. Reaching 0 gives step 0,
				// which leaves it hidden.
				int blinkStep = (int)(_fEffectTime * 100f) / 30;
				if (blinkStep % 2 == 0)
				{
					if (_effectImage.gameObject.activeSelf)
					{
						_effectImage.gameObject.SetActive(false);
					}
				}
				else if (!_effectImage.gameObject.activeSelf)
				{
					_effectImage.gameObject.SetActive(true);
				}
			}
		}

		/// <summary>
		/// Re-enables the tilt that OnEnter disabled and recentres the knob.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			InputManager.instance.UseTilt(true);
			_touchImage.rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
		}
	}
}
