/*
 * One lock-on marker that follows an AutoTargetData. SetAutotargetItem rebinds the marker only
 * when the target's InstanceID changes; otherwise it just refreshes the icons. LateUpdate steps an
 * animation state machine stored on the data (Ready, Find, Rotation, Scale, End), places the
 * marker at the data's ScreenPos, turns it toward the current player and advances the data's
 * Deltatime. Because the state and timer live on the data, they carry over across frames for the
 * same target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class AutotargetItem : MonoBehaviour
	{
		public Image[]                      _ImageType;
		public Image                        _ImageAnimation;

		RectTransform                       _RectTransform;
		AutoTargetData                      _autotargetdata = null;
		bool                                _bActive = false;

		List<RectTransform>					_listTransform = new List<RectTransform>();

		// Use this for initialization
		void Start()
		{
			_RectTransform = gameObject.GetComponent<RectTransform>();

			// The animation image is hidden in VR mode and is never shown by the states below when
			// VR is on.
			_ImageAnimation.gameObject.SetActive(UIManager.instance.IsVRMode() == false);

			_listTransform.Clear();

			int iLength = _ImageType.Length;
			for (int i = 0; i < iLength; ++i)
			{
				_listTransform.Add(_ImageType[i].rectTransform);
			}
		}

		public void Clear()
		{
			int iLength = _ImageType.Length;
			for (int i = 0; i < iLength; ++i)
			{
				if (_ImageType[i].enabled == true)
				{
					_ImageType[i].enabled = false;
				}
			}
			_autotargetdata = null;
			_bActive = false;

			if (gameObject.activeSelf == true)
				gameObject.SetActive(false);
		}

		public void SetAutotargetItem(AutoTargetData autotargetdata)
		{
			// The same target only refreshes the icons, so its animation state is kept.
			if (_autotargetdata != null && autotargetdata.InstanceID == _autotargetdata.InstanceID)
			{
				UpdateIcon();
				if ( gameObject.activeSelf == false )
					gameObject.SetActive(true);
				return;
			}

			// Clear turns off every icon and drops the old data before the new target is bound.
			Clear();
			gameObject.SetActive(true);

			_bActive = true;
			_autotargetdata = autotargetdata;

			SetIconOffset();
			UpdateIcon();
		}

		void SetIconOffset()
		{
			int iLength = _ImageType.Length;
			for (int i = 0; i < iLength; ++i)
			{
				// Every icon is placed at the target's LockOnDistance, taken as a 3D anchored
				// position.
				_ImageType[i].rectTransform.anchoredPosition3D = _autotargetdata.Target.LockOnDistance;
			}
		}

		void UpdateIcon()
		{
			int[] iLockOnImageTypes = _autotargetdata.AutoTargetTypes;

			int LOCKON_NORMAL = 0;
			int LOCKON_LONGSIGHT = 1;
			int LOCKON_DESTROY = 2;

			// A flag of 1 switches on the matching icon; icons are switched off only by Clear,
			// when a different target is bound.
			if (iLockOnImageTypes[LOCKON_NORMAL] == 1)
			{
				if (_ImageType[LOCKON_NORMAL].enabled == false)
				{
					_ImageType[LOCKON_NORMAL].enabled = true;
				}
			}
			if (iLockOnImageTypes[LOCKON_LONGSIGHT] == 1)
			{
				if (_ImageType[LOCKON_LONGSIGHT].enabled == false)
				{
					_ImageType[LOCKON_LONGSIGHT].enabled = true;
				}
			}
			if (iLockOnImageTypes[LOCKON_DESTROY] == 1)
			{
				if (_ImageType[LOCKON_DESTROY].enabled == false)
				{
					_ImageType[LOCKON_DESTROY].enabled = true;
				}
			}
		}

		void LateUpdate()
		{
			if (_bActive == false)
				return;
			UpdateAnimate();
			if ( _RectTransform != null )
			{
				// UpdateAnimate runs before Deltatime grows, so a state sees the time accumulated
				// up to the previous frame.
				_RectTransform.anchoredPosition3D = _autotargetdata.ScreenPos;
				_RectTransform.LookAt(GameManager.instance.GetCurPlayer().transform);
			}
			_autotargetdata.Deltatime += Time.deltaTime;
		}

		void UpdateRotation()
		{
			int iLength = _ImageType.Length;
			// Runs whenever Deltatime is zero or more. It restarts the timer for the scale phase,
			// moves to Scale, shows the animation image outside VR mode and resets the icon
			// rotations.
			if (0.0f <= _autotargetdata.Deltatime)
			{
				_autotargetdata.Deltatime = 0.0f;
				_autotargetdata.AniState = EAniState.Scale;
				if (!UIManager.instance.IsVRMode())
				{
					if (_ImageAnimation.gameObject.activeSelf == false)
						_ImageAnimation.gameObject.SetActive(true);
				}

				for (int i = 0; i < iLength; ++i)
				{
					_ImageType[i].transform.localRotation = Quaternion.identity;
				}
			}
		}

		void UpdateScale()
		{
			// Shrinks the animation image linearly; for example, it is at 0.75 after 0.25 s, and
			// after 0.5 s the state becomes End, which has no case below, so animation stops.
			float fScale = 1.0f - _autotargetdata.Deltatime;
			_ImageAnimation.transform.localScale = new Vector3(fScale, fScale);
			if (0.5f < _autotargetdata.Deltatime)
			{
				_autotargetdata.AniState = EAniState.End;
			}
		}

		void UpdateAnimate()
		{
			switch (_autotargetdata.AniState)
			{
				case EAniState.Ready:
					{
						// Ready restarts the timer and the image scale; Find hides the image
						// outside VR mode and moves on to Rotation.
						_autotargetdata.AniState = EAniState.Find;
						_autotargetdata.Deltatime = 0.0f;
						_ImageAnimation.transform.localScale = Vector3.one;
					}
					break;
				case EAniState.Find:
					{
						if (!UIManager.instance.IsVRMode())
						{
							if (_ImageAnimation.gameObject.activeSelf == true)
								_ImageAnimation.gameObject.SetActive(false);
						}
						_autotargetdata.AniState = EAniState.Rotation;
					}
					break;
				case EAniState.Rotation:
					{
						UpdateRotation();
					}
					break;
				case EAniState.Scale:
					{
						UpdateScale();
					}
					break;
			}
		}
	}
}
