/*
 * Draws cooldown timers as radial UI images that follow world objects across the screen.
 * AddCoolTimeObject clones two hidden template images per target and keeps them in a CoolTimeData
 * entry. Each frame, Update first advances every timer, then moves the images to the target's
 * screen point, then drops finished entries. Entries flagged onGuide are clamped to the screen
 * edges and rotated toward the side they are pinned to. Removed entries hand both images to
 * ResourceManager.ReturnObject, whether RemoveCoolTimeObject removes them or RemoveItem does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	/// <summary>
	/// State of one timer: currentSec runs from 0 up to endTimeSec, isFill picks the fill
	/// direction, and onGuide turns on edge clamping.
	/// </summary>
	public class CoolTimeData
	{
		public Image coolTimeImg;

		public Image typeImg;

		public float currentSec;

		public GameObject targetObj;

		/// <summary>
		/// AddCoolTimeObject always overwrites this default.
		/// </summary>
		public float endTimeSec = 5f;

		public bool isOver;

		public bool isFill;

		public bool onGuide;

		/// <summary>
		/// Restarts the timer only; the images are left untouched.
		/// </summary>
		public void Reset()
		{
			currentSec = 0f;
			isOver = false;
		}
	}

	public class CoolTimeObjectUI : MonoBehaviour
	{
		public GameObject _coolTimeImg;

		public GameObject _typeImg;

		public List<CoolTimeData> _listCoolTime = new List<CoolTimeData>();

		/// <summary>
		/// Half the template's preferred width, used as the edge margin when clamping guide
		/// entries.
		/// </summary>
		private float fSprite_Width;

		private float fSprite_Height;

		private void Start()
		{
			// Sizes are read from the template before it is hidden. Hiding the templates means
			// only the clones, activated in AddCoolTimeObject, appear.
			fSprite_Height = _typeImg.GetComponent<Image>().preferredHeight * 0.5f;
			fSprite_Width = _typeImg.GetComponent<Image>().preferredWidth * 0.5f;
			if (_coolTimeImg.activeSelf)
			{
				_coolTimeImg.SetActive(false);
			}
			if (_typeImg.activeSelf)
			{
				_typeImg.SetActive(false);
			}
		}

		public void RemoveCoolTimeObject(GameObject targetObj)
		{
			// Removes every entry for the target, including duplicates, and returns its
			// images to the pool.
			CollectionExtensions.RemoveWhere(_listCoolTime, (CoolTimeData data) =>
			{
				if (!(data.targetObj == targetObj))
				{
					return false;
				}
				ResourceManager.ReturnObject(data.coolTimeImg.gameObject);
				ResourceManager.ReturnObject(data.typeImg.gameObject);
				return true;
			});
		}

		/// <summary>
		/// Each call adds a new entry, so the same target can hold several. With endTime 0, the
		/// first update computes 0/0 for the fill; once deltaTime is positive the entry is marked
		/// over and RemoveItem drops it that frame.
		/// </summary>
		public void AddCoolTimeObject(GameObject targetObj, float endTime, bool fillType = false, bool onGuide = false)
		{
			CoolTimeData coolTimeData = new CoolTimeData();
			GameObject typeObj = UnityEngine.Object.Instantiate(_typeImg);
			GameObject coolTimeObj = UnityEngine.Object.Instantiate(_coolTimeImg);
			// The clones go under this transform so they are drawn and positioned with this UI.
			typeObj.transform.SetParent(base.transform);
			coolTimeObj.transform.SetParent(base.transform);
			if (!coolTimeObj.activeSelf)
			{
				coolTimeObj.SetActive(true);
			}
			if (!typeObj.activeSelf)
			{
				typeObj.SetActive(true);
			}
			coolTimeData.targetObj = targetObj;
			coolTimeData.typeImg = typeObj.GetComponent<Image>();
			coolTimeData.coolTimeImg = coolTimeObj.GetComponent<Image>();
			coolTimeData.endTimeSec = endTime;
			coolTimeData.isFill = fillType;
			coolTimeData.onGuide = onGuide;
			coolTimeData.Reset();
			_listCoolTime.Add(coolTimeData);
		}

		private void Update()
		{
			UpdateCoolTime();
			UpdatePosition();
			// Removal runs last, so an entry that finishes this frame is still positioned once
			// before its images are returned.
			RemoveItem();
		}

		private void UpdateCoolTime()
		{
			for (int i = 0; i < _listCoolTime.Count; i++)
			{
				if (!_listCoolTime[i].isOver)
				{
					// The fill is computed before deltaTime is added, so it lags one frame.
					// Example with endTime 4 and currentSec 1: fill mode gives 0.25, and drain
					// mode gives (0.25 - 1) * -1 = 0.75.
					float fillAmount = 0f;
					if (_listCoolTime[i].isFill)
					{
						fillAmount = _listCoolTime[i].currentSec / _listCoolTime[i].endTimeSec;
					}
					else
					{
						fillAmount = (_listCoolTime[i].currentSec / _listCoolTime[i].endTimeSec - 1f) * -1f;
					}
					_listCoolTime[i].coolTimeImg.fillAmount = fillAmount;
					_listCoolTime[i].currentSec += Time.deltaTime;
					if (_listCoolTime[i].currentSec > _listCoolTime[i].endTimeSec)
					{
						// The timer is clamped and flagged. isOver stops further updates, so the
						// final fill value is never redrawn.
						_listCoolTime[i].currentSec = _listCoolTime[i].endTimeSec;
						_listCoolTime[i].isOver = true;
					}
				}
			}
		}

		private void UpdatePosition()
		{
			if (null == Camera.main)
			{
				// Without a main camera the images stay wherever they were last placed.
				return;
			}
			for (int i = 0; i < _listCoolTime.Count; i++)
			{
				if (!(_listCoolTime[i].targetObj == null))
				{
					Vector3 position = _listCoolTime[i].targetObj.transform.position;
					Vector3 toTarget = position - Camera.main.transform.position;
					Vector3 camForward = Camera.main.transform.forward.normalized;
					toTarget.Normalize();
					float dot = Vector3.Dot(camForward, toTarget);
					float angle = 0f;
					Vector3 screenPos = Camera.main.WorldToScreenPoint(position);
					screenPos.z = 0f;
					// A negative dot means the target is behind the camera. Its projected x is
					// mirrored to Screen.width - x, and a guide entry is pinned to the bottom
					// edge.
					if (0f > dot)
					{
						screenPos.x = (float)Screen.width - screenPos.x;
						if (screenPos.x - fSprite_Width < 0f && _listCoolTime[i].onGuide)
						{
							screenPos.x = fSprite_Width;
						}
						else if (screenPos.x + fSprite_Width * 2f > (float)Screen.width && _listCoolTime[i].onGuide)
						{
							screenPos.x = (float)Screen.width - fSprite_Width * 2f;
						}
						angle = 0f;
						if (_listCoolTime[i].onGuide)
						{
							screenPos.y = fSprite_Height;
						}
						// Behind the camera the cool-time image is made fully transparent and is
						// not moved or rotated. Only typeImg is repositioned below.
						_listCoolTime[i].coolTimeImg.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
					}
					else
					{
						// The left margin is fSprite_Width and the right margin is twice that.
						// Example with screen width 1920 and fSprite_Width 32: x is clamped to the
						// range 32 to 1856.
						if (screenPos.x - fSprite_Width < 0f && _listCoolTime[i].onGuide)
						{
							screenPos.x = fSprite_Width;
							angle = 270f;
						}
						else if (screenPos.x + fSprite_Width * 2f > (float)Screen.width && _listCoolTime[i].onGuide)
						{
							screenPos.x = (float)Screen.width - fSprite_Width * 2f;
							angle = 90f;
						}
						// The vertical clamp runs after the horizontal one, so its angle (0 for
						// bottom, 180 for top) replaces 270 or 90 when a target is off a corner.
						if (screenPos.y + fSprite_Height < 0f && _listCoolTime[i].onGuide)
						{
							screenPos.y = fSprite_Height;
							angle = 0f;
						}
						else if (screenPos.y > (float)Screen.height && _listCoolTime[i].onGuide)
						{
							screenPos.y = (float)Screen.height - fSprite_Height * 2f;
							angle = 180f;
						}
						_listCoolTime[i].coolTimeImg.color = new UnityEngine.Color(1f, 1f, 1f, 1f);
						// Only the in-front path moves the cool-time image.
						_listCoolTime[i].coolTimeImg.rectTransform.position = new Vector2(screenPos.x, screenPos.y);
						if (_listCoolTime[i].onGuide)
						{
							_listCoolTime[i].coolTimeImg.rectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
						}
					}
					_listCoolTime[i].typeImg.rectTransform.position = new Vector2(screenPos.x, screenPos.y);
					if (_listCoolTime[i].onGuide)
					{
						_listCoolTime[i].typeImg.rectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
					}
				}
			}
		}

		private void RemoveItem()
		{
			CollectionExtensions.RemoveWhere(_listCoolTime, (CoolTimeData data) => CheckRemoveItem(data) == true);
		}

		/// <summary>
		/// An entry is removed when any of three things holds: the target is gone (Unity's ==
		/// treats destroyed objects as null), the timer is over, or the target's Unit is dead. The
		/// Unit lookup runs only while the target exists.
		/// </summary>
		private bool CheckRemoveItem(CoolTimeData data)
		{
			bool result = false;
			if (data.targetObj == null)
			{
				result = true;
			}
			if (data.isOver)
			{
				result = true;
			}
			Unit unit = (data.targetObj != null) ? data.targetObj.GetComponent<Unit>() : null;
			if (unit != null && unit.death)
			{
				result = true;
			}
			if (result)
			{
				// Images go back to the pool when the entry is removed here.
				ResourceManager.ReturnObject(data.coolTimeImg.gameObject);
				ResourceManager.ReturnObject(data.typeImg.gameObject);
			}
			return result;
		}
	}
}
