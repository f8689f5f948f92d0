/*
 * Marks the enemies picked by the VR player's auto-targeting with pooled markers that follow each
 * chosen enemy. About every tenth of a second on GearVR or Daydream, AutoTargetUI3D sorts living,
 * auto-targetable enemies into a narrow primary cone and a wider secondary cone around the
 * centre-eye gaze. It keeps one AutoTarget3DData per enemy in a dictionary keyed by instance ID,
 * then fills _listAutoTargetData with up to _iAutoTargetMaxCount entries: primary ones first,
 * nearest first. RemoveData then drops every dictionary entry that is not in that list and sends
 * its marker back to the pool. Each AutoTarget3D marker sits on its unit's bound centre, faces the
 * camera, grows with distance and plays a one-time shrink when it appears.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Init must be called after the marker is taken from the pool, because it sets the unit, the
    /// camera and the animation start.
    /// </summary>
    public class AutoTarget3D : MonoBehaviour
    {
        public MeshRenderer _meshRenderer;
        /// <summary>
        /// Transform scaled by the appear animation, separate from the root transform, whose scale
        /// Update sets from the camera distance.
        /// </summary>
        public Transform _tfScale;

        [HideInInspector]
        private Unit _unit;
        [HideInInspector]
        public EAniState _eAniState;        // 애니메이션 상태 정보
        [HideInInspector]
        public float _fDeltaTime;           // 한번 돌아간 시간을 초로 환산 정보
        
        private Transform _tfVRCameraCenter;

        /// <summary>
        /// _fScale is where the appear animation starts, and _fCurScale is its current value, which
        /// falls to 1.
        /// </summary>
        private float _fScale = 1.4f;
        private float _fCurScale = 1.4f;
        /// <summary>
        /// Distance-based scale of the root transform, recomputed only while a camera centre is
        /// set.
        /// </summary>
        private float _fModelScale = 1f;
        private Vector3 _vModelScale = new Vector3();

        public void Init(Unit unit)
        {
            // The camera centre is only set on GearVR or Daydream outside Special stages. Update
            // skips the camera-facing steps while it is unset.
            if(Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                {
                    VRCamera vrCamera = CameraManager._Instance.CurrentCamera as VRCamera;
                    if (vrCamera != null)
                    {
                        _tfVRCameraCenter = vrCamera.centerEyeCamera.transform;
                    }
                }
            }

            _unit = unit;
            _eAniState = EAniState.Ready;
            _fDeltaTime = 0;

            _fScale = 1.4f;
            _fCurScale = _fScale;
            _tfScale.localScale = new Vector3(_fCurScale, _fCurScale, 1f);

            // Runs one Update at once so the marker is placed, scaled and turned before its first
            // rendered frame; that call also moves the state from Ready to Scale.
            Update();
        }

        void Update()
        {
            // Unity's null check also holds for a destroyed unit, so the marker of a killed target
            // releases itself.
            if (_unit == null)
            {
                ResourceManager.ReturnObject(gameObject);
                return;
            }

            if (_unit != null)
            {
                transform.position = _unit.BoundWorldCenterPos;

                NonPlayerUnit npUnit = _unit as NonPlayerUnit;
                if (_tfVRCameraCenter != null)
                {
                    float dist = Vector3.Distance(transform.position, _tfVRCameraCenter.position);
                    // Each unit of distance adds 0.1 to the scale, so at 200 units the marker is
                    // scaled 20 and its size on screen stays about the same as it recedes.
                    _fModelScale = 0.1f * dist;
                    _vModelScale = new Vector3(_fModelScale, _fModelScale, 1f);
                }

                // Without a camera centre the last computed scale is kept, which starts as a
                // zero vector.
                transform.localScale = _vModelScale;
            }

            if (_tfVRCameraCenter != null)
                transform.LookAt(_tfVRCameraCenter);

            _fDeltaTime += Time.deltaTime;
            // Ready lasts one call and sets the scale to 1.4. Scale then shrinks it by 0.5 per
            // second, so going from 1.4 to 1 takes about 0.8 s. End leaves it at 1.
            switch (_eAniState)
            {
                case EAniState.Ready:
                    _eAniState = EAniState.Scale;
                    _fDeltaTime = 0;

                    _fCurScale = _fScale;
                    _tfScale.localScale = new Vector3(_fCurScale, _fCurScale, 1f);
                    break;

                case EAniState.Scale:
                    _fCurScale -= 0.5f * Time.deltaTime;
                    if (_fCurScale < 1f)
                    {
                        _fCurScale = 1f;
                        _eAniState = EAniState.End;
                    }

                    _tfScale.localScale = new Vector3(_fCurScale, _fCurScale, 1f);
                    break;
            }
        }
    }

    /// <summary>
    /// One auto-target candidate: the enemy, its distance and gaze angle when the entry was made,
    /// and its marker, which is null if the prefab did not load.
    /// </summary>
    public class AutoTarget3DData
    {
        public float _fDistance;
        public float _fAngle;
        public Unit _enemyEntity;
        public AutoTarget3D _autoTarget3D;

        /// <summary>
        /// Orders by distance, nearest first, for List.Sort: 120 against 300 gives -1. Equal
        /// distances give 0, so their order after sorting is not fixed.
        /// </summary>
        public static int Compare(AutoTarget3DData src, AutoTarget3DData dest)
        {
            int iReturn = 0;
            if (src._fDistance > dest._fDistance)
            {
                iReturn = 1;
            }
            else if (src._fDistance < dest._fDistance)
            {
                iReturn = -1;
            }
            return iReturn;
        }
    }

    public class AutoTargetUI3D : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the last instance to wake is the one held.
        /// </summary>
        public static AutoTargetUI3D _instance = null;
        private void Awake()
        {
            _instance = this;
        }

        /// <summary>
        /// Time since the last target pass; Update does its work only once this goes past 0.1 s.
        /// </summary>
        private float _fUpdateTime = 0f;

        /// <summary>
        /// Primary cone: full angle in degrees, then the far and near distance limits. An enemy
        /// counts when its distance is within [near, far] and its angle from the gaze is under half
        /// the cone, which is 5° by default.
        /// </summary>
        private float _fPrimaryAutoTargetDegree = 10f;
        private float _fPrimaryAutoTargetDistance = 500f;
        private float _fPrimaryAutoTargetExDistance = 10f;

        /// <summary>
        /// Wider secondary cone, tested only for enemies outside the primary one. Its distance
        /// limits are exclusive, and its default half-angle is 22.5°.
        /// </summary>
        private float _fSecondaryAutoTargetDegree = 45f;
        private float _SecondaryAutoTargetRadius = 500f;
        private float _fSecondaryAutoTargetExRadius = 10f;

        /// <summary>
        /// Most entries that go into _listAutoTargetData in one pass.
        /// </summary>
        private int _iAutoTargetMaxCount = 1;

        /// <summary>
        /// Every enemy that has an entry and marker, keyed by the enemy's instance ID. Entries last
        /// between passes until RemoveData drops them.
        /// </summary>
        public Dictionary<int, AutoTarget3DData> _dicAutoTargetEntity = new Dictionary<int, AutoTarget3DData>();
        /// <summary>
        /// Targets chosen in the last pass, in the order they were chosen.
        /// </summary>
        public List<AutoTarget3DData> _listAutoTargetData = new List<AutoTarget3DData>();

        /// <summary>
        /// Scratch lists for secondary and primary candidates, reused on each pass.
        /// </summary>
        private List<AutoTarget3DData> listSubData = new List<AutoTarget3DData>();
        private List<AutoTarget3DData> listMainData = new List<AutoTarget3DData>();

        void Start()
        {
            Initialize();
        }

        void OnDestroy()
        {
            _instance = null;
        }

        public void Initialize()
        {
            _listAutoTargetData.Clear();
        }

        void Update()
        {
            if (Framework.instance._platform != Framework.Platform.GearVR && Framework.instance._platform != Framework.Platform.Daydream)
                return;

            // On reset the time past 0.1 s is dropped, so the gap between passes is slightly more
            // than 0.1 s.
            _fUpdateTime += Time.deltaTime;
            if (_fUpdateTime > 0.1f)
            {
                _fUpdateTime = 0f;
            }
            else
            {
                return;
            }

            // Cleared before the early returns, so losing the player or the auto weapon clears
            // every marker through RemoveData.
            _listAutoTargetData.Clear();

            // Outside PvP, the campaign player must exist and have an auto weapon equipped; in PvP
            // the current user is checked instead.
            if (Singleton<CampaignManager>.instance.StageType != EStageType.PVP)
            {
                if (GameManager.Player == null)
                {
                    RemoveData();
                    return;
                }

                if (!GameManager.Player._weaponManager.FindAutoWeaponEquip())
                {
                    RemoveData();
                    return;
                }
            }
            else
            {
                if (Singleton<PvPStageManager>.instance._curUser == null)
                {
                    RemoveData();
                    return;
                }

                if (!Singleton<PvPStageManager>.instance._curUser._weaponManager.FindAutoWeaponEquip())
                {
                    RemoveData();
                    return;
                }
            }

            List<Unit> enemyList = Singleton<UnitManager>.instance.GetEnemyList(GameManager.instance.GetCurPlayer().teamEnum);

            listMainData.Clear();
            listSubData.Clear();

            // The gaze ray starts at the centre-eye anchor and runs along its forward axis; only
            // its direction is used below.
            Vector3 vOrigin = CameraManager._Instance._CameraVR.centerEyeAnchor.position;
            Vector3 vForward = CameraManager._Instance._CameraVR.centerEyeAnchor.forward;
            Ray rayVR = new Ray(vOrigin, vForward);

            for (int icnt = enemyList.Count, i = 0; i < icnt; ++i)
            {
                if (null == enemyList[i])
                    continue;

                if (null == enemyList[i].gameObject)
                    continue;

                if (enemyList[i].death == true)
                    continue;

                if (false == enemyList[i].IsAutoTargetable)
                    continue;

                // Distance and angle are measured from the eye to the enemy's transform position,
                // not to its bound centre.
                Vector3 vEnemyDir = enemyList[i].transform.position - vOrigin;
                float dist = vEnemyDir.magnitude;
                vEnemyDir.Normalize();
                float angle = Vector3.Angle(rayVR.direction, vEnemyDir);

                AutoTarget3DData atdata = null;

                // Example with default limits: an enemy 300 units away at 4° is primary. At 20° it
                // fails the 5° half-angle and goes to the secondary test, which it passes because
                // 20° is under 22.5°.
                if (_fPrimaryAutoTargetExDistance <= dist && dist <= _fPrimaryAutoTargetDistance &&
                    angle < _fPrimaryAutoTargetDegree * 0.5f)
                {
                    // An enemy that is already marked keeps its entry and marker. Its stored
                    // distance and angle stay the ones from when the entry was made, and the sort
                    // below uses them.
                    if (!_dicAutoTargetEntity.ContainsKey(enemyList[i].GetInstanceID()))
                    {
                        atdata = new AutoTarget3DData();
                        atdata._fDistance = dist;
                        atdata._fAngle = angle;
                        atdata._enemyEntity = enemyList[i];
                        // If no marker object comes back, the entry is still stored, but without a
                        // marker.
                        GameObject obj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/InGame/3D/AutoTarget3D", true, true);
                        if (obj != null)
                        {
                            atdata._autoTarget3D = obj.GetComponent<AutoTarget3D>();
                            atdata._autoTarget3D.Init(atdata._enemyEntity);
                        }
                        _dicAutoTargetEntity.Add(atdata._enemyEntity.GetInstanceID(), atdata);
                    }
                    else
                    {
                        atdata = _dicAutoTargetEntity[enemyList[i].GetInstanceID()];
                    }

                    listMainData.Add(atdata);
                }
                else
                if (_SecondaryAutoTargetRadius > dist && dist > _fSecondaryAutoTargetExRadius &&
                    angle < _fSecondaryAutoTargetDegree * 0.5f)
                {
                    if (!_dicAutoTargetEntity.ContainsKey(enemyList[i].GetInstanceID()))
                    {
                        atdata = new AutoTarget3DData();
                        atdata._fDistance = dist;
                        atdata._fAngle = angle;
                        atdata._enemyEntity = enemyList[i];
                        GameObject obj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/InGame/3D/AutoTarget3D", true, true);
                        if (obj != null)
                        {
                            atdata._autoTarget3D = obj.GetComponent<AutoTarget3D>();
                            atdata._autoTarget3D.Init(atdata._enemyEntity);
                        }
                        _dicAutoTargetEntity.Add(atdata._enemyEntity.GetInstanceID(), atdata);
                    }
                    else
                    {
                        atdata = _dicAutoTargetEntity[enemyList[i].GetInstanceID()];
                    }

                    listSubData.Add(atdata);
                }
            }

            // Nearest first within each cone, going by the stored distances.
            listMainData.Sort(AutoTarget3DData.Compare);
            listSubData.Sort(AutoTarget3DData.Compare);

            // Primary targets fill the slots before any secondary one. Example with a max count of
            // 2: primary enemies at 300 and 120 and a secondary one at 50 give 120 and then 300,
            // and the nearer secondary enemy is left out.
            int iCount = 0;
            for (int i = 0; i < listMainData.Count; i++)
            {
                if (iCount >= _iAutoTargetMaxCount)
                {
                    break;
                }

                _listAutoTargetData.Add(listMainData[i]);
                iCount++;
            }

            for (int i = 0; i < listSubData.Count; i++)
            {
                if (iCount >= _iAutoTargetMaxCount)
                {
                    break;
                }

                _listAutoTargetData.Add(listSubData[i]);
                iCount++;
            }

            // Drops the entries and markers of every enemy not chosen in this pass.
            RemoveData();
        }

        /// <summary>
        /// Collects the IDs first because the dictionary cannot change while it is being
        /// enumerated, then removes each entry. When _listAutoTargetData is empty, every entry
        /// goes.
        /// </summary>
        private void RemoveData()
        {
            List<int> listRemove = new List<int>();
            Dictionary<int, AutoTarget3DData>.Enumerator dit = _dicAutoTargetEntity.GetEnumerator();
            while(dit.MoveNext())
            {
                AutoTarget3DData autoTarget3DData = dit.Current.Value;
                // Matches on the enemy's instance ID, the same key the dictionary uses.
                AutoTarget3DData data = _listAutoTargetData.Find((x) => x._enemyEntity.GetInstanceID() == autoTarget3DData._enemyEntity.GetInstanceID());
                if (data == null)
                {
                    listRemove.Add(autoTarget3DData._enemyEntity.GetInstanceID());
                }
            }

            for (int i = 0; i < listRemove.Count; i++)
            {
                if (_dicAutoTargetEntity.ContainsKey(listRemove[i]))
                {
                    AutoTarget3D autoTarget3D = _dicAutoTargetEntity[listRemove[i]]._autoTarget3D;
                    // A marker whose target is destroyed sends itself back to the pool.
                    if (autoTarget3D != null && _dicAutoTargetEntity[listRemove[i]]._enemyEntity != null)
                    {
                        ResourceManager.ReturnObject(autoTarget3D.gameObject);
                    }
                }
                _dicAutoTargetEntity.Remove(listRemove[i]);
            }
        }

        /// <summary>
        /// Takes the cone limits and the target count from radar data. The primary angle is always
        /// set to 10° and is not read from it.
        /// </summary>
        public void SetAutoTargetData(RadarData radarData)
        {
            _fPrimaryAutoTargetDegree = 10f;
            _fPrimaryAutoTargetDistance = radarData._fPrimaryAutoTargetDistance;
            _fPrimaryAutoTargetExDistance = radarData._fPrimaryAutoTargetExDistance;

            _fSecondaryAutoTargetDegree = radarData._fSecondayAutoTargetDegree;
            _SecondaryAutoTargetRadius = radarData._fSecondayAutoTargetRadius;
            _fSecondaryAutoTargetExRadius = radarData._fSecondayAutoTargetExRadius;

            _iAutoTargetMaxCount = radarData._iAutoTargetMaxCount;
        }

        /// <summary>
        /// True when the enemy of any chosen target has the transform tr.
        /// </summary>
        private bool HasTarget(Transform tr)
        {
            for (int i = 0; i < _listAutoTargetData.Count; i++)
            {
                if(_listAutoTargetData[i]._enemyEntity.transform == tr)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
