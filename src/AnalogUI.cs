/*
 * Virtual analog stick for the left half of the screen. Each OnExecute turns a touch, or else a
 * held left mouse button, into MoveForward and MoveRight UI commands and moves the thumb image
 * toward the input. A new press counts only inside a radius around the panel. Once a press is
 * held, any left-half position keeps it active. Up commands are sent once on release. A separate
 * effect image blinks for the time given to SetEffect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class AnalogUI : ControllerBase
	{
		RectTransform _analogPanelRectTF;
		public Image image;
		public Image _touchImage;
		public Sprite Normal;
		public Sprite Down;
		
		public Image						_effectImage;
		float								_fEffectTime;

		public bool IsTouch
		{
			get;set;
		}
        private Vector2 _touchPos;

		/// <summary>
		/// Last frame's IsTouch value; while it is true, the activation radius is not required.
		/// </summary>
		bool _bTouchOld = false;
		public bool IsTouchFlag;

		public override void Init()
		{
			_analogPanelRectTF = InGameUI.analogUI.GetComponent<RectTransform>();
			if (_analogPanelRectTF == null )
				Debug.LogError("Not Find _analogPanelRectTF");
			base.Init();
		}

		public override void OnEnter()
		{
			base.OnEnter();
			InGameUI.swipeUI.SwipeType = ESwipeType.Vertical;
		}

		public override void OnExecute()
		{
			base.OnExecute();

#region analog
			
			float fscreen = Screen.width;
			// Converts canvas units to pixels; for example, a 1920-wide screen with a 960
			// reference gives 2.
			float Scale = fscreen/ InGameUI.hudCanvasScaler.referenceResolution.x;

			Vector2 position = new Vector2();
			IsTouch = false;
			bool _istouch = false;
			int iCount = UnityEngine.Input.touchCount;
			Touch[] _touches = UnityEngine.Input.touches;
			for ( int i = 0; i < iCount; ++i )
			{
				Vector2 touch = _touches[i].position;
				if (Screen.width/2 > touch.x)
				{
					_touchPos = touch;
					position.x = touch.x - _analogPanelRectTF.anchoredPosition.x * Scale;
					position.y = touch.y - _analogPanelRectTF.anchoredPosition.y * Scale;
					// The panel's anchored x, scaled, doubles as the activation radius; for
					// example, anchored (150,150) with Scale 2 gives a centre at (300,300) and a
					// radius of 300 px.
					if ( position.magnitude <= _analogPanelRectTF.anchoredPosition.x * Scale)
					{
						_istouch = true;
					}

					if ( !_bTouchOld && _istouch)
					{
						// Normalizing makes both axes fall within [-1,1], whatever the distance.
						position.Normalize();
						IsTouch = true;
						break;
					}
					else if ( _bTouchOld )
					{
						position.Normalize();
						IsTouch = true;
						break;
					}
				}
				else
				{
					// A touch on the right half resets the thumb to the panel centre.
					_touchImage.rectTransform.anchoredPosition = Vector2.zero;
				}
			}

			if ( IsTouch == false )
			{
				// Mouse input is checked only when no touch activated the stick this frame.
				if (UnityEngine.Input.GetMouseButton(0) == true)
				{
					Vector3 touch = UnityEngine.Input.mousePosition;

					_touchPos = touch;
					if (Screen.width/2 > touch.x)
					{
						position.x = touch.x - _analogPanelRectTF.anchoredPosition.x * Scale;
						position.y = touch.y - _analogPanelRectTF.anchoredPosition.y * Scale;
						if ( position.magnitude <= _analogPanelRectTF.anchoredPosition.x * Scale)
						{
							_istouch = true;
						}

						if ( !_bTouchOld && _istouch)
						{
							position.Normalize();
							IsTouch = true;
						}
						else if ( _bTouchOld )
						{
							position.Normalize();
							IsTouch = true;
						}
					}
				}
				else
				{
					_touchImage.rectTransform.anchoredPosition = Vector2.zero;
				}
			}

			if (IsTouch == true)
			{
				IsTouchFlag = true;
				// Dead zone of 0.3 per axis; for example, a normalized (0.2, 0.98) sends MoveRight
				// 0 and MoveForward 0.98.
				float YValue = Mathf.Abs(position.y) > 0.3f? position.y:0.0f;
				InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, YValue, TELRATO.Input.Device.EButtonStatus.Down);

				float XValue = Mathf.Abs(position.x) > 0.3f? position.x : 0.0f;
				InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveRight, XValue , TELRATO.Input.Device.EButtonStatus.Down);

				RectTransform rectTransform = GetComponent<RectTransform>();
				Vector3 centerPos = rectTransform.position;
				// Within 100 px of the centre the thumb follows the input; farther out it stays at
				// 0.35 of the panel's larger side along the same direction.
				if ( Vector2.Distance(_touchPos, rectTransform.position) < 100.0f )
					_touchImage.rectTransform.position = _touchPos;
				else
				{
					_touchImage.rectTransform.position = centerPos + (((Vector3)_touchPos - centerPos).normalized * Mathf.Max(rectTransform.sizeDelta.x, rectTransform.sizeDelta.y) * 0.35f);
				}
			}
			else
			{
				if (image != null && Normal != null)
				{
					image.sprite = Normal;
				}
				// IsTouchFlag makes sure the Up commands are sent only on the first frame after a
				// release.
				if (IsTouchFlag == true)
				{
					InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, 0.0f, TELRATO.Input.Device.EButtonStatus.Up);
					InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveRight, 0.0f , TELRATO.Input.Device.EButtonStatus.Up);
					IsTouchFlag = false;
				}
			}

			_bTouchOld = IsTouch;
			
#endregion

			/// effect check
			UpdateEffect();
		}

		public void SetEffect(float fTime)
		{
			_fEffectTime = fTime;
		}

		public void UpdateEffect()
		{
			if (_fEffectTime > 0.0f)
			{
				_fEffectTime -= Time.deltaTime;

				if (_fEffectTime < 0.0f)
					_fEffectTime = 0.0f;

				// Splits the remaining time into 0.3 s steps that alternate hidden and shown; for
				// example, 1.0 s gives 3 (shown), 0.25 s gives 0 (hidden), and the image ends
				// hidden at 0.
				int mod = (int)(_fEffectTime * 100.0f) / 30;
				if (mod % 2 == 0)
				{
					if (_effectImage.gameObject.activeSelf == true)
						_effectImage.gameObject.SetActive(false);
				}
				else
				{
					if (_effectImage.gameObject.activeSelf == false)
						_effectImage.gameObject.SetActive(true);
				}
			}
		}

		public override void Reset()
		{
			base.Reset();
			_touchImage.rectTransform.anchoredPosition = Vector2.zero;
		}
	}
}
