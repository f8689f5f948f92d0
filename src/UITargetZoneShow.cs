/*
 * Shows a HUD marker for a guide position until the player's gunship comes within _zoneRange of
 * it. OnExecute creates the TargetGuide prefab under the HUD panel and records the guide object's
 * position. Each OnUpdate bobs the image vertically and places it over the target when the target
 * is on screen and in front. Otherwise it pins the image to the screen edge in the target's
 * direction. Reaching the radius destroys the image and ends the task, and OnStop destroys it if
 * it is still referenced.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetZoneShow : ActionTask 
	{
		public BBParameter<GameObject> _guideObject;
		public BBParameter<float> _zoneRange;
		private Image _imageTutorialGuide;

		/// <summary>
		/// Latest gunship-to-guide distance; public so it can be watched, and reset to 0 on
		/// execute.
		/// </summary>
		public float _fDistance;

		/// <summary>
		/// Position within the bob cycle, kept in the range [0, _fSpeed).
		/// </summary>
		private float _fTime;
		private Vector3 _vTutorialGuidePos;
		private float _fMinY;
		private float _fMaxY;
		/// <summary>
		/// Length in seconds of one full bob cycle.
		/// </summary>
		private float _fSpeed;
		private float _guideRadius;

		/// <summary>
		/// By default the bob spans -10 to 15 canvas units once per second.
		/// </summary>
		public UITargetZoneShow() 
		{
			_vTutorialGuidePos = Vector3.zero;
			_fMinY = -10f;
			_fMaxY = 15f;
			_fSpeed = 1f;
			_guideRadius = 1f;
		}

		protected override void OnStop()
		{
			if (_imageTutorialGuide != null)
			{
				Object.Destroy(_imageTutorialGuide.gameObject);
				_imageTutorialGuide = null;
			}
		}

		protected override void OnExecute() 
		{
			GameObject obj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/TargetGuide", true, true);
			_imageTutorialGuide = obj.GetComponent<Image>();

			_imageTutorialGuide.transform.parent = InGameUI.hudPanel.gameObject.transform;
		
			// Read once, so a guide object that moves afterwards is not followed.
			_vTutorialGuidePos = _guideObject.value.transform.position;

			_guideRadius = _zoneRange.value;

			_fTime = 0f;
			_fDistance = 0f;
		}
		
		protected override void OnUpdate() 
		{
			_fTime += Time.deltaTime;

			// Subtracting instead of zeroing keeps the leftover time, so the cycle does not drift.
			if (_fTime >= _fSpeed)
				_fTime -= _fSpeed;
				

			float fHeight = _fMaxY - _fMinY;
			float fTempY = 0;
			// Triangle wave from _fMaxY down to _fMinY and back. With the defaults (height 25,
			// cycle 1 s), t=0 gives 15, t=0.25 gives 2.5, t=0.5 gives -10 and t=0.75 gives 2.5
			// again.
			if (_fTime < _fSpeed * 0.5f)
				fTempY = _fMaxY - fHeight * _fTime / (_fSpeed * 0.5f);
			else
				fTempY = _fMinY + fHeight * (_fTime - _fSpeed * 0.5f) / (_fSpeed * 0.5f);


			// Converts screen pixels to canvas units; a reference width of 1280 on a 1920-pixel
			// screen gives about 0.667.
			float fCanvasRatio = InGameUI.hudCanvasScaler.referenceResolution.x / Screen.width;
			
			Vector3 viewVector = _vTutorialGuidePos - Camera.main.transform.position; // 앞에 있는지 검사하기 위해 사용
			viewVector.Normalize();
			
			// Points behind the camera can still project inside the screen rectangle, so requiring
			// an angle under 90 degrees keeps only targets in front.
			float angle = Vector3.Angle(viewVector, Camera.main.transform.forward);
			Vector3 guidePosition = Camera.main.WorldToScreenPoint(_vTutorialGuidePos);
			
			// 화면 안에 캐릭터가 있는 경우 처리
			if (guidePosition.x >= 0 && guidePosition.x <= Screen.width && guidePosition.y >= 0 &&
				guidePosition.y <= Screen.height && angle < 90)
			{
				guidePosition.x -= Screen.width * 0.5f; // 유니티에서는 켄버스 중심이 (0, 0)임. 윈도우는 중심이 (ScreenWidth/2, ScreenHeight/2)
				guidePosition.y -= Screen.height * 0.5f; // 유니티에서는 켄버스 중심이 (0, 0)임. 윈도우는 중심이 (ScreenWidth/2, ScreenHeight/2)
				// Centring happens in pixels, then the result is scaled to canvas units, and the
				// bob offset is added in canvas units.
				guidePosition *= fCanvasRatio;
				guidePosition.y += fTempY;
			}
			// 화면에 없는 경우 처리
			else
			{
				// 캐릭터 상대적 방향 벡터
				Vector3 viewPos = Camera.main.transform.InverseTransformPoint(_vTutorialGuidePos);
				
				viewPos.z = 0; // z방향은 무시하여 x, y 방향을 계산
				// The normalized x,y is the on-screen direction toward the target; the four
				// branches below split it by quadrant.
				viewPos.Normalize();
				
				float degree1 = Vector3.Angle(viewPos, Vector3.up); // 위쪽 아이콘과의 각도
				float degree2 = Vector3.Angle(viewPos, Vector3.right); // 오른쪽 아이콘과의 각도
				
				// degree2 is the angle from the right axis, and degree1 decides the upper or lower
				// half.
				if (degree1 < 90 && degree2 <= 90)
				{
					// 우측 상단 삼각형 부분
					float fRadian = Mathf.Deg2Rad * degree2;
					float h = Mathf.Sin(fRadian);
					
					// px is the ray length to the top edge and tx is its x there, which equals
					// halfHeight / tan(angle).
					float px = (Screen.height * 0.5f) / h;
					float tx = px * Mathf.Cos(fRadian);
					
					// On a 1920x1080 screen at 45 degrees, tx=540 fits, so the marker sits on the
					// top edge at x=540. At 20 degrees, tx is about 1484 and does not fit, so the
					// marker moves to the right edge at y = 960 * tan 20 ≈ 349.
					if (tx <= Screen.width * 0.5f)
					{
						guidePosition.x = tx * fCanvasRatio;
						// The 13 and 9 pixel insets keep the image inside the top/bottom and side
						// edges.
						guidePosition.y = (Screen.height * 0.5f - 13) * fCanvasRatio;
							
					}
					else
					{
						guidePosition.x = (Screen.width * 0.5f - 9) * fCanvasRatio;																
						guidePosition.y = Screen.width * 0.5f * Mathf.Tan(fRadian) * fCanvasRatio;
					}							
				}
				else if (degree1 <= 90 && degree2 > 90)
				{
					// 좌측 상단 삼각형 부분
					float fRadian = Mathf.Deg2Rad * (180 - degree2);
					// 180 - degree2 measures from the left axis, so the same edge math applies
					// with x mirrored.
					float h = Mathf.Sin(fRadian);
					
					float px = (Screen.height * 0.5f) / h;
					float tx = px * Mathf.Cos(fRadian);
					
					if (tx <= Screen.width * 0.5f)
					{
						guidePosition.x = -tx * fCanvasRatio;
						guidePosition.y = (Screen.height * 0.5f - 13) * fCanvasRatio;
					}
					else
					{
						guidePosition.x = (-Screen.width * 0.5f + 9)* fCanvasRatio;
						guidePosition.y = Screen.width * 0.5f * Mathf.Tan(fRadian) * fCanvasRatio;
					}
				}
				else if (degree1 >= 90 && degree2 > 90)
				{
					// 좌측 하단 삼각형 부분
					float fRadian = Mathf.Deg2Rad * (180 - degree2);
					// Lower left mirrors both axes: x is negated and the y results are negated for
					// the bottom half.
					float h = Mathf.Sin(fRadian);
					
					float px = (Screen.height * 0.5f) / h;
					float tx = px * Mathf.Cos(fRadian);
					
					if (tx <= Screen.width * 0.5f)
					{
						guidePosition.x = -tx * fCanvasRatio;
						guidePosition.y = (-Screen.height * 0.5f + 13) * fCanvasRatio;
					}
					else
					{
						guidePosition.x = (-Screen.width * 0.5f + 9) * fCanvasRatio;
						guidePosition.y = -Screen.width * 0.5f * Mathf.Tan(fRadian) * fCanvasRatio;
					}												
				}
				else
				{
					// 우측 하단 삼각형 부분
					float fRadian = Mathf.Deg2Rad * degree2;
					// Reached when degree1 >= 90 and degree2 <= 90, the lower right; only y is
					// negated.
					float h = Mathf.Sin(fRadian);
					
					float px = (Screen.height * 0.5f) / h;
					float tx = px * Mathf.Cos(fRadian);
					
					if (tx <= Screen.width * 0.5f)
					{
						guidePosition.x = tx * fCanvasRatio;
						guidePosition.y = (-Screen.height * 0.5f + 13) * fCanvasRatio;							
					}
					else
					{
						guidePosition.x = (Screen.width * 0.5f - 9) * fCanvasRatio;
						guidePosition.y = -Screen.width * 0.5f * Mathf.Tan(fRadian) * fCanvasRatio;
					}
				}
			}

			// Assigning the Vector3 keeps only its x and y.
			_imageTutorialGuide.rectTransform.anchoredPosition = guidePosition;
			

			_fDistance = Vector3.Distance(_vTutorialGuidePos, GameManager.instance._gunshipObject.transform.position);
			// Inclusive test: with _zoneRange 30, a distance of exactly 30 ends the task.
			if (_fDistance <= _guideRadius)
			{
				Object.Destroy(_imageTutorialGuide.gameObject);
				EndAction();
			}	
		}
	}
}
