/*
 * Unit is a game unit that, in Initialize, registers with UnitManager and merges its box and
 * sphere colliders into one bounding sphere. On each unpaused frame it refreshes its hp ratio,
 * shield, queued small tasks, bound world center and render visibility. Damage passes through a
 * detectability check, the shield, a global damage rate and invincibility, and lands in an hp
 * property clamped to 0..maxHP. When hp reaches zero, death is set, and on its false-to-true
 * change the setter runs mission bookkeeping, child notification, the death effect and
 * destroyed-model swapping. Child units are linked through AddChildUnit, follow this unit's enable
 * and disable state, and are culled as a squad leader's hp drops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using TELRATO.SmallTask;

namespace TELRATO
{
    [AddComponentMenu("")]
    public class Unit : UnitBase
    {
        /// <summary>
        /// UnitType drives squad-leader handling in Damage, AddChildUnit and ReceiveDeathMsg, and
        /// the bit test in moveAble; Initialize mirrors it into the read-only _UnitType string.
        /// </summary>
        [HideInInspector]
        public EUnitType UnitType = EUnitType.Helicopter;
        [ShowOnly]
        public string _UnitType = string.Empty;
        /// <summary>
        /// Resource path loaded by DisplayDeathEffect on death; the spawned object is placed at the
        /// unit's position and rotation and handed to ParticleManager.
        /// </summary>
        public string DestroyEffectPrefab = "Effects/Prefabs/turret/Turret_explosion_01";
        /// <summary>
        /// DestroyEntity swaps in DestroyedModelPrefab only when this is true and IsUseBright is
        /// false.
        /// </summary>
        public bool _autoDestroyedModel = true;
        /// <summary>
        /// When false, DestroyEntity leaves the dead unit registered in UnitManager.
        /// </summary>
        public bool IsDelete = true;
        public List<string> UnitTag = new List<string>();
        /// <summary>
        /// IsSameDetectingTag compares these lists index by index, with its difficulty argument
        /// picking entry 0, 1 or 2.
        /// </summary>
        public List<string> DetectionShareTag = new List<string>();

        [SerializeField]
        protected ETeam _team = ETeam.Team1;
        public Vector3 LockOnDistance = Vector3.zero;
        public Vector3 HPOffset = Vector3.zero;
        public Vector3 AssistOffset = Vector3.zero;

        [Header("[Unit]")]
        public int UnitIndex = 0;
        /// <summary>
        /// When true, DestroyEntity never hands DestroyedModelPrefab to DestroyManager.
        /// </summary>
        public bool PrevChangeDestoryModel = false;
        public GameObject DestroyedModelPrefab = null;
        public bool MatchDestroyedModelPrefabScaleToParent = false;

        [HideInInspector]
        public bool IsAutoTargetable = true;
        /// <summary>
        /// When set, Initialize disables the unit instead of initializing it, leaving _initialized
        /// false until EnableUnit clears the flag and initializes.
        /// </summary>
        public bool DisableBehaviourTreeWhenStart = false;
        /// <summary>
        /// Blocks hp loss and death in Damage, including the suicide damage used by DestoryOneSelf
        /// and squad culling.
        /// </summary>
        public bool IsInvincible = false;
        public bool IsHighPower = false;
        public bool IsUseBright = false;

        public Unit ParentUnit = null;

        public Unit SpecialTarget = null;

        public bool IsAimAssistTarget = true;

        [HideInInspector]
        public string UnitName = string.Empty;

        [ShowOnly]
        public int HP = 0;
        [ShowOnly]
        public int ArmorPower = 0;
        [ShowOnly]
        public int ShieldIndex = 0;
        [ShowOnly]
        public int VehicleMoveIndex = 0;

        /// <summary>
        /// Damage stores the incoming value here before the global damage rate is applied, and the
        /// adjusted value in DebugCurrentDamage.
        /// </summary>
        [ShowOnly]
        public float DebugOriginalDamage = 0;
        [ShowOnly]
        public float DebugCurrentDamage = 0;

        public GameObject MovingFxPrefab = null;

        /// <summary>
        /// Start copies this from the GameObject's isStatic flag; static units compute
        /// BoundWorldCenterPos only once, with _bUpdateColliderCenter marking that it is done.
        /// </summary>
        [HideInInspector]
        public bool _bStaticObject = false;
        [HideInInspector]
        public bool _bUpdateColliderCenter = false;
        
        [HideInInspector]
        public Vector3 BoundWorldCenterPos = new Vector3();

        [HideInInspector]
        public int HultUIPerStep1 = 30;
        [HideInInspector]
        public int HultPerStepEffect1 = 2119;
        [HideInInspector]
        public int HultUIPerStep2 = 15;
        [HideInInspector]
        public int HultPerStepEffect2 = 2118;

        // HP HEALTH
        public SkillManager _SkillManager = new SkillManager();

        /// <summary>
        /// Refreshed on every unpaused Update as hp / maxHP; with maxHP 0 the hp setter forces hp
        /// to 0, so the float division yields NaN instead of throwing.
        /// </summary>
        public float _hpRate;

        protected UserLOD _userLOD;

        public AttributeData _AddDamageRange = new AttributeData(0f);
        public AttributeData _AddDamageValue = new AttributeData(0f);
        
        public AttributeData _AddEffectiveRange = new AttributeData(0f);

        public AttributeData _AddReloadSpeed = new AttributeData(0f);

        public AttributeData _AddArmorValue = new AttributeData(0f);

        [HideInInspector]
        public Vector3 BoundaryCollisionDirection = Vector3.one;
        public Transform HPOffsetObject = null;
        [SerializeField]
        protected Transform BoundaryOffsetObject = null;

        /// <summary>
        /// Backing stores for hp, maxHP and armor; the int properties below read them through a
        /// cast to int.
        /// </summary>
        protected AttributeData _curHPData = new AttributeData(0.0f);
        protected AttributeData _curMaxHPData = new AttributeData(0.0f);
        protected AttributeData _curArmorPowerData = new AttributeData(0.0f);

        private bool _CullState = false;

        protected int _iHP
        {
            get { return (int)_curHPData.GetValue(); }
            set { _curHPData.SetValue(value); }
        }

        protected int _iMaxHP
        {
            get { return (int)_curMaxHPData.GetValue(); }
            set { _curMaxHPData.SetValue(value); }
        }
        protected int _armorPower
        {
            get { return (int)_curArmorPowerData.GetValue(); }
            set { _curArmorPowerData.SetValue(value); }
        }

        public UnitShield _UnitShield = null;

        /// <summary>
        /// Chain applied by PrevDamageProcess; null means damage passes through unchanged.
        /// </summary>
        public List<Func<float, EWeaponType, float>> _ListPrevDamageProcessor = null;

        protected Animator _animator = null;
        /// <summary>
        /// Set in Awake and fetched again in Initialize if still null; every position, bound and
        /// parenting step in this class reads it.
        /// </summary>
        public Transform transform = null;

        /// <summary>
        /// Filled from all child renderers in Start, then scanned by UpdateVisible and SetMaterial.
        /// </summary>
        protected List<Renderer> _RendererList = new List<Renderer>();
        protected bool _renderVisible = false;
        /// <summary>
        /// Local-space center of the merged bounding sphere from Initialize; BoundWorldCenterPos is
        /// this point transformed into world space.
        /// </summary>
        protected Vector3 _vBoundLocalCenterPos = new Vector3();

        protected long _SN = 0;
        protected bool _bDeath = false;

        public EUnitControlType _controlType = EUnitControlType.eNonPlayerControl;

        protected int _iUpgradeHpPoint = 0;
        protected int _iUpgradeArmorPoint = 0;
        protected int _iUpgradeAmmoTotalCountPoint = 0;

        protected AIAgent _aiAgent = null;
        public AIAgent aiAgent { get { return _aiAgent; } }
        protected DamageEffector _DamageEffector = null;

        /// <summary>
        /// Merged bounding-sphere radius from Initialize plus a 0.1 margin, exposed through
        /// boundradius.
        /// </summary>
        protected float _fBoundRadius = 0.0f;
        private List<Unit> _childUnitList = new List<Unit>();
        public List<Unit> childUnitList { get { return _childUnitList; } }
        /// <summary>
        /// Counts children added through AddChildUnit and is reset only by Initialize. It does not
        /// shrink when BroadcastDeath clears _childUnitList or KillSquadMember removes members, so
        /// it keeps feeding _squadLifeInterval and the early exit in KillSquadMember.
        /// </summary>
        protected int _childUnitCount = 0;

        private GameObject _movingFXObj = null; 
        private ParticleSystem[] _movingParticles = null;
        [HideInInspector]
        public Collider[] _Collider = null;

        /// <summary>
        /// Tasks started by AddTask or AddTasks; UpdateTask advances them each frame and destroys
        /// and drops the finished ones.
        /// </summary>
        protected List<TELRATO.SmallTask.Task> _listProcessTask = new List<TELRATO.SmallTask.Task>();

        /// <summary>
        /// maxHP divided by the child count as of the latest AddChildUnit; KillSquadMember keeps
        /// one member alive per full interval of remaining hp.
        /// </summary>
        private int _squadLifeInterval = 0;

        public ETeam teamEnum
        {
            get { return _team; }
            set { _team = value; }
        }

        public UserLOD userLOD { get { return _userLOD;}}

        public virtual void RequestParentCombatInfo(AIAgent child) { }
        public bool IsAlly(ETeam eTeam)   { return UnitManager.IsAlly(_team, eTeam); }
        public bool IsAlly(Unit Unit)     { return UnitManager.IsAlly(_team, Unit._team); }
        public bool IsEnemy(ETeam eTeam)  { return UnitManager.IsEnermy(_team, eTeam); }
        public bool IsEnemy(Unit Unit)    { return UnitManager.IsEnermy(_team, Unit._team); }
        public bool IsNeutral(ETeam eTeam){ return UnitManager.IsNeutral(_team, eTeam); }

        protected bool _initialized = false;
        [HideInInspector]
        public EUnitControlType controlType { get { return _controlType; } }
        public AttributeData _CurHPData { get { return _curHPData; } }
        public AttributeData _CurMaxHPData { get { return _curMaxHPData; } }
        public AttributeData _CurArmorPowerData{ get { return _curArmorPowerData; } }

        public Animator animator
        {
            get { return _animator; }
        }

        public AIAgent agent
        {
            get
            {
                // Lazily finds and caches the first AIAgent in this unit's hierarchy. GetCurSpeed,
                // Damage and EnemyContactAlert read _aiAgent directly, so they see null until
                // agent has been read or assigned.
                if (null == _aiAgent)
                {
                    _aiAgent = Utility.GetComponentInChildren<AIAgent>(transform);
                }
                return _aiAgent;
            }
            protected set
            {
                _aiAgent = value;
            }
        }

        public virtual float boundradius
        {
            get { return _fBoundRadius; }
        }

        protected override void Awake()
        {
            // UnitBase.Awake must run first, because Initialize reads cachedGameObject to look up
            // the DamageEffector.
            base.Awake();

            transform = GetComponent<Transform>();

            Initialize();
        }

        protected override void Start()
        {
            // Renderers are gathered here rather than in Initialize; until Start runs,
            // UpdateVisible has nothing to test and the body has not been reskinned.
            GetComponentsInChildren<Renderer>(_RendererList);
            _bStaticObject = cachedGameObject.isStatic;
            SetMaterial(_RendererList);
            base.Start();
        }

        public virtual void Initialize()
        {
            // A unit flagged to start disabled is deactivated and placed in UnitManager's disabled
            // set without registering, building bounds or setting _initialized; EnableUnit
            // finishes initialization later.
            if (DisableBehaviourTreeWhenStart)
            {
                DisableUnit();
                return;
            }

            // Assigning false only clears the flag; the death setter runs its callbacks only on a
            // false-to-true change.
            death = false;


            UnitManager.instance.Add(this);

            // childUnitList
            _childUnitList.Clear();
            _childUnitCount = 0;

            // Damage Effector
            if (null == _DamageEffector)
            {
                _DamageEffector = cachedGameObject.GetComponent<DamageEffector>();
            }

            List<BoundData> listBoundData = new List<BoundData>();

            if (null == transform)
            {
                transform = GetComponent<Transform>();
            }
            _Collider = transform.GetComponentsInChildren<Collider>();
            // Only box and sphere colliders contribute bounds; other collider types are ignored.
            for (int colIndex = 0; colIndex < _Collider.Length; colIndex++)
            {

                BoxCollider boxCollider = _Collider[colIndex] as BoxCollider;
                if (boxCollider != null)
                {
                    // For a box, the radius is half the diagonal of the collider's world-space
                    // bounds, while the center comes from the collider's own local center. For
                    // example, size (2, 2, 1) gives half-extents 1, 1 and 0.5 and radius
                    // sqrt(2.25) = 1.5.
                    Vector3 boundSize = _Collider[colIndex].bounds.size;
                    float r = boundSize.x * 0.5f;
                    float t = boundSize.y * 0.5f;
                    float b = boundSize.z * 0.5f;

                    float diagonal = (r * r) + (t * t) + (b * b);

                    BoundData boundData = new BoundData();
                    boundData._fRadius = Mathf.Sqrt(diagonal);
                    boundData._vCenter = boxCollider.center;

                    listBoundData.Add(boundData);
                }
                else
                {
                    SphereCollider sphereCollider = _Collider[colIndex] as SphereCollider;
                    if (sphereCollider != null)
                    {
                        BoundData boundData = new BoundData();
                        // Sphere radius is scaled only by this unit's local x scale, so a radius 2
                        // sphere on a unit scaled (3, 1, 1) counts as radius 6.
                        boundData._fRadius = sphereCollider.radius * transform.localScale.x;
                        boundData._vCenter = sphereCollider.center;

                        listBoundData.Add(boundData);
                    }
                }

            }

            BoundData collectedData = new BoundData();
            // Seeding with the first sphere and then merging it with itself leaves it unchanged
            // (equal radii and distance 0 give radius (0 + r + r) / 2 = r), so every sphere folds
            // into one enclosing sphere. With no box or sphere colliders the loop never runs and
            // the freshly constructed BoundData is used.
            for (int boundDataIndex = 0; boundDataIndex < listBoundData.Count; boundDataIndex++)
            {
                if (0 == boundDataIndex)
                {
                    collectedData._vCenter = listBoundData[boundDataIndex]._vCenter;
                    collectedData._fRadius = listBoundData[boundDataIndex]._fRadius;
                }

                collectedData = CalcBoundData(collectedData, listBoundData[boundDataIndex]);
            }

            _fBoundRadius = collectedData._fRadius + 0.1f;// 시야 오차 방지
            _vBoundLocalCenterPos = collectedData._vCenter;
            // Computed here once, then kept current by UpdateColliderCenter.
            BoundWorldCenterPos = transform.position + transform.TransformVector(_vBoundLocalCenterPos);

            // 전진스러스터
            if (null != MovingFxPrefab)
            {
                // The moving effect is loaded by the prefab's name and parented to the unit at its
                // position and rotation. Its particle systems are cached for PlayMovingFx,
                // StopMovingFx and RenderVisible.
                _movingFXObj = ResourceManager.instance.LoadResource<GameObject>(MovingFxPrefab.name, true);
                if (null != _movingFXObj)
                {
                    _movingFXObj.transform.SetParent(transform);
                    _movingFXObj.transform.position = transform.position;
                    _movingFXObj.transform.rotation = transform.rotation;

                    _movingParticles = _movingFXObj.transform.GetComponentsInChildren<ParticleSystem>();
                }
            }

            _UnitType = UnitType.ToString();

            // Set last, so EnableUnit runs Initialize again only for units that never reached this
            // point.
            _initialized = true;
        }

        /// <summary>
        /// Returns a sphere enclosing both inputs. If the larger sphere already contains the
        /// smaller (its radius exceeds distance plus the smaller radius), it is returned as is;
        /// otherwise the new diameter spans from the far side of one sphere to the far side of the
        /// other. Example: A at (0,0,0) with r 2 and B at (4,0,0) with r 1 give radius (4 + 2 + 1)
        /// / 2 = 3.5 and center A + 1.5 toward B = (1.5,0,0), covering -2 to 5.
        /// </summary>
        public BoundData CalcBoundData(BoundData boundDataA, BoundData boundDataB)
        {
            BoundData collectedData = new BoundData();

            float distance = Vector3.Distance(boundDataA._vCenter, boundDataB._vCenter);
            
            if (boundDataA._fRadius > boundDataB._fRadius)
            {
                if (boundDataA._fRadius > distance + boundDataB._fRadius)
                {
                    collectedData._vCenter = boundDataA._vCenter;
                    collectedData._fRadius = boundDataA._fRadius;
                    return collectedData;
                }
                else
                {
                    collectedData._fRadius = (distance + boundDataA._fRadius + boundDataB._fRadius) * 0.5f;
                    float fAToContactPointDist = collectedData._fRadius - boundDataA._fRadius;
                    Vector3 direcion = boundDataB._vCenter - boundDataA._vCenter;

                    direcion.Normalize();

                    collectedData._vCenter = boundDataA._vCenter + direcion * fAToContactPointDist;
                }
            }
            else
            {
                if (boundDataB._fRadius > distance + boundDataA._fRadius)
                {
                    collectedData._vCenter = boundDataB._vCenter;
                    collectedData._fRadius = boundDataB._fRadius;
                    return collectedData;
                }
                else
                {
                    collectedData._fRadius = (distance + boundDataB._fRadius + boundDataA._fRadius) * 0.5f;
                    float fBToContactPointDist = collectedData._fRadius - boundDataB._fRadius;

                    // from b to a
                    Vector3 direcion = boundDataA._vCenter - boundDataB._vCenter;

                    // With coincident centers and equal radii the direction is zero, Unity's
                    // Normalize leaves it zero, and the result is B unchanged.
                    direcion.Normalize();

                    collectedData._vCenter = boundDataB._vCenter + direcion * fBToContactPointDist;
                }
            }

            return collectedData;
        }

        protected override void Update()
        {
            base.Update();

            // While the game is paused, no hp ratio, shield, task, bound or visibility updates
            // run.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            base.Update();

            _hpRate = hp / (float)maxHP;

            if (_UnitShield != null)
            {
                _UnitShield.UpdateProcess();
            }

            // TASK 처리
            UpdateTask();
            UpdateColliderCenter();
            UpdateVisible();
        }

        protected void UpdateTask()
        {
            if (_listProcessTask.Count == 0)
            {
                return;
            }

            // Every task is advanced before any is removed, so a task that finishes this frame has
            // still had its ManualUpdate. The second pass steps back one index after each RemoveAt
            // so that the element shifted into that slot is not skipped.
            for (int taskIndex = 0, taskCount = _listProcessTask.Count; taskIndex < taskCount; taskIndex++)
            {
                _listProcessTask[taskIndex].ManualUpdate();
            }

            for (int taskIndex = 0, taskCount = _listProcessTask.Count; taskIndex < taskCount; taskIndex++)
            {
                if (true == _listProcessTask[taskIndex]._IsComplete)
                {
                    _listProcessTask[taskIndex].Destroy();
                    _listProcessTask.RemoveAt(taskIndex);

                    taskIndex--;
                    taskCount--;
                }
            }
        }

        /// <summary>
        /// Destroys and removes only the first matching instance; null or unlisted tasks are
        /// ignored.
        /// </summary>
        public void RemoveTask(TELRATO.SmallTask.Task task)
        {
            if (task == null)
            {
                return;
            }

            for (int taskIndex = 0, taskCount = _listProcessTask.Count; taskIndex < taskCount; taskIndex++)
            {
                if (_listProcessTask[taskIndex] == task)
                {
                    _listProcessTask[taskIndex].Destroy();
                    _listProcessTask.RemoveAt(taskIndex);
                    break;
                }
            }
        }

        public void AddTask(TELRATO.SmallTask.Task task)
        {
            // Start runs before the task joins the list, so its first ManualUpdate comes on the
            // next unpaused Update.
            task.Start();

            _listProcessTask.Add(task);
        }

        public void AddTasks(List<TELRATO.SmallTask.Task> listTask)
        {
            for (int taskIndex = 0, taskCount = listTask.Count; taskIndex < taskCount; taskIndex++)
            {
                // Every task is started before any of them is added to the update list.
                listTask[taskIndex].Start();
            }

            _listProcessTask.AddRange(listTask);
            
            // The caller's list object is left empty once its tasks have been copied in.
            listTask.Clear();
            listTask = null;
        }


        /// <summary>
        /// Compares references against the running tasks; finished tasks still count until
        /// UpdateTask removes them.
        /// </summary>
        public bool IsExistTask(TELRATO.SmallTask.Task task)
        {
            bool exist = false;
            for(int taskIndex = 0, taskCount = _listProcessTask.Count; taskIndex < taskCount; taskIndex++)
            {
                if(task == _listProcessTask[taskIndex])
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        public void UpdateColliderCenter()
        {
            // Dynamic units refresh on every call; a static unit refreshes on its first call and
            // sets _bUpdateColliderCenter so later calls skip the refresh.
            if (false == _bStaticObject || (true == _bStaticObject && false == _bUpdateColliderCenter))
            {
                if (true == _bStaticObject)
                {
                    _bUpdateColliderCenter = true;
                }
                BoundWorldCenterPos = transform.position + transform.TransformVector(_vBoundLocalCenterPos);
            }
        }

        public void UpdateVisible()
        {
            bool isVisible = false;
            // The unit counts as visible when any non-null renderer reports isVisible; the setter
            // is called only when this result changes.
            for (int rendererIndex = _RendererList.Count, i = 0; i < rendererIndex; ++i)
            {
                if (null != _RendererList[i] && true == _RendererList[i].isVisible)
                {
                    isVisible = true;
                    break;
                }
            }
            if (RenderVisible != isVisible)
            {
                RenderVisible = isVisible;
            }
        }

        public virtual void PlayMovingFx()
        {
            if (null == _movingFXObj)
            {
                return;
            }

            // Reactivates the effect object if StopMovingFx hid it, then plays every cached
            // particle system.
            if (false == _movingFXObj.gameObject.activeSelf)
            {
                _movingFXObj.gameObject.SetActive(true);
            }

            for (int particleIndex = _movingParticles.Length, i = 0; i < particleIndex; ++i)
            {
                _movingParticles[i].Play();
            }
        }

        public virtual void StopMovingFx()
        {
            if (null == _movingFXObj)
            {
                return;
            }

            // Only playing systems are stopped and cleared of their live particles before the
            // whole effect object is hidden; an already inactive object is left alone.
            if (true == _movingFXObj.gameObject.activeSelf)
            {
                for (int particleIndex = 0; particleIndex < _movingParticles.Length; ++particleIndex)
                {
                    if (true == _movingParticles[particleIndex].isPlaying)
                    {
                        _movingParticles[particleIndex].Stop();
                        _movingParticles[particleIndex].Clear();
                    }
                }
                _movingFXObj.gameObject.SetActive(false);
            }
        }
        #region Attribute

        public long SN
        {
            get { return _SN; }
            set { _SN = value; }
        }

        public virtual int hp
        {
            get { return _iHP; }
            set  
            { 
                _iHP = value;
                // The stored value is clamped to 0..maxHP: with maxHP 100, setting 150 stores 100
                // and setting -20 stores 0.
                if (0 >= _iHP)
                {
                    _iHP = 0;
                }
                else if (maxHP <= _iHP)
                {
                    _iHP = _iMaxHP;
                }
            }
        }

        public float hpRate
        {
            get
            {
                float rate = hp / (float)maxHP;
                return rate;
            }
        }

        public int maxHP
        {
            get { return _iMaxHP; }
            // Changing maxHP does not re-clamp the current hp.
            set { _iMaxHP = value; }
        }

        public float ShieldRate
        {
            get
            {
                if(_UnitShield == null)
                {
                    return 0.0f;
                }

                // Fraction of shield remaining; 0 when the unit has no shield.
                return _UnitShield._CurValue / _UnitShield._MaxValue;
            }
        }


        #endregion // Attribute

        public bool moveAble
        {
            get
            {
                // True when the integer value of UnitType has the 256 bit set, so movability is
                // encoded in the enum values themselves.
                int unitTypeValue = (int)UnitType;
                int movableFlag = 256;
                return (unitTypeValue & movableFlag) == movableFlag;
            }
        }

        public bool IsCulling
        {
            get { return _CullState; }
        }

        public virtual void SetCulling(bool bCull)
        {
            _CullState = bCull;
        }

        public virtual Vector3 GetVelocity()
        {
            return Vector3.zero;
        }

        public virtual float GetCurSpeed()
        {
            float fSpeed = 0.0f;
            if (null != _aiAgent)
            {
                fSpeed = _aiAgent.curSpeed;
            }
            return fSpeed;
        }

        #region UPGRADE
        public int upgradeHpPoint
        {
            get { return _iUpgradeHpPoint; }
            set { _iUpgradeHpPoint = value; }
        }

        public int upgradeArmorPoint
        {
            get { return _iUpgradeArmorPoint; }
            set { _iUpgradeArmorPoint = value; }
        }

        public int upgradeAmmoCount
        {
            get { return _iUpgradeAmmoTotalCountPoint; }
            set { _iUpgradeAmmoTotalCountPoint = value; }
        }

        #endregion // UPGRADE

        #region Events

        public override bool death
        {
            get { return _bDeath; }

            set
            {
                // The callbacks run before _bDeath is stored, so anything they call still reads
                // death as false.
                if (true == value && _bDeath != value)
                {
                    MissionTrigerOnDeath();
                    DestroyEntityBrightness();
                    DeathEvent();
                }
                _bDeath = value;
            }
        }

        public virtual void MissionTrigerOnDeath()
        {
            // Mission areas and MissionManager learn of the loss, a kill is counted when this
            // unit's team is hostile to the unit GameManager currently reports, and the children
            // are told through BroadcastDeath.
            MissionAreaGroupManager.instance.DestroyUnit(this);
            MissionManager.instance.AddDeathUnitTag(UnitTag);

            if (GameManager.instance.GetCurUnit().IsEnemy(teamEnum))
            {
                GameManager.instance.AddKillCount();
            }
            BroadcastDeath();
        }

        public virtual void DeathEvent()
        {
            DisplayDeathEffect();
            DestroyEntity();
        }

        public virtual void DestroyEntity()
        {
            if(_UnitShield != null)
            {
                _UnitShield.Release();
            }

            // Swapping in the destroyed model requires a prefab, PrevChangeDestoryModel off,
            // IsUseBright off and _autoDestroyedModel on. Vibration and camera-effect settings
            // come from a NonPlayerUnit on the same GameObject; without one they are false, 0 and
            // 0.
            if (null != DestroyedModelPrefab && false == PrevChangeDestoryModel)
            {
                bool isDestoryVibrate = false;
                float fDestoryCameraEffectRange = 0;
                int nDestoryCameraEffectIndex = 0;

                NonPlayerUnit nonPlayerUnit = cachedGameObject.GetComponent<NonPlayerUnit>();
                if (null != nonPlayerUnit)
                {
                    isDestoryVibrate = nonPlayerUnit.IsDestoryVibrate;
                    fDestoryCameraEffectRange = nonPlayerUnit.DestoryCameraEffectRange;
                    nDestoryCameraEffectIndex = nonPlayerUnit.DestoryCameraEffectIndex;
                }

                if (!IsUseBright && _autoDestroyedModel)
                {
                    DestroyManager.instance.AddChangeObject(DestroyedModelPrefab, base.gameObject, isDestoryVibrate, fDestoryCameraEffectRange, nDestoryCameraEffectIndex, MatchDestroyedModelPrefabScaleToParent, UnitType);
                }
            }

            if (IsDelete == true)
                UnitManager.instance.Remove(this);
        }

        public virtual void DestroyEntityBrightness()
        {
        }

        public virtual void DisplayDeathEffect()
        {
            // Nothing is spawned when the effect resource fails to load.
            GameObject newObject = ResourceManager.instance.LoadResource<GameObject>(DestroyEffectPrefab, true);
            if (null != newObject)
            {
                newObject.transform.position = transform.position;
                newObject.transform.rotation = transform.rotation;
                ParticleManager.instance.Add(newObject, false, false, true);
            }
        }

        /// <summary>
        /// Each processor receives the previous one's output: with processors that halve and then
        /// subtract 10, an input of 100 becomes 50 and then 40. A null list returns the input
        /// unchanged.
        /// </summary>
        public float PrevDamageProcess(float damage, EWeaponType weaponType)
        {
            float fRefDamage = damage;

            if(_ListPrevDamageProcessor != null)
            {
                for(int processIndex = 0, processCount = _ListPrevDamageProcessor.Count; processIndex < processCount;processIndex ++)
                {
                    fRefDamage = _ListPrevDamageProcessor[processIndex](fRefDamage, weaponType);
                }
            }
            

            return fRefDamage;
        }

        public virtual bool Damage(UnitDamage unitDamage)
        {
            // invisible unit UFO 일때 데미지 무시
            if (false == IsDetectable && false == unitDamage._suicide)
            {
                // Undetectable units ignore all damage except suicide damage, returning false
                // without touching the shield or hp.
                return false;
            }

            // Shield First Process
            if(_UnitShield != null && _UnitShield._CurValue > 0.0f)
            {
                // 공격력
                float DamageRateSP = GetDamageSP(unitDamage._fDamage, unitDamage.DamageRange, unitDamage.DamageDistance);
                // GetDamageSP scales the raw damage by distance before the shield receives it; hp
                // below is still reduced by unitDamage._fDamage as it stands after OnDamage
                // returns.
                _UnitShield.OnDamage(unitDamage, DamageRateSP);
            }

            // 보정 데미지 처리
            DebugOriginalDamage = unitDamage._fDamage;
            // With a nonzero GlobalDamageRate, damage becomes floor(damage × rate × 0.0001), with
            // a minimum of 1. For example, 500 at rate 10000 stays 500, 500 at rate 5000 becomes
            // 250, and 3 at rate 100 becomes 0 and then 1.
            if (0.0f != GameManager.instance.GlobalDamageRate)
            {
                unitDamage._fDamage = Mathf.Floor(unitDamage._fDamage * GameManager.instance.GlobalDamageRate * 0.0001f);
                unitDamage._fDamage = Mathf.Max(1.0f, (Mathf.Max(unitDamage._fDamage, 1.0f)));
            }
            DebugCurrentDamage = unitDamage._fDamage;


            // 데미지 처리
            if (false == IsInvincible)
            {
                float fTempHP = hp - unitDamage._fDamage;
                // The subtraction is done in float and floored before the clamping hp setter, so
                // hp 100 minus 30.5 stores 69.
                hp = Mathf.FloorToInt(fTempHP);
            }

            // Reaching 0 hp kills a non-invincible unit; a surviving squad leader may instead shed
            // members to match its remaining hp.
            if (0 >= hp)
            {
                if (false == IsInvincible)
                {
                    death = true;
                }
            }
            else
            {
                if(UnitType == EUnitType.SquadLeader)
                {
                    KillSquadMember();
                }
            }

            // The agent is notified even for fatal hits, after death processing has already run.
            if (null != _aiAgent)
            {
                _aiAgent.OnDamage(unitDamage._attackUnit, unitDamage._fDamage);
            }

            // Returns the death flag, so hitting an already dead unit also reports true.
            return death;
        }

        private void KillSquadMember()
        {
            if(_childUnitCount <= 0)
            {
                return;
            }

            // Keeps hp / _squadLifeInterval members alive. With maxHP 300 and three children the
            // interval is 100: at hp 250 two members survive and the child at index 0 is removed,
            // while at hp 100 or less unitCount stays 0 and no one is culled. Removed members are
            // unlinked from their agent and killed with suicide damage, which bypasses the
            // detectability check.
            int unitCount = 0;
            if (_squadLifeInterval > 0 && hp > _squadLifeInterval)
            {
                unitCount = hp / _squadLifeInterval;
            }

            if (unitCount > 0 && _childUnitList.Count > unitCount)
            {
                unitCount = _childUnitList.Count - unitCount;

                // The lowest-indexed members are removed, walking backward so that RemoveAt does
                // not shift entries still to be visited.
                for (int index = unitCount - 1; index >= 0; --index)
                {
                    Unit child = _childUnitList[index];
                    _childUnitList.RemoveAt(index);

                    if (null != child.agent)
                    {
                        child.agent.LinkedUnit = null;
                    }
                    
                    UnitDamage dummyDamage = new UnitDamage();
                    dummyDamage._fDamage = float.MaxValue;
                    dummyDamage._vPos = Vector3.zero;
                    dummyDamage._suicide = true;

                    child.Damage(dummyDamage);
                }
            }
        }

        // 데미지 % 계산
        protected float GetDamageSP(float fDamageValue, float fDamageRange, float fDamageDistance)
        {
            // Damage falls off linearly with distance over 100 plus the range: damage 100, range
            // 20 and distance 60 give 100 × (1 − 60 / 120) = 50. Distances beyond the corrected
            // range give negative values.
            float fCorrectRange = 100 + fDamageRange;

            return fDamageValue * (1.0f - fDamageDistance / fCorrectRange);
        }

        public virtual void TargetingAlert(Unit actor, EWeaponType weaponType)
        {
        }

        public virtual void ReleaseTargetAlert(EWeaponType weaponType)
        {
        }

        public virtual void EnemyContactAlert(Unit enemy)
        {
            if (null != _aiAgent)
            {
                _aiAgent.OnEnemyContactAlert(enemy);
            }
        }
        #endregion // Events

        public virtual bool IsInAngleToTarget(Transform target, float angle)
        {
            Vector3 dir = (target.position - transform.position).normalized;

            // A target at exactly this unit's position yields a zero direction and returns false;
            // otherwise the angle to the forward axis, in degrees, must be strictly below the
            // limit.
            if (0.0f == dir.sqrMagnitude)
            {
                return false;
            }

            if (Vector3.Angle(transform.forward, dir.normalized) < angle)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reactivates this unit and its squad members and clears their disabled state. Children
        /// are initialized if they were not initialized yet; this unit itself is initialized
        /// last.
        /// </summary>
        public void EnableUnit()
        {
            // Cleared first, so the children copy false and the closing Initialize does not fall
            // back into DisableUnit.
            DisableBehaviourTreeWhenStart = false;

            {
                IsDetectable = true;

                bool isActive = true;

                // Each unit leaves UnitManager's disabled set before its GameObject is
                // reactivated; null children are skipped.
                UnitManager.instance.ReleaseDisableUnit(this);
                this.cachedGameObject.SetActive(isActive);

                foreach (Unit child in _childUnitList)
                {
                    if (null == child)
                    {
                        continue;
                    }

                    child.DisableBehaviourTreeWhenStart = DisableBehaviourTreeWhenStart;
                    child.IsDetectable = IsDetectable;

                    UnitManager.instance.ReleaseDisableUnit(child);
                    child.gameObject.SetActive(isActive);

                    if (false == child._initialized)
                    {
                        child.Initialize();
                    }
                }
            }

            if (false == _initialized)
            {
                Initialize();
            }
        }

        /// <summary>
        /// Children are disabled before this unit. Each copies the flag, takes IsDetectable false,
        /// enters UnitManager's disabled set and is deactivated; _initialized is left unchanged.
        /// </summary>
        public void DisableUnit()
        {
            DisableBehaviourTreeWhenStart = true;

            {
                IsDetectable = false;

                bool isActive = false;

                foreach (Unit child in _childUnitList)
                {
                    child.DisableBehaviourTreeWhenStart = DisableBehaviourTreeWhenStart;
                    child.IsDetectable = IsDetectable;

                    UnitManager.instance.AddDisableUnit(child);
                    child.gameObject.SetActive(isActive);
                }

                UnitManager.instance.AddDisableUnit(this);
                this.cachedGameObject.SetActive(isActive);
            }
        }

        public virtual bool SwitchingControlType()
        {
            return true;
        }
        
        public virtual void ChangeToAIController()
        {
        }

        public virtual void ChangeToUserController()
        {
        }

        /// <summary>
        /// Reskins only the first renderer named body_01, then stops. The skin number defaults to 1
        /// and is replaced by the upgrade-table entry of the owned Unit item whose ItemIndex equals
        /// UnitIndex.
        /// </summary>
        public virtual void SetMaterial(List<Renderer> rendererList)
        {
            if (null == rendererList)
            {
                return;
            }

            if (0 == rendererList.Count)
            {
                return;
            }


            foreach (Renderer render in rendererList)
            {
                if (render.name == "body_01")
                {
                    int skinNum = 1;
                    
                    List<ItemContext> itemList = InventoryManager.instance.FindItemListOfType(EItemType.Unit);

                    foreach (ItemContext item in itemList)
                    {
                        UnitElem unitInfo = (UnitElem)item.ItemInfo;

                        if (unitInfo.ItemIndex == UnitIndex)
                        {
                            PlayerUnitUpgradeData unitUpgradeData = TableManager.instance.unitUpgradeTable.Find(unitInfo.UpgradeIndex);

                            if (null != unitUpgradeData)
                            {
                                skinNum = unitUpgradeData.SkinNum;
                            }

                            break;
                        }
                    }

                    PlayerUnitData unitData = TableManager.instance.playerUnitTable.GetData(UnitIndex);

                    if (null == unitData)
                    {
                        return;
                    }

                    // The material path is the lowercased model path cut before /prefab/, then
                    // /Materials/, the text after the last ';' (the whole path if there is none),
                    // a ';' and a two-digit skin number. With skin 1, Heli/Prefab/Heli;body
                    // becomes models/unit/gunship/heli/Materials/body;01. A missing table entry,
                    // or no /prefab/ after the first character, leaves the material untouched.
                    string baseResourcePath = string.Format("Models/Unit/Gunship/{0}", unitData.MobileResourcePath).ToLower();

                    int idx = baseResourcePath.LastIndexOf("/prefab/");
                    if (idx < 1)
                        return;
                    string resourcePrefix = baseResourcePath.Substring(0, idx);

                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    sb.Append(resourcePrefix);
                    sb.Append("/Materials/");

                    idx = baseResourcePath.LastIndexOf(";");
                    string resourcePostfix = baseResourcePath.Substring(idx + 1);
                    sb.Append(resourcePostfix);
                    sb.Append(";");
                    sb.Append(string.Format("{0:D2}", skinNum));

                    Material material = ResourceManager.instance.LoadResource<Material>(sb.ToString(), true, false);
                    if (null != material)
                    {
                        render.material = material;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Duplicates are ignored. Each new child recomputes _squadLifeInterval as integer maxHP /
        /// child count, so maxHP 300 gives 100 over 3 children and 42 over 7; only squad leaders
        /// then call MakeSquadUnit.
        /// </summary>
        public void AddChildUnit(Unit child)
        {
            if (false == _childUnitList.Contains(child))
            {
                _childUnitList.Add(child);
                ++_childUnitCount;

                _squadLifeInterval = maxHP / _childUnitCount;
                if (UnitType == EUnitType.SquadLeader)
                {
                    MakeSquadUnit(child);
                }
            }
        }
        public virtual void MakeSquadUnit(Unit child)
        {
        }

        public virtual void ReceiveDeathMsg(Unit deathUnit)
        {
            // Dead units ignore the message. A unit parented under a dying squad leader is
            // detached to the scene root before its agent, found lazily through agent, is told.
            if (true == death)
            {
                return;
            }

            if (deathUnit.UnitType == EUnitType.SquadLeader && transform.parent == deathUnit.transform)
            {
                transform.SetParent(null);
            }

            if (null != agent)
            {
                agent.ReceiveDeathMsg(deathUnit);
            }
        }

        public virtual void BroadcastDeath()
        {
            // Children that are null or have a null transform are skipped. The list is cleared
            // afterwards, so later squad operations see no children.
            for (int childIndex = 0; childIndex < _childUnitList.Count; ++childIndex)
            {
                if ( _childUnitList[childIndex] != null && _childUnitList[childIndex].transform != null)
                    _childUnitList[childIndex].ReceiveDeathMsg(this);
            }
            _childUnitList.Clear();
        }

        public virtual bool IsSameDetectingTag(int difficulty, Unit target)
        {
            // With tags [a, b] and [a, c], difficulty 0 returns true, difficulty 1 returns false,
            // and difficulty 2 returns false for lack of a third entry; any other difficulty
            // returns false.
            switch (difficulty)
            {
                case 0:
                    {
                        if (DetectionShareTag.Count > 0 && target.DetectionShareTag.Count > 0 && DetectionShareTag[0] == target.DetectionShareTag[0])
                        {
                            return true;
                        }
                    }
                    break;
                case 1:
                    {
                        if (DetectionShareTag.Count > 1 && target.DetectionShareTag.Count > 1)
                        {
                            if (DetectionShareTag[1] == target.DetectionShareTag[1])
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
                case 2:
                    {
                        if (DetectionShareTag.Count > 2 && target.DetectionShareTag.Count > 2)
                        {
                            if (DetectionShareTag[2] == target.DetectionShareTag[2])
                            {
                                return true;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    break;
            }
            return false;
        }

        public void MakeInvincible()
        {
            IsInvincible = true;
        }

        public void MakeVulnerable()
        {
            IsInvincible = false;
        }

        public virtual float TotalArmorPower
        {
            get { return 0;}
        }

        public virtual bool RenderVisible
        {
            get { return _renderVisible; }
            set 
            {
                if (_renderVisible != value)
                {
                    NotifyRenderVisibleChanged(value);
                }

                // The notification fires only on an actual change, but the moving-effect particles
                // are played or stopped to match on every assignment, independently of
                // PlayMovingFx and StopMovingFx.
                if(_movingParticles != null)
                {
                    for (int i = 0, count = _movingParticles.Length; i < count; ++i)
                    {
                        if (null != _movingParticles[i])
                        {
                            if (true == value)
                            {
                                _movingParticles[i].Play();
                            }
                            else
                            {
                                _movingParticles[i].Stop();
                            }
                        }
                    }
                }
                 
                _renderVisible = value; 
            }
        }

        public virtual void DestoryOneSelf()
        {
            // Goes through Damage with maximal suicide damage, so the detectability check is
            // bypassed but IsInvincible still prevents death.
            UnitDamage damage = new UnitDamage();
            damage._fDamage = float.MaxValue;
            damage._vPos = Vector3.zero;
            damage._suicide = true;
            Damage(damage);
        }

        public virtual void NotifyRenderVisibleChanged(bool visible)
        {
        }
    }
}
