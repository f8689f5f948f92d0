/*
 * Picks an enemy near the on-screen crosshair and keeps the crosshair locked onto it while the
 * player holds the camera still. Each frame Update runs Find, which casts a ray through the
 * crosshair and ranks living aim-assist enemies inside an angle and distance cone by their angle
 * to that ray. A hit moves the state to Fixed; Fixed then projects the target into canvas
 * coordinates for the crosshair, or drops it once the camera turns or the target leaves the cone.
 * bFinding is the outside switch: while it is false, every frame clears the target and returns the
 * state to None, and SetState plays the aim-assist camera effect whenever the state actually
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;


namespace TELRATO
{
    public enum EAimAssistState
    {
        None,
        ZoomIn,
        ZoomOut,
        Fixed,
    }
    public class AimAssist : MonoBehaviour
    {
        public bool _TargetFinded; // 타겟 찾음 상태 플래그
        /// <summary>
        /// Largest per-frame camera turn, as the magnitude of the current camera's xAngle or
        /// yAngle, that Fixed tolerates; any larger turn in a frame releases the lock outside
        /// special stages.
        /// </summary>
        public float _AssistThresholdValue = 0.5f;
        /// <summary>
        /// Half-angle in degrees of the cone a target must stay inside: around the crosshair ray in
        /// Find, and around the camera's forward in Fixed.
        /// </summary>
        public float _AssistThresholdAngle = 20.0f;
        /// <summary>
        /// Maximum camera-to-enemy distance in world units for Find to consider a unit at all.
        /// </summary>
        public float _AssistThreshouldDistance = 1000.0f;
        public EAimAssistControlMode _EControlMode;
        /// <summary>
        /// Reused scratch list of candidates; Find clears and refills it on every call, so it only
        /// ever describes the latest search.
        /// </summary>
        private List<stTargetData> lstObj = new List<stTargetData>();
        /// <summary>
        /// Holds different things by state: the crosshair ray's origin point after a failed search,
        /// or the unit direction from the camera to the target while Fixed; Direction exposes it as
        /// is.
        /// </summary>
        private Vector3 _vDirection = Vector3.zero;

        private EAimAssistState _eAimAssistState;
        public CrosshairUI _crosshairUI; 
        private GameObject _PointObj;
        private GameObject _pCurTarget;
        /// <summary>
        /// Its reference width converts between canvas units and screen pixels, one way in Find and
        /// the other way in Fixed.
        /// </summary>
        private UnityEngine.UI.CanvasScaler _canvasScaler;
        public bool bFinding;
        private NormalCamera _normalCamera;
        private VRCamera _vrCamera;
        private SpecialStageCamera _specialStageCamera;
        public bool Useable { get; set; }

        /// <summary>
        /// Cached 1 / reference width; 0 marks it as not yet computed, so Find fills it on first
        /// use.
        /// </summary>
        private float _ratio = 0f;

        // Use this for initialization
        void Start()
        {
            // Without InGameUI nothing is cached, _PointObj stays null and Find then returns null
            // on every call.
            if (null != InGameUI.instance)
            {
                _crosshairUI = InGameUI.crosshairUI;
                if (_crosshairUI != null)
                {
                    _PointObj = _crosshairUI.PointObj;
                }
                _canvasScaler = InGameUI.hudCanvasScaler;
                _normalCamera = GetComponent<NormalCamera>();
                _specialStageCamera = GetComponent<SpecialStageCamera>();
                _vrCamera = GetComponent<VRCamera>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Pause, a missing HUD or a missing unit manager leave the current state and target
            // exactly as they are for this frame.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;
            if (null == InGameUI.instance) return;
            if (!UnitManager.IsExist()) return;

            Find();
            // With searching switched off the lock is fully released: Useable, the found flag and
            // the target are cleared, and the state returns to None, which plays the camera effect
            // only if it was not None already.
            if (!bFinding)
            {
                Useable = false;
                if (_crosshairUI != null)
                {
                    _TargetFinded = false;
                }
                _pCurTarget = null;
                SetState(EAimAssistState.None);
                return;
            }

            switch (_eAimAssistState)
            {
                case EAimAssistState.None:
                    {
                        // ZoomIn jumps back to this case via goto, so both states retry the search
                        // every frame until a target appears.
                        _pCurTarget = Find();
                        if (_pCurTarget != null)
                        {
                            SetState(EAimAssistState.Fixed);
                            Useable = true;
                            _TargetFinded = true;
                            break;
                        }
                        else
                        {
                            if (bFinding)
                            {
                                _TargetFinded = false;

                                // Maps canvas units to pixels: a 1920-pixel-wide screen with a
                                // 1280 reference width gives 1.5, so a crosshair offset of 100
                                // lands at pixel x 960 + 150 = 1110.
                                float fRatio = Screen.width / _canvasScaler.referenceResolution.x;
                                Vector3 vCrosshare = Vector3.zero;
                                vCrosshare.x = Screen.width / 2 + (InGameUI.crosshairUI.PointPostion.x * fRatio);
                                vCrosshare.y = Screen.height / 2 + (InGameUI.crosshairUI.PointPostion.y * fRatio);
                                vCrosshare.z = 0;

                                Ray ray = Camera.main.ScreenPointToRay(vCrosshare);
                                // Stores the ray's origin point, not its direction, for readers of
                                // Direction.
                                _vDirection = ray.origin;

                                SetState(EAimAssistState.ZoomIn);
                            }
                            break;
                        }
                    }
                case EAimAssistState.ZoomIn:
                    goto case EAimAssistState.None;
                case EAimAssistState.Fixed:
                    // Fixed only keeps or drops _pCurTarget; the state stays Fixed, possibly with
                    // a null target, until bFinding goes false.
                    Fixed();
                    break;
            }
        }

        /// <summary>
        /// Returns the enemy whose direction from the camera makes the smallest angle with the
        /// crosshair ray, or null when the point object or main camera is missing or no enemy
        /// qualifies. A candidate must be non-null, alive, flagged IsAimAssistTarget, within
        /// _AssistThresholdAngle of the ray and within _AssistThreshouldDistance of the camera.
        /// </summary>
        GameObject Find()
        {
            if (_PointObj == null) return null;


            GameObject pCurObj = null;
            Vector3 vCrosshare = Vector3.zero;

            if (_ratio == 0f)
                _ratio = 1 / _canvasScaler.referenceResolution.x;

            float fRatio = Screen.width * _ratio;
            // Screen.width >> 1 is integer halving, so an odd width such as 1081 centres at 540.
            vCrosshare.x = (Screen.width >> 1) + (InGameUI.crosshairUI.PointPostion.x * fRatio);
            vCrosshare.y = (Screen.height >> 1) + (InGameUI.crosshairUI.PointPostion.y * fRatio);
            vCrosshare.z = 0;

            if (Camera.main == null) return null;
            Ray ray = Camera.main.ScreenPointToRay(vCrosshare);

            if (null == pCurObj)
            {
                lstObj.Clear();
                // The enemy list comes from UnitManager for the current player's team.
                List<Unit> pLstEnemyUnit = UnitManager.instance.GetEnemyList(GameManager.instance.GetCurPlayer().teamEnum);

                Vector3 vCameraPositon = Camera.main.transform.position;
                Unit pEnemyUnit = null;
                for (int i = 0, max = pLstEnemyUnit.Count; i < max; ++i)
                {
                    pEnemyUnit = pLstEnemyUnit[i];
                    if (pEnemyUnit == null) continue;
                    if (pEnemyUnit.death) continue;
                    if (pEnemyUnit.IsAimAssistTarget == false) continue;

                    // The angle is taken from the camera position, not from the ray origin,
                    // against the ray's direction.
                    float fAngle = Vector3.Angle((pEnemyUnit.transform.position - vCameraPositon).normalized, ray.direction);
                    float fDistance = Vector3.Distance(pEnemyUnit.transform.position, vCameraPositon);
                    if (fAngle <= _AssistThresholdAngle && fDistance <= _AssistThreshouldDistance)
                    {
                        stTargetData stTarget = new stTargetData();
                        stTarget.pUnit = pEnemyUnit;
                        stTarget.fAngle = fAngle;
                        stTarget.fDistance = fDistance;

                        lstObj.Add(stTarget);
                    }
                }

                // 각도 순으로 정렬
                if (lstObj.Count > 0)
                {
                    // Ascending by angle, so index 0 is the unit closest to the crosshair line
                    // whatever its distance; distance only acts as a cutoff.
                    lstObj.Sort(SortAngle);
                    pCurObj = lstObj[0].pUnit.gameObject;
                }
            }
            return pCurObj;
        }
        /// <summary>
        /// Keeps or releases the locked target and moves the crosshair onto it. Outside special
        /// stages the lock ends once the current camera's xAngle or yAngle magnitude passes
        /// _AssistThresholdValue or the target leaves the cone around the camera's forward. In
        /// special stages only the cone is checked, against the special-stage camera, and the
        /// crosshair is recentred instead of following the target.
        /// </summary>
        void Fixed()
        {
            if (CampaignManager.instance.StageType != EStageType.Special)
            {
                CameraBase pCameraBase = CameraManager._Instance.CurrentCamera;

                if (_pCurTarget == null || Mathf.Abs(pCameraBase.yAngle) > _AssistThresholdValue || Mathf.Abs(pCameraBase.xAngle) > _AssistThresholdValue)
                {
                    _pCurTarget = null;
                }
                else
                {

                    _vDirection = _pCurTarget.transform.position - pCameraBase.transform.position;
                    _vDirection.Normalize();                        
                    float fAngle = Vector3.Angle(_vDirection, pCameraBase.transform.forward);
                    if (fAngle > _AssistThresholdAngle)
                    {
                        _pCurTarget = null;
                    }
                    else
                    {
                        if (_canvasScaler != null && _crosshairUI != null)
                        {
                            // Inverse of the ratio in Find, converting pixels to canvas units.
                            float fRatio = (_canvasScaler.referenceResolution.x / Screen.width);
                            // World to viewport to screen pixels, then shifted so the screen
                            // centre is the origin, the same frame as PointPostion. On a 1920
                            // screen with a 1280 reference, a target at pixel x 1110 gives 150,
                            // times 1280/1920, which is 100 canvas units.
                            Vector3 vCameraWorldPos = Camera.main.WorldToViewportPoint(_pCurTarget.transform.position);
                            Vector3 vViewPort = Camera.main.ViewportToScreenPoint(vCameraWorldPos);
                            vViewPort.x -= (Screen.width * 0.5f);
                            vViewPort.y -= (Screen.height * 0.5f);

                            vViewPort.x *= fRatio;
                            vViewPort.y *= fRatio;
                            vViewPort.z = 0;


                            _crosshairUI.SetPosition(vViewPort);
                        }
                    }
                }
            }
            else
            {
                if (_pCurTarget != null)
                {
                    _vDirection = _pCurTarget.transform.position - _specialStageCamera.transform.position;
                    _vDirection.Normalize();
                    float fAngle = Vector3.Angle(_vDirection, _specialStageCamera.transform.forward);
                    if (fAngle > _AssistThresholdAngle)
                    {
                        _pCurTarget = null;
                    }
                    else
                    {
                        if (_canvasScaler != null && _crosshairUI != null)
                        {
                            // Zero is the canvas centre, so the crosshair goes back to the middle
                            // of the screen.
                            _crosshairUI.SetPosition(Vector3.zero);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Ascending comparator keyed on distance, built the same way as SortAngle.
        /// </summary>
        int SortDistance(stTargetData a, stTargetData b)
        {
            if (a.fDistance == b.fDistance)
            {
                return 0;
            }

            if (a.fDistance > b.fDistance)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// Comparator for List.Sort: negative when a's angle is smaller, giving ascending order.
        /// Equal angles compare as 0, and List.Sort is not stable, so the order of ties is
        /// unspecified.
        /// </summary>
        int SortAngle(stTargetData a, stTargetData b)
        {
            if (a.fAngle == b.fAngle)
            {
                return 0;
            }
            if (a.fAngle > b.fAngle)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// Repeated requests for the current state return early, so effects play only on a real
        /// transition. Each camera component that Start found on this object plays its own
        /// aim-assist effect before the new state is stored.
        /// </summary>
        public void SetState(EAimAssistState ESTATE)
        {
            if (_eAimAssistState == ESTATE)
                return;
            if (_normalCamera != null)
            {
                _normalCamera.PlayEffect(_normalCamera.EffectAimAssist);
            }
            if (_vrCamera != null)
            {
                _vrCamera.PlayEffect(_vrCamera.EffectAimAssist);
            }
            if (_specialStageCamera != null)
            {
                _specialStageCamera.PlayEffect(_specialStageCamera.EffectAimAssist);
            }
            _eAimAssistState = ESTATE;
        }

        /// <summary>
        /// Read-only views for other components; Target can be null even while the state is Fixed.
        /// </summary>
        public Vector3 Direction { get { return _vDirection; } }
        public GameObject Target { get { return _pCurTarget; } }
        public EAimAssistState AimAssistState { get { return _eAimAssistState; } }
        public bool TargetFinded { get { return _TargetFinded; } }
    }
}
