/*
 * Draws on-screen markers for world targets: one image per registered mission unit, a pair of
 * images for the next mission area, and a bouncing tutorial guide. Callers register units with
 * AddMissionObj and set or clear the area and the guide. Each frame, Update moves every active
 * marker through UpdatePosition, which pins targets at the screen edge and rotates the image by
 * which edge it hits. A unit's marker is dropped when the unit is dead or gone. The area markers
 * hide once the gunship is inside the area radius, and the guide hides once the gunship is within
 * the guide radius.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class MissionAssistUI : MonoBehaviour
    {
        //-----------------------------------------------------------------------------
        // public (inspector member field)
        //-----------------------------------------------------------------------------
        public GameObject[] testObjs;
        public GameObject missionObjPF;
        public GameObject missionObjFriendlyPF;
        public Image _imageTutorialGuide;

        //-----------------------------------------------------------------------------
        // private field
        //-----------------------------------------------------------------------------
        private float _fTime             = 0;
        /// <summary>
        /// Arrival radius for the next mission area. Update hides both area images once the
        /// gunship's distance to _NextAreaPos is at or below this.
        /// </summary>
        private float _fRadius = 0;
        /// <summary>
        /// One entry per tracked unit, keyed by GameObject instance ID. AddMissionObj rejects an ID
        /// that is already present.
        /// </summary>
        private List<MissionObjectImageData> _listMissionObjectImageData = new List<MissionObjectImageData>();
        /// <summary>
        /// Half the preferred width and height of the first area image, set in Awake. They serve as
        /// edge margins in UpdatePosition.
        /// </summary>
        private float fSprite_Width = 15.0f;
        private float fSprite_Height = 17.5f;
        private Vector3 _vTutorialGuidePos = Vector3.zero;
        /// <summary>
        /// The guide's vertical offset runs between these two values, in canvas units, once per
        /// _fSpeed seconds.
        /// </summary>
        private float _fMinY = -10.0f;
        private float _fMaxY = 15.0f;
        private float _fSpeed = 1.0f;
        /// <summary>
        /// Distance at which UpdateTutorialGuide hides the guide. Only the two-argument
        /// SetTutorialGuide changes it.
        /// </summary>
        private float _guideRadius = 1.0f;
        /// <summary>
        /// Both images are shown, hidden and moved together to the same target, _NextAreaPos.
        /// </summary>
        public Image[] nextMissionArea = new Image[2];
        private Vector3 _NextAreaPos = Vector3.zero;

        /// <summary>
        /// Ignores objects without a Unit and objects already tracked. The object must also carry a
        /// NonPlayerUnit, because its teamEnum is read without a null check.
        /// </summary>
        public void AddMissionObj(GameObject go)
        {
            var unit = go.GetComponent<Unit>();
            if(null == unit)
            {
                return;
            }
            // 중복 체크
            bool chk = false;
            for(int i=0; i<_listMissionObjectImageData.Count; ++i)
            {
                if(_listMissionObjectImageData[i]._iInstanceID == go.GetInstanceID())
                {
                    chk = true;
                    break;
                }
            }
            if(chk)
            {
                return;
            }
            
            var missionObjImageData = new MissionObjectImageData();
            missionObjImageData._iInstanceID = go.GetInstanceID();
            missionObjImageData._unit = unit;
            GameObject goImage = null;
            // Enemies of the current player get missionObjPF. Every other team gets
            // missionObjFriendlyPF.
            if(GameManager.instance.GetCurPlayer().IsEnemy((go.GetComponent<NonPlayerUnit>() as NonPlayerUnit).teamEnum))
            {
                goImage = Instantiate<GameObject>(missionObjPF);
            }
            else
            {
                goImage = Instantiate<GameObject>(missionObjFriendlyPF);
            }
            // Scale is reset to one after parenting, so the marker's scale does not depend on the
            // parent's.
            goImage.transform.SetParent(this.transform);
            missionObjImageData._image = goImage.GetComponent<Image>();
            if(null != missionObjImageData._image)
            {
                missionObjImageData._image.rectTransform.localScale = Vector3.one;
                missionObjImageData._image.gameObject.SetActive(true);
            }
            _listMissionObjectImageData.Add(missionObjImageData);
        }
        /// <summary>
        /// Removes every entry with a matching instance ID. The i-- after RemoveAt stops the loop
        /// from skipping the entry that shifts into slot i.
        /// </summary>
        public void RemoveMissionObj(GameObject go)
        {
            if(null == go)
            {
                return;
            }

            for(int i=0; i<_listMissionObjectImageData.Count; ++i)
            {
                if(_listMissionObjectImageData[i]._iInstanceID == go.GetInstanceID())
                {
                    Destroy(_listMissionObjectImageData[i]._image);
                    _listMissionObjectImageData.RemoveAt(i--);
                }
            }
        }
        /// <summary>
        /// Stores the target and radius and shows both area images. Update then keeps them
        /// positioned until the gunship arrives.
        /// </summary>
        public void NextMissionAreaOn(Vector3 pos, float fRadius)
        {
            _NextAreaPos = pos;
            _fRadius = fRadius;
            for (int i = 0; i < nextMissionArea.Length; i++)
            {
                if (false == nextMissionArea[i].gameObject.activeSelf)
                {
                    nextMissionArea[i].gameObject.SetActive(true);
                }
            }
        }
        public void NextMissionAreaOff()
        {
            for (int i = 0; i < nextMissionArea.Length; i++)
            {
                if (true == nextMissionArea[i].gameObject.activeSelf)
                {
                    nextMissionArea[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Both area images start hidden. nextMissionArea must hold at least one image, because
        /// index 0 is read for the margins.
        /// </summary>
        void Awake()
        {
            for (int i = 0; i < nextMissionArea.Length; i++)
            {
                if (true == nextMissionArea[i].gameObject.activeSelf)
                {
                    nextMissionArea[i].gameObject.SetActive(false);
                }
            }
            // Example: a preferred size of 30 by 35 gives margins of 15 and 17.5, the same as the
            // field defaults.
            fSprite_Width = nextMissionArea[0].preferredWidth * 0.5f;
            fSprite_Height = nextMissionArea[0].preferredHeight * 0.5f;

            if (null != _imageTutorialGuide)
            {
                _imageTutorialGuide.enabled = false;
            }
        }

        void Update()
        {
            if(null != GameManager.instance && null != GameManager.instance._gunshipObject )
            {
                // The arrival check runs once per active image, but the first hit hides them all,
                // so the later iterations find them inactive.
                for (int nIndex = 0; nIndex < nextMissionArea.Length; ++nIndex)
                {
                    if (true == nextMissionArea[nIndex].gameObject.activeSelf)
                    {
                        float fDist = Vector3.Distance( _NextAreaPos, GameManager.instance._gunshipObject.transform.position);
                        if (_fRadius >= fDist)
                        {
                            NextMissionAreaOff();
                        }
                    }
                }
            }

            // Runs after the arrival check, so images hidden this frame are not moved again.
            for (int i = 0; i < nextMissionArea.Length; ++i)
            {
                if (null != nextMissionArea[i] && true == nextMissionArea[i].gameObject.activeSelf)
                {
                    UpdatePosition(nextMissionArea[i], _NextAreaPos);
                }
            }

            // Entries whose unit is null or dead lose their marker GameObject and are removed. The
            // i-- keeps the next entry from being skipped.
            for(int i=0; i<_listMissionObjectImageData.Count; ++i)
            {
                var missionObjectImageData = _listMissionObjectImageData[i];
                if(null != missionObjectImageData._unit && false == missionObjectImageData._unit.death)
                {
                    var pos = new Vector3(missionObjectImageData._unit.transform.position.x, 
                        missionObjectImageData._unit.transform.position.y+16f,
                        missionObjectImageData._unit.transform.position.z); // 실제 유닛보다 16 정도 높게 표시
                    UpdatePosition(missionObjectImageData._image, pos);
                }
                else
                {
                    Destroy(missionObjectImageData._image.gameObject);
                    _listMissionObjectImageData.RemoveAt(i--);
                }
            }

            // The guide only animates while enabled. SetTutorialGuide enables it, and
            // UpdateTutorialGuide disables it on arrival.
            if (_imageTutorialGuide.enabled)
            {
                UpdateTutorialGuide();
            }
        }
        
        /// <summary>
        /// Converts a world point to screen pixels and places the image there. The image is not
        /// moved when there is no main camera.
        /// </summary>
        private void UpdatePosition(Image img, Vector3 targetPos)
        {
            Camera pMainCamera = Camera.main;
            if( null == pMainCamera )
            {
                return;
            }
            
            // 카메라의 포워드 벡터와 타겟 방향 벡터를 내적 -> 가운데를 보고 있으면 1
            var dir = targetPos - pMainCamera.transform.position;
            var camForward = pMainCamera.transform.forward.normalized;
            dir.Normalize();
            var dot = Vector3.Dot(camForward, dir);
            
            float rad = 0;
            var pos = pMainCamera.WorldToScreenPoint(targetPos);
            pos.z = 0f;

            // When the target is behind the camera, x is flipped to Screen.width minus x and
            // clamped, y is pinned to the bottom margin, and the image is not rotated. Example on
            // a 1280-wide screen with margin 15: a projected x of 1000 becomes 280, which is in
            // range.
            if(0.0f > dot)
            {
                pos.x = Screen.width - pos.x;
                if(pos.x - fSprite_Width < 0.0f)
                {
                    pos.x = fSprite_Width;
                }
                else if(pos.x + fSprite_Width*2 > Screen.width)
                {
                    pos.x = Screen.width - fSprite_Width*2;
                }
                rad = 0.0f;
                pos.y = fSprite_Height;
            }
            else
            {
                // For a target in front, x is clamped first and sets a side rotation: 270 at the
                // left and 90 at the right. The y clamp runs after and overrides that rotation, so
                // a corner uses 0 at the bottom or 180 at the top. Example on 1280x720 with
                // margins 15 and 17.5: (-50, 800) becomes x 15, then y 685 with rotation 180.
                if(pos.x - fSprite_Width < 0)
                {
                    pos.x = fSprite_Width;
                    rad = 270.0f;
                }
                else if(pos.x + fSprite_Width*2 > Screen.width)
                {
                    pos.x = Screen.width - fSprite_Width*2;
                    rad = 90.0f;
                }

                if(pos.y + fSprite_Height < 0)
                {
                    pos.y = fSprite_Height;
                    rad = 0.0f;
                }
                else if(pos.y > Screen.height)
                {
                    pos.y = Screen.height - fSprite_Height*2;
                    rad = 180.0f;
                }
            }
            
            // Despite its name, rad is a Z rotation in degrees, passed to Quaternion.Euler.
            img.rectTransform.position = new Vector2(pos.x, pos.y);
            img.rectTransform.rotation = Quaternion.Euler(0,0,rad+0);
        }

        /// <summary>
        /// Resets _fTime, so the bounce restarts at _fMaxY, and shows the guide. The current
        /// _guideRadius is kept.
        /// </summary>
        public void SetTutorialGuide( Vector3 vPos )
        {
            _vTutorialGuidePos = vPos;
            _fTime = 0.0f;
            if (!_imageTutorialGuide.enabled)
            {
                _imageTutorialGuide.enabled = true;
            }
        }

        /// <summary>
        /// Both branches assign the radius, so it is updated whether or not the guide was already
        /// showing.
        /// </summary>
        public void SetTutorialGuide(Vector3 vPos, float radius  )
        {
            _vTutorialGuidePos = vPos;
            _fTime = 0.0f;
            if (!_imageTutorialGuide.enabled)
            {
                _imageTutorialGuide.enabled = true;

                _guideRadius = radius;
            }
            else
            {
                _guideRadius = radius;
            }
        }

        public void ClearTutorialGuide( )
        {
            if (null != _imageTutorialGuide)
            {
                if(_imageTutorialGuide.enabled)
                    _imageTutorialGuide.enabled = false;
            }
        }

        private void UpdateTutorialGuide()
        {
            // _fTime wraps by subtracting one period whenever it reaches _fSpeed.
            _fTime += Time.deltaTime;

            if (_fTime >= _fSpeed)
            {
                _fTime -= _fSpeed;
            }

            float fLength = _fMaxY - _fMinY;
            float fAdjustY = 0.0f;
            // In the first half of the period the offset falls linearly from _fMaxY to _fMinY, and
            // in the second half it rises back. With the defaults (range 25, period 1 s), 0.25 s
            // gives 15 - 25*0.25/0.5 = 2.5, and 0.75 s gives -10 + 25*0.25/0.5 = 2.5.
            if( _fTime < _fSpeed * 0.5f)
            {
                fAdjustY = (_fMaxY - (fLength * _fTime / (_fSpeed * 0.5f)));
            }
            else
            {
                fAdjustY = (_fMinY + (fLength * (_fTime - _fSpeed * 0.5f) / (_fSpeed * 0.5f)));
            }

            //타겟과 카메라 간의 벡터, 거리
            Vector3 vLookAt = _vTutorialGuidePos - Camera.main.transform.position;
            vLookAt.Normalize();

            //카메라와 타겟 방향 벡터 사이 각도
            float fAngle = Vector3.Angle(vLookAt, Camera.main.transform.forward);

            //해상도 차이 비율
            float fRatio = InGameUI.hudCanvasScaler.referenceResolution.x / Screen.width;

            //타겟 월드 좌표를 UI 좌표로 받아와 정규화
            Vector3 vScreenPos = Camera.main.WorldToScreenPoint(_vTutorialGuidePos);
            // When the target projects inside the screen and lies within 90 degrees of forward,
            // the pixel position is made relative to the screen centre, scaled to canvas units and
            // shifted by the bounce offset.
            if(vScreenPos.x>=0 && vScreenPos.x<=Screen.width && vScreenPos.y>=0 && vScreenPos.y <=Screen.height && fAngle <90)
            {
                vScreenPos.x -= Screen.width*0.5f;
                vScreenPos.y -= Screen.height*0.5f;
                vScreenPos *= fRatio;

                vScreenPos.y += fAdjustY;
            }
            else
            {
                //나침반처럼 회전시키기
                Vector3 vScreenPosAdj = Camera.main.transform.InverseTransformPoint(_vTutorialGuidePos);
                // Otherwise, the target's camera-space direction is flattened onto the view plane
                // and picks a screen-edge quadrant. The angle to up decides top or bottom, and the
                // angle to right decides right or left.
                vScreenPosAdj.z = 0.0f;
                vScreenPosAdj.Normalize();

                //타겟-카메라 벡터와 up 벡터간의 각도
                float fAngleAdj = Vector3.Angle(vScreenPosAdj, Vector3.up);

                //타겟-카메라 벡터와 right 벡터 간의 각도 
                float fAngleAdj2 = Vector3.Angle(vScreenPosAdj, Vector3.right);
                // Top-right case. A ray at angle a from the right axis meets the top edge at x =
                // (h/2)/sin a * cos a. If that x is within half the width, the guide sits 13 px
                // inside the top edge. Otherwise it sits 9 px inside the right edge at y = (w/2)
                // tan a. Example at 1920x1080 with a = 45: x = 540, which is within 960, so it
                // goes on the top edge.
                if (fAngleAdj < 90 && fAngleAdj2 <= 90)
                {
                    float fAngleAdjRad = Mathf.PI / 180.0f * fAngleAdj2;

                    float fAngleSin = Mathf.Sin(fAngleAdjRad);
                    float fAngleCos = Mathf.Cos(fAngleAdjRad);
                    float fAngleTan = Mathf.Tan(fAngleAdjRad);

                    float fRadiusCal = Screen.height * 0.5f / fAngleSin;
                    float fWidthCal = fRadiusCal * fAngleCos;
                    if (fWidthCal <= Screen.width * 0.5f)
                    {
                        vScreenPos.x = fWidthCal * fRatio;
                        vScreenPos.y = (Screen.height * 0.5f - 13.0f) * fRatio;
                    }
                    else
                    {
                        vScreenPos.x = (Screen.width * 0.5f - 9.0f) * fRatio;
                        vScreenPos.y = (Screen.width * 0.5f * fAngleTan) * fRatio;
                    }
                }
                else if (fAngleAdj <= 90 && fAngleAdj2 > 90)
                {
                    // Top-left case. It mirrors the top-right case by using 180 minus the angle to
                    // right and negating x.
                    float fAngleAdjRad = Mathf.PI / 180.0f * (180 - fAngleAdj2);

                    float fAngleSin = Mathf.Sin(fAngleAdjRad);
                    float fAngleCos = Mathf.Cos(fAngleAdjRad);
                    float fAngleTan = Mathf.Tan(fAngleAdjRad);

                    float fRadiusCal = Screen.height * 0.5f / fAngleSin;
                    float fWidthCal = fRadiusCal * fAngleCos;

                    if (fWidthCal <= Screen.width * 0.5f)
                    {
                        vScreenPos.x = -fWidthCal * fRatio;
                        vScreenPos.y = (Screen.height * 0.5f - 13.0f) * fRatio;
                    }
                    else
                    {
                        vScreenPos.x = (-Screen.width * 0.5f + 9.0f) * fRatio;
                        vScreenPos.y = (Screen.width * 0.5f * fAngleTan) * fRatio;
                    }
                }
                else if (fAngleAdj >= 90 && fAngleAdj2 > 90)
                {
                    // Bottom-left case. It is the top-left calculation with y negated.
                    float fAngleAdjRad = Mathf.PI / 180.0f * (180 - fAngleAdj2);

                    float fAngleSin = Mathf.Sin(fAngleAdjRad);
                    float fAngleCos = Mathf.Cos(fAngleAdjRad);
                    float fAngleTan = Mathf.Tan(fAngleAdjRad);

                    float fRadiusCal = Screen.height * 0.5f / fAngleSin;
                    float fWidthCal = fRadiusCal * fAngleCos;

                    if (fWidthCal <= Screen.width * 0.5f)
                    {
                        vScreenPos.x = -fWidthCal * fRatio;
                        vScreenPos.y = (-Screen.height * 0.5f + 13.0f) * fRatio;
                    }
                    else
                    {
                        vScreenPos.x = (-Screen.width * 0.5f + 9.0f) * fRatio;
                        vScreenPos.y = (-Screen.width * 0.5f * fAngleTan) * fRatio;
                    }
                }
                else
                {
                    // Remaining case: angle to up of at least 90 and angle to right of at most 90.
                    // A target straight to the right gives sin 0, so fWidthCal is infinite, the
                    // width test fails, and the guide goes to the right edge at y 0.
                    float fAngleAdjRad = Mathf.PI / 180.0f * fAngleAdj2;

                    float fAngleSin = Mathf.Sin(fAngleAdjRad);
                    float fAngleCos = Mathf.Cos(fAngleAdjRad);
                    float fAngleTan = Mathf.Tan(fAngleAdjRad);

                    float fRadiusCal = Screen.height * 0.5f / fAngleSin;
                    float fWidthCal = fRadiusCal * fAngleCos;

                    if (fWidthCal <= Screen.width * 0.5f)
                    {
                        vScreenPos.x = fWidthCal * fRatio;
                        vScreenPos.y = (-Screen.height * 0.5f + 13.0f) * fRatio;
                    }
                    else
                    {
                        vScreenPos.x = (Screen.width * 0.5f - 9.0f) * fRatio;
                        vScreenPos.y = (-Screen.width * 0.5f * fAngleTan) * fRatio;
                    }
                }
            }
            
            // Written to anchoredPosition, the same centre-relative canvas units computed above.
            _imageTutorialGuide.rectTransform.anchoredPosition = vScreenPos;

            // Needs GameManager's gunship to exist. The guide hides once the gunship is within
            // _guideRadius of the target.
            float fDist = Vector3.Distance(_vTutorialGuidePos, GameManager.instance._gunshipObject.transform.position);
            if(fDist <= _guideRadius && _imageTutorialGuide.enabled)
            {
                _imageTutorialGuide.enabled = false;
            }
        }
    }
}
