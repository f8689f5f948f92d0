/*
 * Runs one unit's AI as a Unity component. Start calls Reset, which loads behaviour tables into
 * the public property fields, then builds movement, weapons, a JSON state machine or a NodeCanvas
 * behaviour tree, the aggro calculator and status effects, and registers with AIAgentMgr. Update
 * then ticks status effects, the state machine and weapons, FixedUpdate steps movement, and
 * LateUpdate pins the agent to AttachObject. The _callOfStart flag marks the first Reset, so later
 * Reset calls reset the existing objects instead of loading them again. A pause flag and two stun
 * counts gate movement, firing and aggro.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.FSM;
using TELRATO.AI;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using System.Linq;

namespace TELRATO
{
    public class AIAgent : MonoBehaviour
    {
        /// <summary>
        /// Reset fills this from the Unit on the same GameObject when it is left unset, and throws
        /// if none is found.
        /// </summary>
        [HideInInspector]
        public Unit Owner;

        public string AiJsonFileName;
        /// <summary>
        /// When false, CheckCulling ignores culling and never pauses or resumes the agent.
        /// </summary>
        public bool UseCullingAI = true;
        public bool PredictFire = false;
        /// <summary>
        /// When true, CreateStateMachine pauses the agent after setup, and PauseBehavior ignores
        /// every call, so Pause and Resume only toggle _isPause.
        /// </summary>
        public bool StopAIWhenStart = false;
        /// <summary>
        /// Passed as the velocity penalty to AIFactory.LoadVehicleTable only for player-controlled
        /// owners; every other control type passes 1.
        /// </summary>
        public float UserOnlySpeedPenalty = 0.7f;

        /// <summary>
        /// When set, Awake records this agent's offset from it, and LateUpdate keeps reapplying
        /// that offset so the agent rides along as a turret.
        /// </summary>
        public GameObject AttachObject;
        /// <summary>
        /// Must not be the owner itself, or Reset throws. On the first Reset the owner is added as
        /// its child, and ReceiveDeathMsg damages the owner when this unit dies.
        /// </summary>
        public Unit LinkedUnit;
        public GameObject TargetObject;
        
        /// <summary>
        /// For NPCs this is the base value from the unit table; read it through _SensorRadius,
        /// which passes it through _sensorRadiusData.
        /// </summary>
        [ShowOnly]  public float        SensorRadius                = 0;
        [ShowOnly]  public float        ResponseRadius              = 0;
        [ShowOnly]  public int          CurrentPatrolIndex          = 0;
        [ShowOnly]  public bool         CurrentPatrolRepeat         = false;
       
        public string                   ForcedMovePathName          = null;
        public PatrolPointAttribution   ForcedMovePath              = null;

        public EForcedMoveEventType     MovementType                = EForcedMoveEventType.eAddForce;
        public float                    ForeceMoveResumeTime        = 0.0f;

        public AI.PerformAttack.EPvPAttackType PvPAttackType           = AI.PerformAttack.EPvPAttackType.eStandStillAttack;

        public AIBehaviourProperty      AiBehaviourProperty         = new AIBehaviourProperty();                            // 행동 타입 저장
        public ActionEvaluatorProp      ActionEvaluatorProperties;                                                          // 행동 저장

        public SeekEnemyProp            SeekEnemyProperties         = null;                                                 // 적 찾기 관련 설정

        // patrol
        public PerformPatrolProp        PerformPatrolProperties;                                                            // 순찰 하는 놈
        
        // AttackMoveToPoint
        public PerformMoveToPointAttk[] PerformMoveToPointAttk      = null;

        [Header("[Perform Action]")]
        public PerformAttackProp[]      PerformAttackProperties;                                                            // 목표물이 있을때
        public PerformDodgeProp         PerformDodgeProperties      = null;                                                 // 회피

        public PerformSkillProp[]       PerformSkillProperties      = null;                                                 // 목표물이 있을때

        public PerformSpawnProp         PerformSpawnProperties;                                                             // 몬스터 스폰
        public PerformSuicideAttackProp PerformSuicideAttackProperties;                                                     // 자폭

        [Header("[Perform Attack]")]
        public PerformCubanEightManeuverProp    PerformCubanEightProperties;                                                // 8자형 회피 기동 설정
        public PerformStrafeManeuverProp        PerformStrafeProperties;                                                    // 스트라핑 설정
        public PerformStandStillManeuverProp    PerformStandStillProperties = new PerformStandStillManeuverProp();          // 30초 공전. 30초 타이머까지는 반경 유지한채 공전

        PerformAction                   _performAction              = null;

        Unit                            _mainEnemy                  = null;
        Unit                            _attackableEnemy            = null;

        readonly List<PatrolPointAttribute>     _patrolPathList     = new List<PatrolPointAttribute>();
        readonly List<PatrolPointAttribute>     _takeoffPathList    = new List<PatrolPointAttribute>();
        readonly List<PatrolPointAttribute>     _attackMovePathList = new List<PatrolPointAttribute>();
        readonly List<float>                    _velocityControlList= new List<float>();
        
        /// <summary>
        /// Offset in AttachObject's local space, captured once in Awake and reapplied in
        /// LateUpdate.
        /// </summary>
        Vector3                         _attachOffsetPos            = Vector3.zero;
        Quaternion                      _attachOffsetRot            = Quaternion.identity;
        EAttachType                     _attachType                 = EAttachType.eNone;

        DamageInfo                      _damageInfo                 = new DamageInfo();

        /// <summary>
        /// True from Start until the end of the first Reset. Several setup steps check it to tell
        /// the first initialization from later Reset calls.
        /// </summary>
        bool                            _callOfStart                = true;

        bool                            _canStartAction             = false;
        bool                            _canStartAttack             = true;

        /// <summary>
        /// Initialized in SetupBehaviourProperties after the tables load, and driven through
        /// UpdateActionEvaluator and DoneAction.
        /// </summary>
        readonly AIActionEvaluator      _actionEvaluator            = new AIActionEvaluator();

        PerformMoveToPointAttkInfo      _forcedMoveInfo             = new PerformMoveToPointAttkInfo();

        protected AttributeData         _sensorRadiusData           = new AttributeData(0);
        protected AttributeData         _responseRadiusData         = new AttributeData(0);

        bool                            _canMainUnitFire            = false;                                                // 주기 공격 중에 메인 유닛이 공격을 할수 있는가?

        /// <summary>
        /// Time.time of the last OnDamage call. It is zero until the first hit and after each
        /// Reset.
        /// </summary>
        float                           _lastDamagedTick            = 0f;
        /// <summary>
        /// Set by Pause and Resume. It blocks movement, weapon updates and aggro updates, but not
        /// UpdateStateMachine.
        /// </summary>
        bool                            _isPause                    = false;
        bool                            _holdAggro                  = false;

        public bool DrawPath = false;

        /// <summary>
        /// Hides Component.transform with a field cached in Awake; every position and direction in
        /// this class reads this field.
        /// </summary>
        new public Transform            transform;

        AggroCalculatorBase             _aggroCalculator;

        /// <summary>
        /// Tested by HasMaskFlag. The bit position is the enum value's position in the types array,
        /// not its numeric value.
        /// </summary>
        [EnumFlags]
        [HideInInspector]
        public EUnitType                AggroMask;
        /// <summary>
        /// Enum values cached by CreateAggrCalculator. The array is null before that runs, so
        /// TypeToLayer returns -1 until then.
        /// </summary>
        EUnitType[]                     types;
        
        // Movement
        AIMovement                      _movement                               = null;

        // State Machine
        StateMachine                    _stateMachine                           = null;

        // AI BehaviorTree
        BehaviourTreeOwner              _behaviorComp                           = null;

        // Status Effect Referance Count
        int                             _refCountMoveStun                       = 0;
        /// <summary>
        /// Reference counts so that overlapping stuns stack. UpdateMovement skips while the move
        /// count is above zero, UpdateWeapon skips while the attack count is, and releases clamp at
        /// zero.
        /// </summary>
        int                             _refCountAttkStun                       = 0;

        StatusEffectManager             _statusEffectManager                    = new StatusEffectManager();

        // Attack
        readonly List<AIWeaponBase>     _weaponList                             = new List<AIWeaponBase>();
        /// <summary>
        /// Slot in _weaponList of the firing weapon, or -1 when none is active. SetAttackProperty
        /// and StartFire set it; StopFire, CreateWeapon and ResetWeapon clear it.
        /// </summary>
        int                             _curWeaponIndex                         = -1;

        AttackProperty                  _attkProp;

        PVPAIConstance                  _pvpAiConstance;
        /// <summary>
        /// Scratch candidate list reused by WeaponSelect; it is created at the end of
        /// CreateWeaponsInstance.
        /// </summary>
        List<int>                       _weaponIndexList                        = null;

        [HideInInspector]
        public float                    _fTraceHeightRatio                      = 0.0f;                                                     // 높낮이 비율 (for UI)
        [HideInInspector]
        public Vector3                  _bulletSpread                           = Vector3.zero;                                             // 총알 퍼짐 정도 (for UI)

        // Trajectory
        int                             denominator                             = 10;
        /// <summary>
        /// CreateWeapon looks this up on the same GameObject. When present, its layer mask and
        /// trace heights feed the trajectory checks; when absent, IsCompleteTrojectory reports
        /// success at once.
        /// </summary>
        PerformArtillery                _performArtillery; 
        float[]                         _traceHeight;
        int                             _layerMasks;
        /// <summary>
        /// Result of the last IsCompleteTrojectory pass; it is left untouched when no
        /// PerformArtillery exists.
        /// </summary>
        public bool IsTrajectory = true;
        public bool HasPerformAttack()
        {
            return PerformAttackProperties != null && PerformAttackProperties.Length > 0;
        }

        public bool HasPerformDodge()
        {
            return PerformDodgeProperties != null;
        }

        public bool HasPerformSkill()
        {
            return PerformSkillProperties != null && PerformSkillProperties.Length > 0;
        }

        public bool HasPerformMove2PointAttack()
        {
            return PerformMoveToPointAttk != null && PerformMoveToPointAttk.Length > 0;
        }

        public AggroCalculatorBase aggroCalculator
        {
            get { return _aggroCalculator; }
        }

        public Unit mainEnemy
        {
            get { return _mainEnemy; }
            set { _mainEnemy = value; }
        }

        public Unit attackableEnemy
        {
            get { return _attackableEnemy; }
            set { _attackableEnemy = value; }
        }

        public bool IsNavAgent { get;set; }

        public List<PatrolPointAttribute> patrolPathList
        {
            get{ return _patrolPathList; }
        }

        public List<PatrolPointAttribute> takeoffPathList
        {
            get{ return _patrolPathList; }
        }

        public List<PatrolPointAttribute> attackMovePathList
        {
            get{ return _attackMovePathList; }
        }

        public int patrolRound { get; set; }
        public bool isCompletePatrol { get; set; }
        public bool playBattleAnim { get; set; }

        public float boundingRadius { get; set; }

        public EAttachType  attachType
        {
            get{ return _attachType; }
            set{ _attachType = value; }
        }

        public float curSpeed { get; set; }

        public float curYawSpeed { get; set; }

        public float curPitchSpeed { get; set; }

        public Vector3 Velocity {get;set;}

        /// <summary>
        /// Reads Owner directly, so it throws a NullReferenceException while Owner is still null.
        /// </summary>
        public bool isDeath { get { return Owner.death; } }

        public DamageInfo   damageInfo
        {
            get{ return _damageInfo; }
            set{ _damageInfo = value; }
        }

        public PerformAction performAction
        {
            get{ return _performAction; }
            set{ _performAction = value; }
        }

        public bool canStartAction
        {
            get{ return _canStartAction; }
            set{ _canStartAction = value; }
        }

        public PerformMoveToPointAttkInfo forcedMoveInfo
        {
            get { return _forcedMoveInfo; }
        }

        public bool canStartAttack 
        { 
            get { return _canStartAttack; } 
            set { _canStartAttack = value; } 
        }

        /// <summary>
        /// Effective sensor radius: the table base value is passed to _sensorRadiusData.GetValue on
        /// each read, so whatever that attribute holds applies to the result.
        /// </summary>
        public float _SensorRadius                  { get { return _sensorRadiusData.GetValue(SensorRadius); } }
        public float _ResponseRadius                { get { return _responseRadiusData.GetValue(ResponseRadius); } }

        public AttributeData _SensorRadiusData      { get { return _sensorRadiusData; } }
        public AttributeData _ResponseRadiusData    { get { return _responseRadiusData; } }

        public float lastDamagedTick                { get{ return _lastDamagedTick; } }

        // 몬스터 살리는 시간 : 몬스터 자폭용        
        public float LifeSpan { get; set; }

        public bool canMainUnitFire
        {
            get { return _canMainUnitFire; }
            set { _canMainUnitFire = value; }
        }

        public bool holdAggro
        {
            get { return _holdAggro; }
            set { _holdAggro = value; }
        }

        /// <summary>
        /// Caches the transform. When AttachObject is set, it stores this agent's position in the
        /// attach object's local space and its rotation relative to it. For example, a parent at
        /// rotation R and an agent at R·Q give offset Q, and LateUpdate rebuilds R'·Q once the
        /// parent turns to R'.
        /// </summary>
        private void Awake()
        {
            transform = GetComponent<Transform>();

            _attachType         = EAttachType.eNone;
            if(AttachObject != null)
            {
                _attachType     = EAttachType.eTurret;
                _attachOffsetPos    = AttachObject.transform.InverseTransformPoint(transform.position);
                _attachOffsetRot    = Quaternion.Inverse(AttachObject.transform.rotation) * transform.rotation;
            }
        }

        /// <summary>
        /// Raising _callOfStart before Reset makes this first pass load the tables, create
        /// movement, weapons and the state machine, and link to LinkedUnit; Reset clears the flag
        /// at its end.
        /// </summary>
        private void Start()
        {
            _callOfStart    = true;
            
            Reset();
        }

        /// <summary>
        /// Setup runs in dependency order. SetupProperties fills UnitType, WeaponIndexList and
        /// PerformAttackProperties, and CreateMovement and CreateWeapon then read them.
        /// </summary>
        public void Reset()
        {
            IsNavAgent          = false;

            // Owner may already be assigned, for example by CopyForPvp, so only a missing one is
            // looked up.
            if(null == Owner)
            {
                Owner = gameObject.GetComponent<Unit>();
            }

            if(null == Owner)
            {
                throw new System.Exception(string.Format("{0} AI용 유닛이 없습니다.", name));
            }

            SetupProperties();

            CreateMovement();

            // Weapon
            CreateWeapon();

            // Patrol
            patrolRound         = 0;
            isCompletePatrol    = false;

            playBattleAnim      = false;

            curSpeed            = 0f;
            curYawSpeed         = 0f;

            _mainEnemy          = null;
            _attackableEnemy    = null;

            // Forced-move info starts clean: full reinit type, no pending reinit request, and the
            // first path entry.
            _forcedMoveInfo.reInitiateType  = EReInitiateType.eEveryThing;
            _forcedMoveInfo.requireNewInit  = false;
            _forcedMoveInfo.arrayIndex      = 0;

            CreateStateMachine();

            // Linking happens only on the first Reset, so later Reset calls do not add the owner
            // to LinkedUnit a second time.
            if(_callOfStart)
            {
                if(LinkedUnit != null)
                {
                    if(LinkedUnit == Owner)
                    {
                        throw new System.Exception(string.Format("{0} 가(이) 자신을 Linked Unit 으로 설정 하었습니다. 수정하시죠.", Owner.name));
                    }
                    
                    LinkedUnit.AddChildUnit(Owner);
                }
            }

            CreateAggrCalculator();

            InitStatusEffectManager();
            _performAction      = null;

            // From here on, SetupProperties, CreateMovement, CreateWeapon and CreateStateMachine
            // take their reuse paths.
            _callOfStart        = false;
            _canStartAction     = false;

            _lastDamagedTick    = 0f;

            _isPause            = false;

            _refCountMoveStun   = 0;
            _refCountAttkStun   = 0;

            _holdAggro          = false;

            if(Owner.ParentUnit != null)
            {
                Owner.ParentUnit.RequestParentCombatInfo(this);
            }

            // This runs on every Reset call, the first and later ones alike.
            Singleton<AIAgentMgr>.instance.AddAgent(this);
        }


        /// <summary>
        /// Skipped entirely while the game is paused. Within a frame, the state machine runs after
        /// status effects and before weapons.
        /// </summary>
        void Update()
        {
            if(TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            UpdateStatusEffectManager();

            UpdateStateMachine();

            UpdateWeapon();
        }

        /// <summary>
        /// Movement steps in the physics update and does not check the game pause that Update
        /// checks; only the agent's own pause, move stun or death stop it.
        /// </summary>
        void FixedUpdate()
        {
            UpdateMovement();
        }

        /// <summary>
        /// Runs after the frame's other updates have moved AttachObject, so the turret matches the
        /// parent's final pose for that frame.
        /// </summary>
        void LateUpdate()
        {
            if(null != AttachObject && null != AttachObject.transform && _attachType == EAttachType.eTurret)
            {
                transform.position  = AttachObject.transform.TransformPoint(_attachOffsetPos);
                transform.rotation  = AttachObject.transform.rotation * _attachOffsetRot;
            }
        }

        /// <summary>
        /// Stops movement, weapons and aggro through _isPause, and pauses any behaviour tree and
        /// state machine through PauseBehavior.
        /// </summary>
        public void Pause()
        {
            _isPause = true;

            PauseBehavior(true);
        }

        public void Resume()
        {
            _isPause = false;

            PauseBehavior(false);
        }

        /// <summary>
        /// Runs only during the first Reset; later calls return at once and keep the properties
        /// already loaded.
        /// </summary>
        public void SetupProperties()
        {
            if(false == _callOfStart) 
            {
                return;
            }

            SetupUnitProperties();

            SetupBehaviourProperties();
            
            // A non-zero VehicleMoveIndex on the Unit overrides the one in AiBehaviourProperty
            // before the vehicle table is loaded with it.
            if(Owner.VehicleMoveIndex != 0)
            {
                AiBehaviourProperty.VehicleMoveIndex = Owner.VehicleMoveIndex;
            }

            // For example, with UserOnlySpeedPenalty at 0.7, a player-controlled owner passes 0.7
            // and an NPC passes 1.
            float velocityPenalty = (EUnitControlType.ePlayerControl != Owner.controlType) ? 1f : UserOnlySpeedPenalty;
            
            AIFactory.LoadVehicleTable(AiBehaviourProperty.VehicleMoveIndex, ref AiBehaviourProperty, velocityPenalty);

            boundingRadius = Owner.boundradius;

            if(AiBehaviourProperty.SpecialTarget != null && AiBehaviourProperty.SpecialTarget.Length > 0)
            {
                for(int i=0;i<AiBehaviourProperty.SpecialTarget.Length;i++)
                {
                    if(AiBehaviourProperty.SpecialTarget[i] == null)
                        continue;
                }
            }

            // LifeSpan is set after the table loads because it reads
            // PerformSuicideAttackProperties, which SetupBehaviourProperties filled.
            SetLifeSpan();
        }

        /// <summary>
        /// Starts from the suicide attack's AttackLifeSpan. Only for units whose parent is
        /// GameManager.Player, it then replaces that value with the Duration of the drone spawn
        /// data found through the player's unit level and skill group. Any failed lookup returns
        /// early and keeps the earlier value.
        /// </summary>
        private void SetLifeSpan()
        {
            if(PerformSuicideAttackProperties != null)
            {
                LifeSpan = PerformSuicideAttackProperties.AttackLifeSpan;
            }
            
            if(Owner.ParentUnit == null)
            {
                return;
            }

            if(Owner.ParentUnit != GameManager.Player)
            {
                return;
            }           

            UnitElem playerUnitElem = Singleton<UserData>.instance.Unit.Find(GameManager.Player.UnitIndex);

            if(playerUnitElem == null)
            {
                return;
            }

            int playerUnitSkillIndex = Singleton<TableManager>.instance.playerUnitSkillGroup.FindSkillIndex(GameManager.Player.playerUnitData.PlayerUnitSkillGroupIndex, playerUnitElem.MyUnitLevel);

            PlayerUnitSkillData playerUnitSkillData = Singleton<TableManager>.instance.playerUnitSkill.FindData(playerUnitSkillIndex);

            if(playerUnitSkillData == null)
            {
                return;
            }

            SkillEffectDroneSpawnData spawnData = Singleton<TableManager>.instance.skillEffectDroneSpawnTable.FindData(playerUnitSkillData.SkillIndex);

            if(spawnData == null)
            {
                return;
            }

            LifeSpan = spawnData.Duration;
        }

        public bool HasEnemy()
        {
            if(_mainEnemy != null) return true;

            return false;
        }

        public Unit GetEnemy()
        {
            return _mainEnemy;
        }

        public Transform GetEnemyTransform()
        {
            if(_mainEnemy != null) return _mainEnemy.transform;

            return null;
        }

        public bool HasParentUnit()
        {
            if(Owner == null || Owner.ParentUnit == null) return false;

            return true;
        }

        public Transform GetAttackableEnemyTransform()
        {
            if(_attackableEnemy != null) return _attackableEnemy.transform;

            return null;
        }

        /// <summary>
        /// Shows the death effect and queues the agent with AIAgentMgr only when it runs neither a
        /// JSON state machine nor a behaviour tree, or when the owner is player-controlled;
        /// otherwise it does nothing.
        /// </summary>
        public void OnDeath()
        {
            if((_behaviorComp == null && _stateMachine == null) || Owner.controlType == EUnitControlType.ePlayerControl)
            {
                Owner.DisplayDeathEffect();
                Singleton<AIAgentMgr>.instance.AddDeathAgent(this);
            }
        }

        /// <summary>
        /// Forwards the hit to the aggro calculator only when both an actor and a calculator exist,
        /// but stamps the damage time in every case, including damage with no actor.
        /// </summary>
        public void OnDamage(Unit actor, float damage)
        {
            if(actor != null && _aggroCalculator != null)
            {
                _aggroCalculator.OnDamagedFrom(actor, damage);
            }

            _lastDamagedTick = Time.time;
        }

        public void OnTargetingAlert(Unit actor)
        {
            if(actor != null && _aggroCalculator != null)
            {
                _aggroCalculator.OnTargetedFrom(actor);
            }
        }

        public void OnEnemyContactAlert(Unit enemy)
        {
            if(enemy != null && _aggroCalculator != null)
            {
                _aggroCalculator.OnEnemyContact(enemy);
            }
        }

        /// <summary>
        /// Casts one ray from the agent to the target's position and returns true only if the
        /// nearest hit is the target. A ray with no hits also counts as visible, and a target at
        /// the agent's exact position counts as not visible.
        /// </summary>
        public bool IsInView(Transform target)
        {
            Vector3 dir = target.position - transform.position;

            if(dir.sqrMagnitude == 0)
                return false;
            
            // RaycastAll returns hits in no guaranteed order, so they are sorted by distance from
            // the agent before the nearest is checked.
            RaycastHit[] hits = Physics.RaycastAll(transform.position, dir.normalized, dir.magnitude);

            if(hits.Length > 0)
            {
                System.Array.Sort(hits, 
                    (x,y)=>{
                        return Vector3.Distance(x.point, transform.position).CompareTo(Vector3.Distance(y.point, transform.position));
                    }
                );

                return target == hits[0].transform;
            }

            return true;
        }

        /// <summary>
        /// Passes the target point as the point, and the agent's position and forward direction as
        /// the line, to Utility.PointToLineDistance.
        /// </summary>
        public float DistanceToForward(Transform target)
        {
            return Utility.PointToLineDistance(target.position, transform.position, transform.forward);
        }

        /// <summary>
        /// Tears down the state machine, movement, weapons and aggro first, then asks the owner to
        /// destroy its entity.
        /// </summary>
        public void DestroyUnit()
        {            
            DestroyStateMachine();
            ResetMovement();
            ResetWeapon();
            DestroyAggroCalculator();

            if(Owner != null)
            {
                Owner.DestroyEntity();
            }
        }

        /// <summary>
        /// NPC-only. Builds the weapon index list from the four table columns, treating 0 as an
        /// empty slot, so columns 101, 0, 205, 0 give [101, 205]; it also copies the sensor and
        /// response radii. Player-controlled units keep whatever these fields already hold.
        /// </summary>
        void SetupUnitProperties()
        {
            // 임시
            if(Owner.controlType == EUnitControlType.eNonPlayerControl)
            {
                NonPlayerUnit npc = gameObject.GetComponent<NonPlayerUnit>();

                if(npc != null)
                {
                    if(npc.unitTable != null)
                    {
                        List<int> WeaponIndexList = new List<int>();

                        if(npc.unitTable.WeaponIndexList1 != 0)
                        {
                            WeaponIndexList.Add(npc.unitTable.WeaponIndexList1);
                        }

                        if(npc.unitTable.WeaponIndexList2 != 0)
                        {
                            WeaponIndexList.Add(npc.unitTable.WeaponIndexList2);
                        }

                        if(npc.unitTable.WeaponIndexList3 != 0)
                        {
                            WeaponIndexList.Add(npc.unitTable.WeaponIndexList3);
                        }

                        if(npc.unitTable.WeaponIndexList4 != 0)
                        {
                            WeaponIndexList.Add(npc.unitTable.WeaponIndexList4);
                        }

                        AiBehaviourProperty.WeaponIndexList = WeaponIndexList.ToArray();
                        SensorRadius                        = npc.unitTable.SensorRadius;
                        ResponseRadius                      = npc.unitTable.ResponseRange;
                    }
                    else
                    {
                        Debug.LogError("npc.unitTable is null");
                    }

                    // The probability list is looked up even when unitTable was null. A null
                    // result leaves the existing list unchanged.
                    List<float> weaponList = Singleton<TableManager>.instance.airplaneWeaponSelectIndexTable.FindToList(AiBehaviourProperty.WeaponProbAbilityIndex);

                    if(weaponList != null)
                    {
                        AiBehaviourProperty.WeaponProbAbilityList = weaponList.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the unit type and loads every action table through AIFactory by reference, so
        /// each field is replaced in place. The evaluator's Init runs last, after all of them are
        /// filled.
        /// </summary>
        void SetupBehaviourProperties()
        {
            AiBehaviourProperty.UnitType    = Owner.UnitType;

            AIFactory.LoadActionEvaluatorTable(ref  ActionEvaluatorProperties,      this);

            AIFactory.LoadPerformAttackTable(ref    PerformAttackProperties,        this);
            AIFactory.LoadPerformDodgeTable(ref     PerformDodgeProperties,         this);
            AIFactory.LoadPerformSkillTable(ref     PerformSkillProperties,         this);

            AIFactory.LoadSeekEnemyTable(ref        SeekEnemyProperties,            this);
            AIFactory.LoadPerformMoveToPointAttk(ref PerformMoveToPointAttk,        this);
            AIFactory.LoadPerformUnitSpawn(ref      PerformSpawnProperties,         this);

            AIFactory.LoadPerformSuicideAttack(ref  PerformSuicideAttackProperties, this);

            AIFactory.LoadPerformCubanEight(ref     PerformCubanEightProperties,    this);
            AIFactory.LoadPerformStandStill(ref     PerformStandStillProperties,    this);
            AIFactory.LoadPerformStrafe(ref         PerformStrafeProperties,        this);

            _actionEvaluator.Init(this);
        }

        /// <summary>
        /// Makes this agent a copy of another for PvP. Arrays are rebuilt with one Clone per
        /// element, but only when the source has entries; otherwise this agent's own arrays stay.
        /// Single property objects are cloned directly, so the source must hold them non-null. The
        /// state machine or tree is recreated last.
        /// </summary>
        public void CopyForPvp(AIAgent other, Unit owner)
        {
            Owner = owner;
            
            if(null == Owner)
            {
                throw new System.Exception(string.Format("{0} AI용 유닛이 없습니다.", name));
            }

            // AiBehaviourProperty is copied into the existing object rather than replaced.
            AiBehaviourProperty.Copy(other.AiBehaviourProperty);

            ActionEvaluatorProperties   = (ActionEvaluatorProp)other.ActionEvaluatorProperties.Clone();
            PerformPatrolProperties     = (PerformPatrolProp)other.PerformPatrolProperties.Clone();
            
            if(other.HasPerformAttack())
            {
                int otherAttkLength = other.PerformAttackProperties.Length;
                PerformAttackProperties = new PerformAttackProp[otherAttkLength];

                for(int i=0;i<otherAttkLength;i++)
                {
                    PerformAttackProperties[i] = (PerformAttackProp)other.PerformAttackProperties[i].Clone();
                }
            }
            
            PerformDodgeProperties      = (PerformDodgeProp)other.PerformDodgeProperties.Clone();

            if(other.HasPerformSkill())
            {
                int otherSkillLength = other.PerformSkillProperties.Length;
                PerformSkillProperties = new PerformSkillProp[otherSkillLength];

                for(int i=0;i<otherSkillLength;i++)
                {
                    PerformSkillProperties[i] = (PerformSkillProp)other.PerformSkillProperties[i].Clone();
                }
            }

            SeekEnemyProperties         = (SeekEnemyProp)other.SeekEnemyProperties.Clone();

            if(other.HasPerformMove2PointAttack())
            {
                int otherMove2PointAttkLength = other.PerformMoveToPointAttk.Length;
                PerformMoveToPointAttk = new PerformMoveToPointAttk[otherMove2PointAttkLength];

                for(int i=0;i<otherMove2PointAttkLength;i++)
                {
                    PerformMoveToPointAttk[i] = (PerformMoveToPointAttk)other.PerformMoveToPointAttk[i].Clone();
                }
            }

            PerformCubanEightProperties = (PerformCubanEightManeuverProp)other.PerformCubanEightProperties.Clone();
            PerformStandStillProperties = (PerformStandStillManeuverProp)other.PerformStandStillProperties.Clone();
            PerformStrafeProperties     = (PerformStrafeManeuverProp)other.PerformStrafeProperties.Clone();

            PredictFire = other.PredictFire;
            CloneStateMachine(other);
        }

        /// <summary>
        /// Flags the forced-move info for reinitialization. Only eEveryThing also clears
        /// isComplete, so other types keep a completed move marked complete.
        /// </summary>
        public void RequireNewInitialize(EReInitiateType type)
        {
            _forcedMoveInfo.requireNewInit = true;
            _forcedMoveInfo.reInitiateType = type;

            if(type == EReInitiateType.eEveryThing)
                _forcedMoveInfo.isComplete = false;
        }

        /// <summary>
        /// When the unit this agent is linked to dies, the link is dropped and the owner takes
        /// float.MaxValue damage at the origin. Deaths of other units, and messages arriving after
        /// this agent died, are ignored.
        /// </summary>
        public void ReceiveDeathMsg(Unit deathUnit)
        {
            if(isDeath)
            {
                return;
            }

            if(deathUnit == LinkedUnit)
            {
                // With LinkedUnit cleared first, a repeated message about the same unit no longer
                // matches and causes no second damage.
                LinkedUnit = null;

                UnitDamage damageInfo   = new UnitDamage();
                damageInfo._fDamage     = float.MaxValue;
                damageInfo._vPos        = Vector3.zero;
                
                Owner.Damage(damageInfo);
            }
        }

        // ActionEvaluator
        public void UpdateActionEvaluator()
        {
            _actionEvaluator.Update();
        }

        public void StopActionEvaluator()
        {
            
        }

        public void DoneAction()
        {
            _actionEvaluator.DoneAction();
        }

        // AggroCalculator
        void CreateAggrCalculator()
        {
            // Reuses an AggroManagedCalc already on the GameObject, so repeated Reset calls do not
            // stack components, and adds one only if none exists. Init runs on every Reset.
            _aggroCalculator = gameObject.GetComponent<AggroManagedCalc>();

            if(null == _aggroCalculator)
                _aggroCalculator = gameObject.AddComponent<AggroManagedCalc>();

            if(_aggroCalculator != null)
                _aggroCalculator.Init(this);

            // The declaration order of the enum here defines the bit positions that HasMaskFlag
            // tests.
            types = (EUnitType[])System.Enum.GetValues(typeof(EUnitType));
        }
        void DestroyAggroCalculator()
        {
            if(null != _aggroCalculator)
            {
                _aggroCalculator.Release();
                _aggroCalculator = null;
            }
        }

        /// <summary>
        /// If the third declared EUnitType value is passed, TypeToLayer gives 2 and the mask bit
        /// with value 4 is tested. For a type that is not found, -1 becomes a shift of 31, because
        /// C# masks int shift counts to five bits, so the sign bit is tested.
        /// </summary>
        public bool HasMaskFlag(EUnitType type)
        {
            int bitMask = (int)AggroMask;
            int local = (1 << TypeToLayer(type));

            return !((bitMask & local) == 0);
        }
        int TypeToLayer(EUnitType type)
        {
            if (types == null)
                return -1;
            
            for ( int i = 0; i < types.Length; i++ )
            {
                if (types[i] == type)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Updates aggro only while the agent is not paused and the owner exists and is active and
        /// enabled.
        /// </summary>
        public void UpdateAggro()
        {
            if( null != _aggroCalculator && false == _isPause && null != Owner && Owner.isActiveAndEnabled)
            {
                _aggroCalculator.UpdateAggro();
            }
        }

        // Movement
        public AIMovement movement
        {
            get { return _movement; }
        }

        /// <summary>
        /// The first Reset asks AIFactory for a movement that matches the loaded UnitType; later
        /// calls only reset the one already made.
        /// </summary>
        void CreateMovement()
        {
            if(_callOfStart)
            {
                _movement = AIFactory.CreateAIMovement(AiBehaviourProperty.UnitType, this);
            }
            else
            {
                ResetMovement();
            }
        }

        public void ResetMovement()
        {
            if(null != _movement)
            {
                _movement.Reset();
            }
        }

        /// <summary>
        /// Movement is skipped while paused, while at least one move stun is held, or once the
        /// owner is dead.
        /// </summary>
        void UpdateMovement()
        {
            if(_isPause || _refCountMoveStun > 0)
            {
                return;
            }

            if(false == isDeath && null != _movement)
            {
                _movement.Update();
            }
        }

        /// <summary>
        /// With no movement component, the agent counts as already arrived.
        /// </summary>
        public bool IsReachedTargetPos()
        {
            if(null != _movement)
            {
                return (_movement.state == EMovementState.eArrived);
            }

            return true;
        }

        public void StopMovement()
        {
            if(null != _movement)
            {
                _movement.ChangeState(EMovementState.eIdle);
            }
        }

        /// <summary>
        /// Returns false when there is no movement; otherwise it returns the movement's own result
        /// and leaves the callback to it.
        /// </summary>
        public bool MoveTo(Vector3 targetPos, System.Action callback = null, bool movePatrol = true)
        {
            if(null != _movement)
            {
                return _movement.MoveTo(targetPos, callback, movePatrol);
            }

            return false;
        }

        public void RotateTo(Vector3 targetPos)
        {
            if(null != _movement)
            {
                _movement.RotateTo(targetPos);
            }
        }

        public void LoockAtTargetMove(Vector3 targetMovePos, Vector3 targetPos)
        {
            if(null != _movement)
            {
                _movement.LookAtTargetMove(targetMovePos, targetPos);
            }
        }

        public void StopRotate()
        {
            if(null != _movement)
            {
                _movement.StopRotate();
            }
        }

        /// <summary>
        /// True when a patrol type is configured or any move-to-point attack entries exist.
        /// PerformPatrolProperties must be non-null here.
        /// </summary>
        public bool HasMovingPath()
        {
            if(PerformPatrolProperties.PatrolType != EAIMoveType.eNone)
            {
                return true;
            }

            if(HasPerformMove2PointAttack())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads fall back to eForward and writes are dropped when no movement exists.
        /// </summary>
        public EMoveDirection MoveDirection
        {
            get { return (null != _movement) ? _movement.MoveDirection : EMoveDirection.eForward; }
            set { if(null != _movement) _movement.MoveDirection = value; }
        }

        public void ResetTarget()
        {
            if(null != _movement)
            {
                _movement.ResetTarget();
            }
        }

        /// <summary>
        /// Writes straight into the movement's velocity field and does nothing without a movement.
        /// </summary>
        public void SetVelocityControl(float velocity)
        {
            if(null != _movement)
            {
                _movement._VelocityController = velocity;
            }
        }

        public void SetStoppedDistance(float stoppedDistance)
        {
            if(null != _movement)
            {
                _movement._StoppingDistance = stoppedDistance;
            }
        }

        public StateMachine StateMachine { get { return _stateMachine; } }

        /// <summary>
        /// A JSON file name of two or more characters selects the JSON state machine. It is loaded
        /// only on the first Reset but entered on every Reset, and a cached BehaviourTreeOwner is
        /// destroyed with an error logged. Otherwise the behaviour tree component is fetched, set
        /// not to start on enable and stopped, so it stays idle until PauseBehavior(false).
        /// </summary>
        void CreateStateMachine()
        {
            if(AiJsonFileName != null && AiJsonFileName.Length > 1)
            {
                if(_callOfStart)
                {
                    _stateMachine = NCLoader.instance.Load(this, AiJsonFileName);
                }

                if(null != _stateMachine)
                {
                    _stateMachine.OnEnter();
                }

                if(_behaviorComp != null)
                {
                    Destroy(_behaviorComp);
                    _behaviorComp = null;

                    Debug.LogError(string.Format("{0}의 Json AI FSM 과 NodeCanvas가 같이 존재 합니다.", gameObject.name));
                }
            }
            else                    
            {
                _behaviorComp = GetComponent<BehaviourTreeOwner>();

                if(null != _behaviorComp)
                {
                    _behaviorComp.enableAction = GraphOwner.EnableAction.DoNothing;
                    _behaviorComp.StopBehaviour();
                }
            }

            // With StopAIWhenStart, Pause only sets _isPause, because PauseBehavior returns early
            // in that mode; the JSON state machine still updates each frame.
            if(StopAIWhenStart)
            {
                Pause();
            }
        }

        void DestroyStateMachine()
        {
            if(null != _stateMachine)
            {
            }
        }

        /// <summary>
        /// Called from CopyForPvp. A JSON name copied from the source loads and enters a fresh
        /// state machine. Otherwise, if this agent has no tree yet, it gets a new
        /// BehaviourTreeOwner that shares the source's behaviour graph with its own new Blackboard.
        /// </summary>
        void CloneStateMachine(AIAgent other)
        {
            AiJsonFileName  = other.AiJsonFileName;

            if(AiJsonFileName != null && AiJsonFileName.Length > 1)
            {
                _stateMachine = NCLoader.instance.Load(this, AiJsonFileName);
                _stateMachine.OnEnter();

                if(_behaviorComp != null)
                {
                    Destroy(_behaviorComp);
                    _behaviorComp = null;

                    Debug.LogError(string.Format("Json AI FSM 과 NodeCanvas가 같이 존재 합니다."));
                }
            }
            else                    
            {
                BehaviourTreeOwner behaviourTree = other.GetComponent<BehaviourTreeOwner>();

                if(null == _behaviorComp && null != behaviourTree)
                {
                    _behaviorComp = gameObject.AddComponent<BehaviourTreeOwner>();
                    _behaviorComp.behaviour = behaviourTree.behaviour;
                    _behaviorComp.blackboard = gameObject.AddComponent<Blackboard>();
                }
            }
        }

        void UpdateStateMachine()
        {
            if(_stateMachine != null)
            {
                _stateMachine.Update();
            }
        }

        /// <summary>
        /// Culling pauses only a living owner. Un-culling, and culling of a dead or missing owner,
        /// both call Resume.
        /// </summary>
        public void CheckCulling(bool isCull)
        {
            if(!UseCullingAI)
                return;

            if(isCull && Owner != null && !Owner.death)
            {
                Pause();
            }
            else
            {
                Resume();
            }
        }

        public void DisableBehavior()
        {
            if(null != _behaviorComp)
            {
                _behaviorComp.enabled = false;
            }
        }

        /// <summary>
        /// Does nothing at all when StopAIWhenStart is set. Resuming calls StartBehaviour, which
        /// also starts a tree that CreateStateMachine left stopped.
        /// </summary>
        void PauseBehavior(bool pause)
        {
            if(StopAIWhenStart)
            {
                return;
            }

            if(pause)
            {
                if(null != _behaviorComp)
                {
                    _behaviorComp.PauseBehaviour();
                }

                if(null != _stateMachine)
                {
                    _stateMachine.Pause();
                }
            }
            else
            {
                if(null != _behaviorComp)
                {
                    _behaviorComp.StartBehaviour();
                }

                if(null != _stateMachine)
                {
                    _stateMachine.Resume();
                }
            }
        }

        // Status Effect
        public void InitStatusEffectManager()
        {
            // Clears both stun counts before re-initializing the effect manager, so stuns held
            // before a Reset do not carry over.
            _refCountMoveStun = 0;
            _refCountAttkStun = 0;

            _statusEffectManager.Init();
        }

        public void UpdateStatusEffectManager()
        {
            _statusEffectManager.Update();
        }

        public void OnStatusEvent(EStatusEffectType type)
        {
            // 무시
        }

        /// <summary>
        /// For example, two AddMoveStun calls and one ReleaseMoveStun leave the count at 1, so
        /// movement stays blocked until the second release.
        /// </summary>
        public void AddMoveStun()
        {
            _refCountMoveStun++;
        }

        public void ReleaseMoveStun()
        {
            _refCountMoveStun--;
            // Extra releases clamp at zero, so a later single add blocks movement again right
            // away.
            if(_refCountMoveStun < 0)
                _refCountMoveStun = 0;
        }

        public void AddAttkStun()
        {
            _refCountAttkStun++;
        }

        public void ReleaseAttkStun()
        {
            _refCountAttkStun--;
            if(_refCountAttkStun < 0)
                _refCountAttkStun = 0;
        }

        // Weapon
        public List<AIWeaponBase> WeaponList{get{return _weaponList;}}

        /// <summary>
        /// The first Reset builds weapons from the tables; later calls reset the existing ones.
        /// PerformArtillery is looked up while still unset, its layer mask and trace heights are
        /// copied on each call, and the active slot always ends at -1.
        /// </summary>
        void CreateWeapon()
        {
            if(_callOfStart)
            {
                CreateWeaponsInstance();
            }
            else
            {
                ResetWeapon();
            }

            if(null == _performArtillery)
            {
                _performArtillery   = gameObject.GetComponent<PerformArtillery>();
            }

            if(null != _performArtillery)
            {
                _layerMasks         = _performArtillery._LayerMask;
                _traceHeight        = _performArtillery._traceHeight;
            }

            _curWeaponIndex         = -1;
        }

        public void ResetWeapon()
        {
            for(int i=0; i<_weaponList.Count; i++)
            {
                _weaponList[i].Reset();
            }

            _curWeaponIndex         = -1;
        }

        /// <summary>
        /// Weapons tick only for a living, unpaused owner with no attack stun held. In that case
        /// every weapon's Update runs each frame, whether it is active or not.
        /// </summary>
        void UpdateWeapon()
        {
            if(isDeath)
                return;

            if(_isPause || _refCountAttkStun > 0)
            {
                return;
            }

            int count               = _weaponList.Count; 
            for(int i=0; i<count; ++i)
            {
                _weaponList[i].Update();
            }
        }

        /// <summary>
        /// Copies the chosen entry of PerformAttackProperties into one reused AttackProperty and
        /// makes that index the active slot, so it must be valid for both arrays. With
        /// isRegistEvent it registers ActionSelectWeapon on that weapon, which calls
        /// SetAttackProperty and StartFire again, forming a select-and-fire cycle driven by the
        /// weapon's callback.
        /// </summary>
        public void SetAttackProperty(int weaponIndex, bool isRegistEvent = true)
        {
            if(!_weaponList.Any())
                return;

            if(_attkProp == null)
                _attkProp = new AttackProperty();
            
            var weaponActProp = PerformAttackProperties[weaponIndex];
            
            _attkProp.weaponIndex       = weaponIndex;
            _attkProp.attkType          = weaponActProp.WeaponActionType;
            _attkProp.attackRange       = weaponActProp.AttackRange;
            _attkProp.weaponBody        = weaponActProp.WeaponBody;
            _attkProp.effectPath        = weaponActProp.PrearrangeActionEffect;
            _attkProp.effectSocket      = weaponActProp.PrearrangeActionEffectSocket;
            _attkProp.prewarmDuration   = weaponActProp.PrearrangeActionDuration;

            _curWeaponIndex             = weaponIndex;

            if(isRegistEvent) {
                _weaponList[_curWeaponIndex].RegisterEventCallback(ActionSelectWeapon);
            }
        }

        /// <summary>
        /// Needs an active slot from SetAttackProperty first, and passes the shared _attkProp to
        /// that weapon.
        /// </summary>
        public void StartFire()
        {
            if(!_weaponList.Any())
                return;

            if(null != _weaponList[_curWeaponIndex])
            {
                _weaponList[_curWeaponIndex].Start(_attkProp);
            }
        }

        /// <summary>
        /// The incoming weaponIndex is treated as one-based, clamped into range, then written back
        /// zero-based. With three weapons, 1 selects slot 0, 0 also selects slot 0, and 5 selects
        /// slot 2. The caller's object becomes _attkProp and is changed in place.
        /// </summary>
        public void StartFire(AttackProperty attkProp)
        {
            if(!_weaponList.Any())
                return;

            _curWeaponIndex             = Mathf.Clamp(attkProp.weaponIndex - 1, 0, _weaponList.Count - 1);
            attkProp.weaponIndex        = _curWeaponIndex;
            _attkProp                   = attkProp;

            _weaponList[_curWeaponIndex].Start(attkProp);
        }

        /// <summary>
        /// Stops only the active weapon and clears the slot; after that, AimTo, IsInAngleToFire and
        /// StopFire return early.
        /// </summary>
        public void StopFire()
        {
            if(_curWeaponIndex < 0)
                return;

            if(null == _weaponList[_curWeaponIndex])
                return;

            _weaponList[_curWeaponIndex].Stop();
            _curWeaponIndex                 = -1;
        }

        /// <summary>
        /// check that current weapon has target or not.
        /// </summary>
        /// <param name="targetPos"></param>
        /// <returns>true - has target</returns>
        public bool IsInAngleToFire(Vector3 targetPos)
        {
            if(_curWeaponIndex < 0)
            {
                return false;
            }
            
            return _weaponList[_curWeaponIndex].IsInAngleToFire(targetPos);
        }

        /// <summary>
        /// Forwards one AttackProperty to StartFire on each child unit that has an agent; children
        /// without one are skipped.
        /// </summary>
        public void StartFireChild(AttackProperty attkProp)
        {
            for(int i=0;i<Owner.childUnitList.Count; i++)
            {
                if(Owner.childUnitList[i].agent != null)
                {
                    Owner.childUnitList[i].agent.StartFire(attkProp);
                }
            }
        }

        public void StopFireChild()
        {
            for(int i=0;i<Owner.childUnitList.Count; i++)
            {
                if(Owner.childUnitList[i].agent != null)
                {
                    Owner.childUnitList[i].agent.StopFire();
                }
            }
        }

        /// <summary>
        /// Builds one AIWeaponBase per WeaponIndexList entry, skipping entries with no matching
        /// PerformAttackProperties element or whose Initialize fails. Kept weapons get turret
        /// limits when the turret move table has data for them. Skipped entries shift later weapons
        /// down, so slot i matches PerformAttackProperties[i] only when nothing before it was
        /// skipped.
        /// </summary>
        void CreateWeaponsInstance()
        {
            if(Owner == null)
                return;

            if(AiBehaviourProperty.WeaponIndexList == null || AiBehaviourProperty.WeaponIndexList.Length < 1)
                return;

            // Both lists are rebuilt from scratch. TurretMoveProperties holds entries only for
            // weapons with turret data, so its indices need not match _weaponList.
            _weaponList.Clear();

            AiBehaviourProperty.TurretMoveProperties.Clear();

            WeaponBaseData weaponBaseData            = null;
            for (int i=0; i<AiBehaviourProperty.WeaponIndexList.Length; ++i)
            {
                weaponBaseData              = Singleton<TableManager>.instance.weaponbasetable.FindIndex(AiBehaviourProperty.WeaponIndexList[i]);
                AIWeaponBase weaponBox      = new AIWeaponBase();

                if (PerformAttackProperties.ElementAtOrDefault(i) == null)
                    continue;

                var hasInit = false;
                if (PerformAttackProperties.Length > 0)
                {
                    hasInit     = weaponBox.Initialize(this, AiBehaviourProperty.WeaponIndexList[i], PerformAttackProperties[i]);
                }
                else
                {
                    hasInit     = weaponBox.Initialize(this, AiBehaviourProperty.WeaponIndexList[i], null);
                }

                if (false == hasInit)
                    continue;

                TurretMoveBaseData turretMoveData   = Singleton<TableManager>.instance.turretMoveBaseTable.Find(weaponBaseData._iTurretMoveIndex);
                if(null != turretMoveData)
                {
                    AITurretMoveProperty atmp       = new AITurretMoveProperty();
                    atmp.HorizontalAngularVelocity  = turretMoveData.HorizontalAngularVelocity;
                    atmp.VerticalAngularVelocity    = turretMoveData.VerticalAngularVelocity;
                    atmp.MaxHorizontalAngle         = turretMoveData.MaxHorizontalAngle;
                    atmp.MaxPositiveVerticalAngle   = turretMoveData.MaxPositiveVerticalAngle;
                    atmp.MaxNegativeVerticalAngle   = turretMoveData.MaxNegativeVerticalAngle;
                    atmp.AngleOfAttack              = turretMoveData.AngleOfAttack;

                    weaponBox.SetMoveProperties(atmp);
                    AiBehaviourProperty.TurretMoveProperties.Add(atmp);
                }

                _weaponList.Add(weaponBox);
            }

            // This sets capacity only; the list stays empty until WeaponSelect fills it.
            _weaponIndexList = new List<int>(_weaponList.Count);
        }
        
        /// <summary>
        /// Picks a weapon for the current stage type, loads its attack settings with callback
        /// registration, and starts firing it.
        /// </summary>
        public void ActionSelectWeapon()
        {
            _curWeaponIndex = SelectWeapon();
            SetAttackProperty(_curWeaponIndex, true);
            StartFire();
        }

        /// <summary>
        /// PvP stages score the weapons; every other stage type uses the random probability pick.
        /// </summary>
        public int SelectWeapon()
        {
            var weaponIndex = 0;
            var type = Singleton<CampaignManager>.instance.StageType;
            switch(type)
            {
            case EStageType.PVP:
                weaponIndex = WeaponSelectPvP();
                break;
            default:
                weaponIndex = WeaponSelect();
                break;
            }

            return weaponIndex;
        }

        /// <summary>
        /// Returns 0 without a target. Type 1 falls with distance as A / distance × B, so A 10 and
        /// B 2 at distance 5 give 4; type 2 grows as C × distance. Any other type scores 0, which
        /// zeroes the whole PvP score. A distance of 0 under type 1 gives float infinity.
        /// </summary>
        float ProperDistanceScore(AIWeaponBase weaponbase)
        {
            var result = 0f;

            if (null == weaponbase.target)
                return result;

            var distance = Vector3.Distance(transform.position, weaponbase.target.transform.position);
            var properType = weaponbase.weaponBaseData._PVPDistanceProperType;
            switch (properType)
            {
                case 1: result = _pvpAiConstance.ShortRangeWeaponProperDistanceConstantA / distance * _pvpAiConstance.ShortRangeWeaponProperDistanceConstantB; 
                    break;
                case 2: result = _pvpAiConstance.ShortRangeWeaponProperDistanceConstantC * distance;
                    break;
                default: break;
            }

            return result;
        }

        /// <summary>
        /// Draws one roll in [0, 1], collects every slot whose probability is at least the roll,
        /// then picks one uniformly. For example, probabilities [0.3, 0.8, 1.0] with roll 0.5 keep
        /// slots 1 and 2. No candidate, or an empty list, gives slot 0. The list needs at least as
        /// many entries as there are weapons.
        /// </summary>
        int WeaponSelect()
        {
            int weaponIndex               = 0;

            float[] weaponProbAbilityList = AiBehaviourProperty.WeaponProbAbilityList;
            if (weaponProbAbilityList.Length == 0) {
                return weaponIndex;
            }

            float selectedProb            = UnityEngine.Random.Range(0f, 1f);
            int weaponCount               = _weaponList.Count;

            _weaponIndexList.Clear();
            
            for (int i = 0; i < weaponCount; i++)
            {
                if (selectedProb <= weaponProbAbilityList[i]) 
                {
                    _weaponIndexList.Add(i);
                    // With a single candidate this assignment is the answer; with more, it is
                    // replaced below.
                    weaponIndex = i;
                }
            }

            if (_weaponIndexList.Count > 1) 
            {
                // Integer Random.Range excludes its upper bound, so every candidate position from
                // 0 to Count-1 can be chosen.
                var weaponIndexCount = UnityEngine.Random.Range(0, _weaponIndexList.Count);
                weaponIndex = _weaponIndexList[weaponIndexCount];
            }

            return weaponIndex;
        }

        /// <summary>
        /// Reloads the PvP constants, which ProperDistanceScore reads, and keeps the weapon with
        /// the strictly highest product of distance score, damage times fire interval, ammo
        /// penalty, a 0-or-1 launch-ready factor and the table bonus. A weapon that cannot launch
        /// scores 0. If none scores above 0, slot 0 is returned, and ties keep the earlier slot.
        /// </summary>
        int WeaponSelectPvP()
        {
            _pvpAiConstance     = Singleton<TableManager>.instance.pvpAIConstance.GetData();
            int weaponCount     = _weaponList.Count;
            float bestpoint     = 0f;
            int selectedWeapon  = 0;

            for (int i = 0; i < weaponCount; i++)
            {
                var weaponBox           = _weaponList[i];
                var weaponBaseData      = weaponBox.weaponBaseData;
                var ammoData            = weaponBox.ammoData;

                var avgdamage           = ammoData._iDamageValue * weaponBaseData._fFireTimeInterval;
                var ammopenalty         = 1f;

                if ((EReloadUseType)weaponBaseData._eReloadType == EReloadUseType.FinishFire) //전탄발사후 재장전 하는 친구들은 페널티를 준다.
                    ammopenalty         = weaponBaseData._iAmmoTotalCount * _pvpAiConstance.AmmoReductionPenalty;

                var isPossible          = weaponBox.CurrentWeaponAction.IsPossibleLaunch ? 1f : 0f;
                var arbitraryValue      = weaponBaseData._PVPAribitraryBouns;

                var totalpoint = ProperDistanceScore(weaponBox) * avgdamage * ammopenalty * isPossible * arbitraryValue;
                if (totalpoint > bestpoint)
                {
                    bestpoint           = totalpoint;
                    selectedWeapon      = i;
                }
            }

            // The result is a 0-based slot, as WeaponSelect returns; callers pass it to
            // SetAttackProperty, which indexes PerformAttackProperties directly.
            return selectedWeapon;
        }

        /// <summary>
        /// Aims only the active weapon; nothing happens without one.
        /// </summary>
        public void AimTo(Vector3 targetPos)
        {
            if(_curWeaponIndex < 0)
                return;
            
            if(null == _weaponList[_curWeaponIndex])
                return;

            _weaponList[_curWeaponIndex].LegacyAimTo(targetPos);
        }

        /// <summary>
        /// Tries each trace height in order and stops at the first arc that clears the layer mask,
        /// storing that height in _fTraceHeightRatio and setting IsTrajectory to true. If every arc
        /// is blocked, IsTrajectory stays false and the stored height is unchanged. Without a
        /// PerformArtillery component it returns true at once.
        /// </summary>
        public bool IsCompleteTrojectory(UnitBase target)
        {
            if(_performArtillery == null) {
                return true;
            }

            IsTrajectory = false;

            GameObject go       = target.gameObject;
            int length          = _traceHeight.Length;

            for(int i = 0; i < length; ++i)
            {
                IsTrajectory    = DisplayTrajectory(transform.position, target.transform.position, i, go);
                if(IsTrajectory) {
                    _fTraceHeightRatio = _traceHeight[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Walks the straight line to the target in denominator steps, here 10, giving 11 points at
        /// ratios 0, 0.1 and so on up to 1. Each point is lifted by the arc height and a ray is
        /// cast between neighbours. The first step is a zero-length segment, and any blocked
        /// segment fails the arc.
        /// </summary>
        bool DisplayTrajectory(Vector3 StartPoint, Vector3 TargetPoint, int index, GameObject go)
        {
            Vector3 p0      = StartPoint;
            Vector3 p1      = TargetPoint;
            float distance = Vector3.Distance(p0, p1);
            Vector3 dir     = (p1 - p0).normalized;
            Vector3 before  = p0;

            for (int i=0; i<=denominator; i++)
            {
                float ratio       = i * (1f / denominator);
                Vector3 next    = p0 + (dir * (distance * ratio));

                next.y          += TraceHeight(ratio, _traceHeight[index]);
                if(CheckRay(before, ref next, go)) {
                    return false;
                }

                before          = next;
            }
            
            return true;
        }

        /// <summary>
        /// Counts a hit only if it lies on _layerMasks within the segment length and its collider's
        /// GameObject is neither this agent's nor the target's.
        /// </summary>
        bool CheckRay(Vector3 vStart, ref Vector3 vDest, GameObject go) 
        {
            Vector3 dir         = vDest - vStart;
            Ray ray             = new Ray(vStart, dir.normalized);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, dir.magnitude, _layerMasks) && hitInfo.collider.gameObject != this.gameObject && hitInfo.collider.gameObject != go) 
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A parabola over the path: t runs from 0 to 2, and 1-(t-1)² is 0 at both ends and 1 in
        /// the middle. So ratio 0.25 gives 0.75 × height, and ratio 0.5 gives the full height.
        /// </summary>
        float TraceHeight(float ratio, float height) 
        {
            float t         = ratio * 2;
            float trend     = 1.0f - Mathf.Pow(t - 1, 2.0f);
            return trend * height;
        }
        /// <summary>
        /// Both properties read the active weapon directly, so they need a valid slot; with
        /// _curWeaponIndex at -1 the list indexer throws.
        /// </summary>
        public AIWeapon.ETrackingState TrackingState        { get { return _weaponList[_curWeaponIndex].CurrentWeaponAction.TrackingState; } }
        public bool IsReloading                                     { get { return _weaponList[_curWeaponIndex].CurrentWeaponAction.isReloading; } }
	}
}
