/*
 * Builds and runs the player-controlled gunship. Initialize picks a unit index from the stage type
 * and loads the model. It then hands off to one of four setup paths (special, PvP, VR cockpit,
 * normal), each of which attaches a controller and a movement component and may claim
 * GameManager.Player. After that it applies upgrades, fitted modules, active items and starting
 * HP. Each frame Update drives radar, engine boost, rotor pitch, skills, the VR HUD and low-HP
 * alarms, while damage and missile-lock callbacks feed indicators, shakes and warnings.
 * DeathEvent, DisplayDeathEffect and DestroyEntity share two tracked coroutines, and AI control
 * can be toggled by swapping an AIAgent in for the user-side components.
 */
namespace TELRATO
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using TELRATO.Contents.UI;

    /// <summary>
    /// Player unit whose setup path is chosen by stage type and platform; most of its state is
    /// filled in by Initialize and Start rather than in the Inspector.
    /// </summary>
    public class User : Unit
    {

        /// <summary>
        /// Loaded model instance, parented under this object in Initialize and moved under the
        /// cockpit by VRUserCreate. Its root BoxCollider, its body_01 child and its RotorSystem are
        /// all looked up from it.
        /// </summary>
        public GameObject gunShip;

        /// <summary>
        /// Set only by VRUserCreate; it stays null on the normal, special and PvP paths.
        /// </summary>
        protected GameObject _cockpitObj;

        [HideInInspector]
        public Movement movement;

        [HideInInspector]
        public Controller controller;

        [HideInInspector]
        public CockpitShutter _cockpitShutter;

        [HideInInspector]
        public WeaponManager _weaponManager;

        [HideInInspector]
        public EngineMgr _engineMgr;

        [HideInInspector]
        public RadarMgr _radarMgr;

        /// <summary>
        /// Resting rotor pitch. UpdateRotorSoundPitch adds _fRotorSoundPitchMove once for
        /// horizontal movement and once more for vertical movement, then eases toward that sum at
        /// _fRotorSoundPitchSpeed per second.
        /// </summary>
        public float _fRotorSoundPitchBase = 1f;

        /// <summary>
        /// Eased pitch actually sent to the rotor sound source; Initialize resets it to the base
        /// value.
        /// </summary>
        protected float _fRotorSoundPitchCur = 1f;

        public float _fRotorSoundPitchMove = 0.5f;

        public float _fRotorSoundPitchSpeed = 1f;

        protected short _iTireRank;

        protected int _iArmorIndex;

        protected int _iEngineIndex;

        protected int _iRadarIndex;

        protected int _iSkinIndex;

        protected int _MyUnitLevel;

        protected string _sSummary;

        protected string _sIconName;

        protected float _fHpUIHeight;

        protected float _fHpUIWidth;

        public float YawMaxAngle = 90.0f;

        /// <summary>
        /// Overwritten every frame by Update when UseRollMinAngleLerp is on, so the Inspector value
        /// only matters with the lerp off.
        /// </summary>
        public float RollMinAngle = 7f;
        public float RollMaxAngle = 20f;
        /// <summary>
        /// Endpoints of that lerp: the Normal value applies with the camera level, the Down value
        /// with it facing straight down, weighted by _RollMinAngleCurve.
        /// </summary>
        public float RollMinAngle_Normal = 10;
        public float RollMinAngle_Down = 40;

        protected Engine _Engine;

        /// <summary>
        /// Found on the model root in Initialize and made a trigger; NoCrashGunship switches it on
        /// and off.
        /// </summary>
        BoxCollider crashBoxCollider;

        /// <summary>
        /// First collider among the children, found in Start; it sizes the HP UI and is also
        /// toggled by NoCrashGunship.
        /// </summary>
        Collider crashCollider;

        public GameObject DeathSound;

        public GameObject DestorySound;

        public GameObject FallSound;

        /// <summary>
        /// Latch for the VR low-HP alarm, so the alarm sounds once per drop below 15% rather than
        /// every frame.
        /// </summary>
        private bool _bPlayDamageAlarm = false;

        /// <summary>
        /// Looping rotor sound handle: OnEnable resumes it, OnDisable and DestroyEntity stop it,
        /// and UpdateRotorSoundPitch writes its pitch.
        /// </summary>
        protected SoundSource _roterSoundSource;

        /// <summary>
        /// Looping fall sound started in DeathEvent; DestroyEntity stops and releases it.
        /// </summary>
        private SoundSource _fallSoundSource;

        public bool UseRollMinAngleLerp;
        public AnimationCurve _RollMinAngleCurve;

        private DamageDirectionUI _damageDirectionUI;

        /// <summary>
        /// Scratch list reused by PercentCalcToInex, which clears and refills it on every call.
        /// </summary>
        private List<ProbabilityItem> _probabilityItems = new List<ProbabilityItem>();
        /// <summary>
        /// The non-AutoBullet weapons shown on the VR HUD, at most three, filled once by
        /// InitWeaponUI.
        /// </summary>
        private List<Weapon> _listWeaponHud = new List<Weapon>();

        public PlayerUnitData playerUnitData;

        /// <summary>
        /// The model's body_01 child, used by SetVisibleBody; VRUserCreate hides it.
        /// </summary>
        private Transform _tfBody;

        /// <summary>
        /// Handles for the two death coroutines, kept so that a restart stops the previous run and
        /// DestroyEntity can stop both.
        /// </summary>
        private Coroutine _DisplayDeathEffectFirst;
        private Coroutine _DisplayDeathEffectSecond;

        [Header("[DamageAlarm]")]
        public GameObject DamageAlarmSoundFir;
        public GameObject DamageAlarmSoundSnd;
        public GameObject AlertMissileLocked;

        [HideInInspector]
        public AutoTargetCalculate autoTargetCalculate;

        private int _shotCountIndex;
        /// <summary>
        /// Set when InitWeaponUI has run, so the weapon icons are built only on the first frame the
        /// VR HUD is visible.
        /// </summary>
        private bool _bInitWeaponUI;

        /// <summary>
        /// Found and initialised in Initialize; the hp setter reports every HP change to it as a
        /// 0..1 ratio.
        /// </summary>
        protected HPDirecting _hpDirecting;

        public float RightCommandDeadzone;

        [Header("[PVP User Builder]")]
        public GameObject AIAgentResource;

        private NodeCanvas.BehaviourTrees.BehaviourTreeOwner _behaviourOwner;

        /// <summary>
        /// Slot number PVPUserCreate uses to fetch this unit's ally or enemy player data.
        /// </summary>
        public int _iPvPIndex;

        [Header("[VR User Builder")]
        public bool NewRollVersion;

        [Header("[Daydream Only]")]
        public float AscendDeadzoneAngle = 10f;
        public float DescendDeadzoneAngle = -10f;

        /// <summary>
        /// One fill ratio per HUD weapon gauge. Its size of three matches the most weapons
        /// InitWeaponUI keeps.
        /// </summary>
        private float[] _weaponRate = new float[3];

        public short tireRank
        {
            get
            {
                return _iTireRank;
            }
            set
            {
                _iTireRank = value;
            }
        }

        public int engineIndex
        {
            get { return _iEngineIndex; }
            set { _iEngineIndex = value; }
        }

        public int radarIndex
        {
            get { return _iRadarIndex; }
            set { _iRadarIndex = value; }
        }

        public int skinIndex
        {
            get { return _iSkinIndex; }
            set { _iSkinIndex = value; }
        }

        public string summary
        {
            get { return _sSummary; }
            set { _sSummary = value; }
        }

        public string iconName
        {
            get { return _sIconName; }
            set { _sIconName = value; }
        }

        public float hpuiheight
        {
            get { return _fHpUIHeight; }
        }

        public float hpuiwidth
        {
            get { return _fHpUIWidth; }
        }

        /// <summary>
        /// An existing AI agent takes precedence, so while AI control is active the reported speed
        /// is the agent's. Otherwise the speed comes from movement, and it is 0 when neither
        /// exists.
        /// </summary>
        public override float GetCurSpeed()
        {
            float cur = 0.0f;

            if (_aiAgent != null)
            {
                cur = _aiAgent.curSpeed;
            }
            else if (movement != null)
            {
                cur = movement._fCurSpeed;
            }

            return cur;
        }

        public override float boundradius
        {
            get
            {
                // While the shield has charge and a radius (the shield skill sets one), the
                // shield's radius replaces the hull bound for collision and targeting range.
                if (_UnitShield != null && _UnitShield._CurValue > 0 && _UnitShield.GetRadius() > 0)
                {
                    return _UnitShield.GetRadius();
                }
                else
                {
                    return base.boundradius;
                }
            }
        }

        /// <summary>
        /// All steps run inside one try block. Any exception, including the deliberate one for a
        /// missing table row and the one SpecialUserCreate throws without a Camera child, is only
        /// logged. The remaining steps are then skipped and the unit stays partly set up.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                // A unit with no team assigned defaults to Team1 before any ally or enemy checks
                // below.
                if (_team == ETeam.Unknown)
                {
                    _team = ETeam.Team1;
                }

                // Reuses an existing AutoTargetCalculate or adds one, so the object never carries
                // two.
                autoTargetCalculate = gameObject.GetComponent<AutoTargetCalculate>();
                if (autoTargetCalculate == null)
                {
                    autoTargetCalculate = gameObject.AddComponent<AutoTargetCalculate>();
                }

                _weaponManager = GetComponent<WeaponManager>();

                // Chooses UnitIndex. PvP leaves it untouched here, because PVPUserCreate sets it
                // later from the match data.
                switch (CampaignManager.instance.StageType)
                {
                    case EStageType.PVP:
                        // PVP의 경우는 PVPUserCreate에서 생성
                        break;

                    case EStageType.Special:
                        // Special stages always take the forced index for the current difficulty,
                        // and fall back to a fixed index when that entry is 0.
                        int tutoUnitIndex = CampaignManager.instance.stageBaseData.ForcedGunshipIndexList[CampaignManager.instance.difficulty];
                        UnitIndex = tutoUnitIndex != 0 ? tutoUnitIndex : 19841108;
                        break;

                    case EStageType.Tutorial:
                        // In tutorials a non-zero forced index wins, then the selected gunship. If
                        // both are 0, UnitIndex keeps whatever value it already had.
                        int forceUnitIndex = CampaignManager.instance.stageBaseData.ForcedGunshipIndexList[CampaignManager.instance.difficulty];

                        // 튜토리얼 및 메인캠페인에서 공통으로 강제설정하는 유닛이 있는 경우
                        if (forceUnitIndex != 0)
                        {
                            UnitIndex = forceUnitIndex;
                        }
                        // 기본적인 경우를 처리 (현제 선택한 게임십)
                        else if (Singleton<UserData>.instance.curSelectGunship != 0)
                        {
                            UnitIndex = Singleton<UserData>.instance.curSelectGunship;
                        }

                        break;

                    default:

                        // All other stages use the player's selected gunship when one is set, and
                        // otherwise keep the current UnitIndex.
                        if (Singleton<UserData>.instance.curSelectGunship != 0)
                        {
                            UnitIndex = Singleton<UserData>.instance.curSelectGunship;
                        }
                        break;
                }
                // Every later step reads this table row, so a missing row throws straight into the
                // catch below.
                playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(UnitIndex);

                if (playerUnitData == null)
                {
                    throw new System.NullReferenceException();
                }


                VehicleMoveIndex = playerUnitData.VehicleMoveIndex;

                UnitName = Singleton<TableManager>.instance.language.GetLanguage(playerUnitData.UnitName);

                // 파일명 기입
                string resourceName = string.Empty;

                // On GearVR or Daydream, normal and tutorial stages load the cockpit model. Every
                // other case, or an empty cockpit path, falls back to the mobile model.
                if (Framework.instance._platform == Framework.Platform.GearVR
                    || Framework.instance._platform == Framework.Platform.Daydream)
                {
                    switch (CampaignManager.instance.StageType)
                    {
                        case EStageType.Normal:
                        case EStageType.Tutorial:
                            resourceName = playerUnitData.CockpitResourcePath;
                            break;
                    }
                }

                if (string.IsNullOrEmpty(resourceName))
                {
                    resourceName = playerUnitData.MobileResourcePath;
                }

                gunShip = Singleton<ResourceManager>.instance.LoadResource<GameObject>(resourceName);

                gunShip.transform.localPosition = Vector3.zero;
                if (gunShip != null)
                {
                    Utility.SetParent(gunShip, transform);
                }

                // Looked up once here; SetVisibleBody acts only when this child exists.
                _tfBody = Utility.SearchHierarchyForTransform(gunShip.transform, "body_01");

                // The setup paths run before movement data, layer and base initialisation because
                // they are what create the controller and movement components.
                switch (CampaignManager.instance.StageType)
                {
                    case EStageType.Special:
                        SpecialUserCreate();
                        break;
                    case EStageType.PVP:
                        // PVP User 설정은 PVPUserCreate로 이동
                        PVPUserCreate();
                        break;
                    default:
                        if (Framework.instance._platform == Framework.Platform.GearVR
                            || Framework.instance._platform == Framework.Platform.Daydream)
                        {
                            VRUserCreate();
                        }
                        else
                        {
                            NormalUserCreate();
                        }
                        break;
                }

                // Only a BoxCollider on the model root is picked up here; colliders on its
                // children are left as they are.
                crashBoxCollider = gunShip.GetComponent<BoxCollider>();
                if (crashBoxCollider != null)
                {
                    crashBoxCollider.isTrigger = true;
                }

                // movement can still be null here, for example when SpecialUserCreate threw before
                // adding it, hence the check.
                if (movement != null)
                {
                    movement.SetVehicleMoveData(VehicleMoveIndex);
                }

                // Units that the current player sees as enemies get the UnitEnemy layer; the local
                // player's own unit keeps the model's layer.
                if (gunShip != null && GameManager.Player != null && GameManager.Player.IsEnemy(teamEnum) == true)
                {
                    gunShip.layer = LayerMask.NameToLayer("UnitEnemy");
                }

                // Base initialisation runs only after the unit index, model, layer and components
                // are in place.
                base.Initialize();

                // 쉴드 테이블 검색
                if (Singleton<TableManager>.instance.shieldBaseTable.IsExist(
                        playerUnitData.ShieldGroupIndex))
                {
                    // The shield is created after base.Initialize, so boundradius reports the
                    // plain hull bound until this point.
                    _UnitShield = new PlayerUnitShield(
                            playerUnitData.ShieldGroupIndex, this);
                    _UnitShield.Initialize();
                }

                // Units the player does not own keep level 1 and get no upgrade bonuses.
                _MyUnitLevel = 1;

                UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(UnitIndex);
                if (unitElem != null)
                {
                    // The serial number modules are fitted by (SetModuleItem).
                    _SN = unitElem.ItemSN;
                    PlayerUnitUpgradeData data = Singleton<TableManager>.instance.unitUpgradeTable.Find(unitElem.UpgradeIndex);
                    if (data != null && unitElem.UpgradeIndex > 0)
                    {
                        // Bonus values are stored in ten-thousandths. For example, HP_addValue 500
                        // with _iMaxHP 2000 gives 2000 × 500 / 10000 = 100 extra HP. An upgrade
                        // index of 0 applies nothing.
                        upgradeHpPoint      = (_iMaxHP * data.HP_addValue / 10000);
                        upgradeArmorPoint   = data.ArmorPower_addValue / 10000;
                        upgradeAmmoCount    = data.AmmoTotalCount_addValue / 10000;
                    }
                    _MyUnitLevel = unitElem.MyUnitLevel;
                }

                // The unit name carries a two-digit level suffix, so level 3 logs as the name
                // followed by "03".
                AnalysisController.instance.LogEvent(
                    "selected helicopter", "selected", 
                    Singleton<TableManager>.instance.language.GetLanguage(playerUnitData.UnitName)
                    + _MyUnitLevel.ToString("D2"), 1);

                CampaignManager.LogEventExtension(
                    "campaignPlayHelicopterSelection",
                    Singleton<TableManager>.instance.language.GetLanguage(playerUnitData.UnitName)
                    + _MyUnitLevel.ToString("D2"));

                // Both calls depend on _MyUnitLevel and _SN set above; the skill lookup uses the
                // level and module matching uses the serial.
                CreateActiveSkill();
                SetModuleItem();

                // maxHP is set from the table after modules are applied, and SetActiveItem then
                // adds its bonus on top of this value.
                maxHP = playerUnitData.TotalHP;  //Hp

                SetActiveItem();

                // The unit starts at full health, including any item bonus.
                hp = maxHP;

                AIControlMode = false;

                // The engine and radar managers are created late; Update null-checks them, so
                // frames before this point simply skip them.
                _engineMgr = new EngineMgr(this, gameObject);
                _radarMgr = new RadarMgr(playerUnitData, this);

                _fRotorSoundPitchCur = _fRotorSoundPitchBase;

                if (movement != null)
                {
                    movement.movementEncoding = false;
                }

                _hpDirecting = GetComponent<HPDirecting>();
                if (_hpDirecting != null)
                {
                    _hpDirecting.Init();
                }

                //UnitType(타입)
                this.UnitType = (EUnitType)playerUnitData.UnitType;
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Special stages get no active skill. Other stages look up the skill for this unit's skill
        /// group at its current level, and an index of 0 or less means no skill.
        /// </summary>
        public void CreateActiveSkill()
        {
            switch (CampaignManager.instance.StageType)
            {
                case EStageType.Special:
                    break;
                default:
                    int activeSkillIndex = Singleton<TableManager>.instance.playerUnitSkillGroup.FindSkillIndex(playerUnitData.PlayerUnitSkillGroupIndex, _MyUnitLevel);
                    if (activeSkillIndex > 0)
                    {
                        ActiveSkillCreator.VRCreate(this, activeSkillIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Builds the HUD weapon list once. AutoBullet weapons are skipped, and at most three other
        /// weapons are kept in the weapon manager's order. With no weapons at all, the HUD still
        /// receives the empty list.
        /// </summary>
        private void InitWeaponUI()
        {
            _listWeaponHud.Clear();

            int cnt = _weaponManager._listWeapon.Count;
            if (cnt == 0)
            {
                TSingleton<ContentsManager>.instance._vrHudUI.HudUINormal.SetWeaponIcon(ref _listWeaponHud);
                _bInitWeaponUI = true;
                return;
            }

            for (int i = 0; i < cnt; i++)
            {
                if (_listWeaponHud.Count < 2)
                {
                    _shotCountIndex++;
                }

                if (_weaponManager._listWeapon[i].weaponbasedata._eWeaponType == EWeaponType.AutoBullet)
                {
                    continue;
                }

                _listWeaponHud.Add(_weaponManager._listWeapon[i]);

                // The check comes after the Add, so the loop stops once the third weapon is in and
                // _weaponRate's three slots are never exceeded.
                if (_listWeaponHud.Count > 2) break;
            }

            // special은 무기가 단일이라 
            if (CampaignManager.instance.StageType != EStageType.Special)
            {
                TSingleton<ContentsManager>.instance._vrHudUI.HudUINormal.SetWeaponIcon(ref _listWeaponHud);
            }

            _bInitWeaponUI = true;
        }

        /// <summary>
        /// Applies the item effects chosen for this stage. Each item is logged to both analytics
        /// channels. MaxHpUp is the only effect that changes stats here, and missing item rows are
        /// logged and skipped.
        /// </summary>
        protected void SetActiveItem()
        {
            int activeCount = CampaignManager.instance._activeItemIndex.Count;
            for (int i = 0; i < activeCount; ++i)
            {
                ItemBaseData data = Singleton<TableManager>.instance.itemBaseTable.Find(CampaignManager.instance._activeItemIndex[i]);
                if (data != null)
                {
                    AnalysisController.instance.LogEvent(
                        "equipped asset", "special item equipped", 
                        Singleton<TableManager>.instance.language.GetLanguage(data.ItemNameStringIndex), 1);

                    CampaignManager.LogEventExtension(
                        "campaignPlaySpecialItemEquip",
                        Singleton<TableManager>.instance.language.GetLanguage(data.ItemNameStringIndex));

                    EItemEffect effectType = (EItemEffect)data.ItemEffect;
                    switch (effectType)
                    {
                        case EItemEffect.MaxHpUp:
                            // ItemEffectValue is a percentage of table HP. For example, TotalHP
                            // 1000 with value 20 gives rate 0.2, which adds 200 to maxHP.
                            float rate = (float)data.ItemEffectValue / 100.0f;
                            int calcValue = (int)((float)playerUnitData.TotalHP * rate);
 
                            maxHP += calcValue;       // 수리 꾸러미 사용 시 체력회복 수치 증가 Set
                            break;
                        case EItemEffect.TotalAmmoUp:
                            break;
                        case EItemEffect.RewardExpUp:
                            break;
                    }
                }
                else
                {
                    Debug.LogError("User::SetActiveItem : " + CampaignManager.instance._activeItemIndex[i] + " 가 없습니다");
                }
            }
        }

        /// <summary>
        /// Walks every module item in the inventory and keeps only those fitted to this unit:
        /// UnitSN non-zero and equal to _SN. Each kept module resolves through the module table to
        /// an extra-ability row. ConditionType 0 applies that row directly as an attribute, 1 adds
        /// it as a skill, and any other type is ignored.
        /// </summary>
        protected void SetModuleItem()
        {
            List<ItemContext> listContext = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Module);

            List<ItemContext>.Enumerator e = listContext.GetEnumerator();
            ModuleItemElem moudeElem = null;

            while (e.MoveNext())
            {
                moudeElem = (ModuleItemElem)e.Current.ItemInfo;
                if (moudeElem.UnitSN == 0 || moudeElem.UnitSN != _SN)
                {
                    continue;
                }

                ModuleElem table = Singleton<TableManager>.instance.moduleTable.FindIndex(moudeElem.ItemIndex);
                if (table == null)
                {
                    continue;
                }

                ExtraBaseAbilityElem extraTable = Singleton<TableManager>.instance.extraBaseAbilityTable.FindIndex(table.ExtraBaseAbilityIndex);
                if (extraTable == null)
                {
                    continue;
                }

                switch (extraTable.ConditionType)
                {
                    case 0:
                        AttributeFactory.SetExtraBaseAbility(this, extraTable);
                        break;
                    case 1:
                        _SkillManager.Add(SkillFactory.CreateModuleSkill(this, extraTable));
                        break;
                }
            }
        }

        /// <summary>
        /// Runs after Initialize has built the components, so it can size the HP UI from the loaded
        /// collider.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // Tutorials start with the rotor silent; PlayRotorSound can be called later to start
            // it.
            if (GameManager.instance.StageType != EStageType.Tutorial)
            {
                PlayRotorSound();
            }

            crashCollider = GetComponentInChildren<Collider>();
            if (crashCollider != null)
            {
                // The HP bar floats 10 units above the collider's height. Its width is 5% of the
                // footprint; for example, bounds 8 by 12 on x and z give (8 + 12) × 0.05 = 1.0.
                _fHpUIHeight = crashCollider.bounds.size.y + 10f;
                _fHpUIWidth = (crashCollider.bounds.size.x + crashCollider.bounds.size.z) * 0.05f;
            }

            if (_cockpitShutter == null)
            {
                _cockpitShutter = GetComponentInChildren<CockpitShutter>();           
            }

            // Cached here because Damage reads it for the flat-screen hit-direction indicator.
            _damageDirectionUI = InGameUI.damageDirectionUI;

            if (movement != null)
            {
                movement.movementEncoding = false;
            }
        }

        /// <summary>
        /// Starts the unit's rotor sound as a loop and keeps the handle for pitch updates and
        /// enable/disable handling.
        /// </summary>
        public void PlayRotorSound()
        {
            _roterSoundSource = Singleton<SoundManager>.instance.Play( playerUnitData.RotorSound,
                    EAudioGroup.PlayerRotor, true, false);
        }

        /// <summary>
        /// Pushes the transform's current yaw into movement.
        /// </summary>
        public void SetRotationY()
        {
            float y = transform.rotation.eulerAngles.y;

            if (Framework.instance._platform != Framework.Platform.GearVR
                || Framework.instance._platform != Framework.Platform.Daydream
                || CampaignManager.instance.StageType == EStageType.Special)
            {
                movement.SetRotationY(y);
            }
        }

        protected override void Update()
        {
            base.Update();

            // Pause stops everything below, but base.Update has already run this frame.
            if (TSingleton<GameEnviroment>.instance.isPauseGame == true) return;

            // IMU의 회전 각도에 따라, 기체의 Roll Min(0도 인식구간)의 Lerp값을 변경
            if (UseRollMinAngleLerp && Camera.main != null)
            {
                // The dot product is 1 when the camera looks straight down and 0 when it looks
                // level. The curve maps it to a blend weight; for example, a weight of 0.5 with
                // endpoints 10 and 40 gives a minimum roll of 25.
                float dotWithDown = Vector3.Dot(Camera.main.transform.forward, Vector3.down);
                float targetMinRoll = Mathf.Lerp(RollMinAngle_Normal, RollMinAngle_Down, _RollMinAngleCurve.Evaluate(dotWithDown));
                RollMinAngle = targetMinRoll;
            }

            if (_radarMgr != null)
            {
                _radarMgr.Process();
            }

            if (_engineMgr != null)
            {
                _engineMgr.Update();

                // Boost data is pushed whenever movement still reports a boost max speed of 0 or
                // less, so a positive engine value is set once and then left alone.
                if (_engineMgr._engineData != null && movement != null && movement._Property._fBoostMaxSpeed <= 0)
                {
                    movement.SetBoostData(_engineMgr.boostmaxspeed, _engineMgr.boostacceleratespeed, _engineMgr.boostdecelatetespeed);
                }
            }

            UpdateRotorSoundPitch();

			if(_SkillManager != null)
			{
                _SkillManager.ManualUpdate();
			}

            //ai변경
            if (UnityEngine.Input.GetKeyDown(KeyCode.Keypad7))
            {
                SwitchingControlType();
            }

            if (controller != null && controller.IsPlayAnimation)
            {
                controller.UpdateAnimation();
            }

            if( UIManager.instance.IsVRMode() )
            {
                UpdateVRHUD();
            }

            // 비 VR모드에서는 현재 체력 UI가 없기 때문에 체력에 따른 경고음 처리 코드가 필요함...
            UpdateHPState();  
        }

        /// <summary>
        /// Refreshes the VR HUD. Weapon and alarm handling happens only while the HUD is visible,
        /// but the HP and shield gauge is updated every call.
        /// </summary>
        protected void UpdateVRHUD()
        {
            if( TSingleton<ContentsManager>.instance._vrHudUI.IsVisible() )
            {
                if (_bInitWeaponUI == false)
                {
                    InitWeaponUI();
                }

                // Cleared every call so that, with fewer than three HUD weapons, the unused gauges
                // read 0.
                _weaponRate[0] = 0.0f;
                _weaponRate[1] = 0.0f;
                _weaponRate[2] = 0.0f;

                int cnt = _listWeaponHud.Count;
                bool IsbulletFull = false;

                for (int i = 0; i < cnt; i++)
                {
                    // Fill ratio per weapon: 30 of 120 rounds gives 0.25. The flag becomes true if
                    // any listed weapon is at zero ammo, and the crosshair is reset to default
                    // only when none is.
                    _weaponRate[i] = (float)_listWeaponHud[i].curammocount / (float)_listWeaponHud[i].ammoTotalCount;
                    IsbulletFull |= (_listWeaponHud[i].curammocount == 0);
                }

                // Above 15% the alarm rearms. Below 15% it plays once and latches, and exactly 15%
                // leaves the latch as it is.
                if( _hpRate > 0.15f )
                {
                    _bPlayDamageAlarm = false;
                }
                else if( _bPlayDamageAlarm == false && _hpRate < 0.15f )
                {
                    _bPlayDamageAlarm = true;
                    Singleton<SoundManager>.instance.Play( DamageAlarmSoundSnd.name, EAudioGroup.Player, false, true);       // 체력 부족
                }

                TSingleton<ContentsManager>.instance._vrHudUI.SetActiveWarningMessage(TELRATO.Contents.UI.EWarningMessage.eHullCritical, hpRate < 0.15f);

                if( !IsbulletFull )
                {
                    TSingleton<ContentsManager>.instance._vrHudUI.Crosshair.SetAimDefault();
                }
            }

            float emergencyShield = 0f;

            // Shield fill as current over max; it stays 0 when the unit has no shield.
            if (_UnitShield != null)
                emergencyShield = _UnitShield._CurValue / _UnitShield._MaxValue;

            TSingleton<ContentsManager>.instance._vrHudUI.SetGauge(_hpRate, emergencyShield);

            if( TSingleton<ContentsManager>.instance._vrHudUI.IsVisible() && _engineMgr != null )
            {
                // Boost fill is current boost power over its maximum and shares a gauge call with
                // the three weapon ratios.
                float boostRate         = _engineMgr.curboostpower / _engineMgr.boostpowermax;

                TSingleton<ContentsManager>.instance._vrHudUI.SetGauge(_weaponRate[0], _weaponRate[1], _weaponRate[2], boostRate);
            }
        }

        private bool _bPlayFirstAlarm = false;
        private bool _bPlaySecondAlarm = false;

        public float FirstRate;
        public float SecondRate;

        /// <summary>
        /// One-shot alarms with no reset in this class. The first alarm takes precedence within a
        /// frame. For example, with FirstRate 0.5 and SecondRate 0.25, a hit from 60% to 20% plays
        /// only the first alarm that frame, and the second one on the next call.
        /// </summary>
        protected void UpdateHPState()
        {
            float hprate = (float)hp / (float)maxHP;
         
            if( _bPlayFirstAlarm == false &&  hprate < FirstRate )
            {
                Singleton<SoundManager>.instance.Play( DamageAlarmSoundFir.name, EAudioGroup.Player, false, true );
                _bPlayFirstAlarm = true;
            }
            else if( _bPlaySecondAlarm == false && hprate < SecondRate )
            {
                Singleton<SoundManager>.instance.Play( DamageAlarmSoundSnd.name, EAudioGroup.Player, false, true);
                _bPlaySecondAlarm = true;
            }

        }

        /// <summary>
        /// Target pitch is the base plus one step for horizontal movement and one for climbing or
        /// descending. With base 1 and step 0.5, moving and climbing together gives 2.0.
        /// </summary>
        protected void UpdateRotorSoundPitch()
        {
            float pitchTarget = _fRotorSoundPitchBase;

            if (movement != null)
            {
                if (movement.ismoveing)
                {
                    pitchTarget += _fRotorSoundPitchMove;
                }
                
                switch (movement.emovestateud)
                {
                    case eMoveStateUD.MoveUp:
                    case eMoveStateUD.MoveDown:
                        pitchTarget += _fRotorSoundPitchMove;
                        break;
                }
            }

            // Pitch moves toward the target at a fixed rate and is clamped so it never overshoots.
            // At speed 1, going from 1.0 to 2.0 takes one second.
            if (pitchTarget != _fRotorSoundPitchCur)
            {
                if (pitchTarget > _fRotorSoundPitchCur)
                {
                    _fRotorSoundPitchCur += _fRotorSoundPitchSpeed * Time.deltaTime;
                    if (pitchTarget < _fRotorSoundPitchCur)
                    {
                        _fRotorSoundPitchCur = pitchTarget;
                    }
                }
                else
                {
                    _fRotorSoundPitchCur -= _fRotorSoundPitchSpeed * Time.deltaTime;
                    if (pitchTarget > _fRotorSoundPitchCur)
                    {
                        _fRotorSoundPitchCur = pitchTarget;
                    }
                }
            }

            if (_roterSoundSource != null)
            {
                _roterSoundSource.pitch = _fRotorSoundPitchCur;
            }
        }

        /// <summary>
        /// Restarts the rotor loop when the object is re-enabled, pairing with the stop in
        /// OnDisable.
        /// </summary>
        private void OnEnable()
        {
            if (_roterSoundSource != null)
            {
                _roterSoundSource.Play();
            }
        }

        private void OnDisable()
        {
            if (_roterSoundSource != null)
            {
                _roterSoundSource.Stop();
            }
        }

        /// <summary>
        /// Weighted random pick. Weights are accumulated into running totals, and the first total
        /// above a random value in [0, total) wins. For example, weights 1 and 3 give totals 1 and
        /// 4, so a roll of 2.5 picks index 1. If no total qualifies, index 0 is returned.
        /// </summary>
        protected int PercentCalcToInex( List<PlayerHitSoundElem> list  )
        {
            int itemIndex = 0;

            _probabilityItems.Clear();

            float totalValue = 0;
            for (int j = 0, jcnt = list.Count; j < jcnt; ++j)
            {
                totalValue += list[j].Weight;

                ProbabilityItem item = new ProbabilityItem();
                item.index = j;
                item.value = totalValue;
                _probabilityItems.Add(item);
            }
            _probabilityItems.Sort(ProbabilityItem.Compare);

            float randomValue = UnityEngine.Random.Range(0.0f, totalValue);

            ProbabilityItem findItem = null;
            for (int j = 0; j < _probabilityItems.Count; ++j)
            {
                if (_probabilityItems[j].value > randomValue)
                {
                    findItem = _probabilityItems[j];
                    itemIndex = findItem.index;
                    break;
                }
            }

            return itemIndex;
        }

        /// <summary>
        /// Plays a hit sound for the weapon type that caused the damage. A single table entry is
        /// used directly without a random pick, and a None type, missing list, empty list or empty
        /// sound name plays nothing.
        /// </summary>
        private void PlayHitSound( EWeaponType eWeaponType )
        {
            if (eWeaponType == EWeaponType.None)
            {
                return;
            }

            List<PlayerHitSoundElem> list = Singleton<TableManager>.instance.playerHitSound.HitSoundList(
                eWeaponType);

            if (list == null)
            {
                return;
            }

            int cnt = list.Count;
            if (cnt == 0)
            {
                return;
            }

            string hitSound = list[0].Sound;
            if (cnt > 1)
            {
                int findIndex = PercentCalcToInex(list);
                hitSound = list[findIndex].Sound;
            }

            if (hitSound != string.Empty)
            {
                Singleton<SoundManager>.instance.Play(
                    hitSound, EAudioGroup.PlayerState);
            }
        }

        /// <summary>
        /// Runs the feedback first: hit sound, direction indicator, camera shake, VR cockpit
        /// vibration and device vibration. The base class then applies the damage, and its result
        /// is returned.
        /// </summary>
        public override bool Damage(UnitDamage unitDamage)
        {
            PlayHitSound(unitDamage.WeaponType);

            // Outside PvP every hit shows a direction, on the VR HUD or on the flat UI. In PvP
            // only the locally controlled unit shows one.
            if (CampaignManager.instance.StageType != EStageType.PVP)
            {
                if (!UIManager.instance.IsVRMode())
                {
                    if (_damageDirectionUI != null)
                    {
                        _damageDirectionUI.SetDamage(transform.position, unitDamage._vPos);
                    }
                }
                else
                {
                    TSingleton<ContentsManager>.instance._vrHudUI.SetDamage(transform.position, unitDamage._vPos);
                }
            }
            else if (PvPStageManager.instance != null)
            {
                if (PvPStageManager.instance._curUser == this)
                {
                    if (_damageDirectionUI != null)
                    {
                        _damageDirectionUI.SetDamage(transform.position, unitDamage._vPos);
                    }
                }
            }

            if (CameraManager._Instance.CurrentCamera != null)
            {
                // The shake comes from two lookups: camera effect index to shake id, then shake id
                // to shake index. A miss at either step means no shake.
                CameraEffectElem cameraEffectElem = Singleton<TableManager>.instance.cameramanager.FindIndex(unitDamage._iCameraEffectIndex);
                if (cameraEffectElem != null)
                {
                    CameraShakeElem cameraShakeElem = Singleton<TableManager>.instance.camerashakemanager.FindIndex(cameraEffectElem.ShakeId);
                    if (cameraShakeElem != null)
                    {
                        CameraManager._Instance.CurrentCamera.PlayEffect(cameraShakeElem.ShakeIndex);
                    }
                }
            }

            if (Framework.instance._platform == Framework.Platform.GearVR
                || Framework.instance._platform == Framework.Platform.Daydream)
            {
                // Cockpit vibration applies only on VR platforms outside special stages, and only
                // when the damage's vibration index has a table row.
                if (CampaignManager.instance.StageType != EStageType.Special)
                {
                    if (movement != null)
                    {
                        AirCraftVibrationEffectElem elem = Singleton<TableManager>.instance.airCraftVibrationEffect.Find(unitDamage._iVibrationEffectIndex);
                        if (elem != null)
                        {
                            movement.StartVibration(elem.Time, elem.Intensity, elem.Decay);
                        }
                    }
                }
            }
			
			Singleton<VibrationMgr>.instance.Vibrate(System.Convert.ToInt32(Vibrations.EVibrationType.BeingHit));
            return base.Damage(unitDamage);
        }

        /// <summary>
        /// Count of missile locks still active on this unit; the warning stays up until it falls to
        /// 0 or below.
        /// </summary>
        private int _nTargetAlert = 0;

        /// <summary>
        /// Air-to-ground, air-to-air and air-to-ship missile locks each play the lock sound, add
        /// one to the count and show the warning. Other weapon types are ignored, and so are all
        /// locks when no alert sound object is set.
        /// </summary>
        public override void TargetingAlert(Unit actor, EWeaponType weaponType)
        {
            if (AlertMissileLocked == null)
            {
                return;
            }

            switch (weaponType)
            {
                case EWeaponType.MissileAirToGround:
                case EWeaponType.MissileAirToAir:
                case EWeaponType.MissileAirToShip:

                    Singleton<SoundManager>.instance.Play(AlertMissileLocked.name);
                    _nTargetAlert++;
                    VisibleMissileWaring(true);
                    
                    break;
            }
        }

        /// <summary>
        /// Shows the warning on the VR HUD in VR mode, otherwise on the flat warning UI if one
        /// exists.
        /// </summary>
        private void VisibleMissileWaring(bool visible)
        {
            if (UIManager.instance.IsVRMode())
            {
                TSingleton<ContentsManager>.instance._vrHudUI.SetActiveWarningMessage(TELRATO.Contents.UI.EWarningMessage.eMissileWarning, visible);
            }
            else if (InGameUI.warningUI != null)
            {
                InGameUI.warningUI.SetMissileWarning(visible);
            }
        }

        /// <summary>
        /// Must be called once for each missile lock reported to TargetingAlert. The warning hides
        /// when the count reaches 0, and extra releases push the count below 0.
        /// </summary>
        public override void ReleaseTargetAlert(EWeaponType weaponType)
        {
            switch (weaponType)
            {
                case EWeaponType.MissileAirToGround:
                case EWeaponType.MissileAirToAir:
                case EWeaponType.MissileAirToShip:
                    _nTargetAlert--;
                    if (_nTargetAlert <= 0)
                    {
                        VisibleMissileWaring(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// The unit is removed from UnitManager only while both UnitManager and TableManager still
        /// exist.
        /// </summary>
        void OnDestroy()
        {
            if (Singleton<UnitManager>.IsExist() == true && Singleton<TableManager>.IsExist() == true)
            {
                Singleton<UnitManager>.instance.Remove(this);
            }
        }

        /// <summary>
        /// Toggles the model's body_01 child, and only when its active state actually differs.
        /// </summary>
        public void SetVisibleBody(bool bVisible)
        {
            if (_tfBody != null && _tfBody.gameObject.activeSelf != bVisible)
            {
                _tfBody.gameObject.SetActive(bVisible);
            }
        }

        /// <summary>
        /// Looks the RotorSystem up on the model root on every call; nothing happens without a
        /// model or without that component.
        /// </summary>
        public void SetVisibleRotor(bool bVisible)
        {
            if (gunShip == null)
            {
                return;
            }

            RotorSystem roterSystem = gunShip.gameObject.GetComponent<RotorSystem>();
            if (roterSystem != null)
            {
                roterSystem.SetRotorVisible(bVisible);
            }
        }

        /// <summary>
        /// Each HP change is passed on as a ratio to HPDirecting and can trigger the VR damage
        /// fade.
        /// </summary>
        public override int hp
        {
            get { return base.hp; }

            set
            {
                base.hp = value;

                float _hprate = (float)base.hp / (float)maxHP;

                if (_hpDirecting != null)
                {
                    _hpDirecting.Change(_hprate);
                }

                if (Framework.instance._platform == Framework.Platform.GearVR
                    || Framework.instance._platform == Framework.Platform.Daydream
                    || CampaignManager.instance.StageType != EStageType.Special)
                {
                    VREffectInfo effectInfo = GameManager.instance._VREffectInfo;
                    // The start ratio is a percentage: 30 means the fade triggers below 0.3 of max
                    // HP. It retriggers on every HP assignment while HP stays below that point.
                    if (effectInfo != null && _hprate < effectInfo._DamageEfStartRatio * 0.01f && VRColorEffect._Instance != null)
                    {
                        VRColorEffect._Instance.Fade(effectInfo._DamageColor, effectInfo._DEffectTime, effectInfo._DAlphaSource, effectInfo._DAlphaDest);
                    }
                }
            }
        }

        /// <summary>
        /// Only drone children are handled. Their special target is cleared first, then replaced
        /// with a one-element array holding this unit's SpecialTarget, which also becomes their
        /// main enemy. When this unit has no special target, the child's stays null.
        /// </summary>
        public override void RequestParentCombatInfo(AIAgent child)
        {
            if (child == null)
            {
                return;
            }

            if (child.Owner.UnitType != EUnitType.Drone)
            {
                return;
            }

            child.AiBehaviourProperty.SpecialTarget = null;

            if (SpecialTarget != null)
            {
                child.AiBehaviourProperty.SpecialTarget = new Unit[1];
                child.AiBehaviourProperty.SpecialTarget[0] = SpecialTarget;
                child.mainEnemy = SpecialTarget;
            }
        }

        // 게임십 자체 충돌 사라지게  trueIsCrash->true
        public void NoCrashGunship(bool trueIsCrash)
        {
            if (crashBoxCollider != null)
            {
                // Passing false turns off both crash colliders. The one on the model root is found
                // in Initialize and the child collider in Start, so calling this earlier skips
                // whichever is still missing.
                crashBoxCollider.enabled = trueIsCrash;
            }

            if (crashCollider != null)
            {
                crashCollider.enabled = trueIsCrash;
            }
        }

        // 서버에서 현재 유닛의 속도 요청할 때
        public override Vector3 GetVelocity()
        {
            Vector3 vVelocity = Vector3.zero;

            if (movement != null)
            {
                vVelocity = movement.MoveDirection;
                // Only the vertical part is scaled by the base class's boundary collision
                // direction; x and z come straight from movement.
                vVelocity.y *= BoundaryCollisionDirection.y;
            }
            return vVelocity;
        }

        /// <summary>
        /// Armor comes straight from the unit table row, so module and upgrade armor bonuses do not
        /// show up in this value.
        /// </summary>
        public override float TotalArmorPower
        {
            get { return playerUnitData.TotalArmorPower; }
        }

        /// <summary>
        /// Non-VR campaign setup. This unit becomes the player, and a touch controller and movement
        /// are added only if missing. The camera then follows this object, and this unit is
        /// registered with CommandManager for input.
        /// </summary>
        public void NormalUserCreate()
        {
            GameManager.Player = this;

            if (controller == null)
            {
                UserController controller_tmp = gameObject.AddComponent<UserController>();
                controller_tmp._fAccelation = 10f;
                controller_tmp._fDecelation = 5f;
                controller_tmp._fSwifeRatio = 1f;
                controller_tmp.IsPlayAnimation = true;
                controller = controller_tmp;
            }

            if (movement == null)
            {
                movement = gameObject.AddComponent<UserMovement>();
                float y = transform.rotation.eulerAngles.y;

                // GameManager.Player was set to this unit just above; allies and non-allies call
                // SetRotationY with different second arguments.
                if (GameManager.instance.GetCurPlayer().IsAlly(teamEnum))
                {
                    movement.SetRotationY(y);
                }
                else
                {
                    movement.SetRotationY(y, false);
                }
            }

            CameraManager._Instance.CurrentCamera.pTarget = this.gameObject;

            TSingleton<CommandManager>.instance.SetCommand(this);
        }

        /// <summary>
        /// Set by the controller switches; Initialize starts it at false, and SwitchingControlType
        /// reads it to decide which way to switch.
        /// </summary>
        public bool AIControlMode { get; set; }

        /// <summary>
        /// PvP setup for every unit in the match. Only the unit matching _curUser becomes the
        /// player, gets the camera and receives input. Every unit gets a controller and movement,
        /// then takes its UnitIndex from its ally or enemy slot data.
        /// </summary>
        public void PVPUserCreate()
        {
            User userGunship = GetComponent<User>();

            if (PvPStageManager.instance != null && PvPStageManager.instance._curUser != null)
            {
                if (PvPStageManager.instance._curUser == userGunship)
                {
                    GameManager.Player = this;

                    if (CameraManager._Instance.CurrentCamera != null)
                    {
                        CameraManager._Instance.CurrentCamera.pTarget = userGunship.gameObject;
                    }

                    if (PvPStageManager.instance._curUser == userGunship)
                    {
                        TSingleton<CommandManager>.instance.SetCommand(this);
                    }
                }
            }

            if (controller == null)
            {
                UserController controller_tmp = gameObject.AddComponent<UserController>();
                controller_tmp._fAccelation = 10f;
                controller_tmp._fDecelation = 5f;
                controller_tmp._fSwifeRatio = 1f;
                controller_tmp.IsPlayAnimation = true;
                controller = controller_tmp;
            }

            if (movement == null)
            {
                movement = gameObject.AddComponent<UserMovement>();
                float y = transform.rotation.eulerAngles.y;

                if (GameManager.Player != null && GameManager.Player.IsAlly(teamEnum))
                {
                    movement.SetRotationY(y);
                }
                else
                {
                    movement.SetRotationY(y, false);
                }
            }

            //이 유닛이 PVP 자신의 유닛인지 적군 유닛인지 갈라준다. PvP가 성공되면 패킷에 의하여 변경되어진다.
            // 주의 : 아래 값들은 PVP때 플레이어가 올린 유닛을 멀티캐스팅 시 캐릭터 생성해주는 기능입니다 //
            if (UnitIndex == 0)
            {
                // When no unit index is set yet, the selected gunship is forced to a fixed
                // default.
                Singleton<UserData>.instance.curSelectGunship = 11001001;
            }

            PvPPlayerData _PvPPlayerData = null;
            // Whether this unit counts as ally or enemy depends on the current player, so the
            // local unit must be registered first. Its slot is then read from _iPvPIndex.
            if (GameManager.Player != null && GameManager.Player.IsAlly(teamEnum))
            {
                _PvPPlayerData = PvPStageManager.instance.PlayerData.GetPvPPlayerAllyData(_iPvPIndex);
            }
            else
            {
                _PvPPlayerData = PvPStageManager.instance.PlayerData.GetPvPPlayerEnemyData(_iPvPIndex);
            }

            if (_PvPPlayerData != null)
            {
                // Initialize loaded the model and table row before this runs, so this index
                // affects only the lookups made after it, such as the owned-unit search and the
                // death-effect table.
                UnitIndex = _PvPPlayerData._unitElem.ItemIndex;
            }
            else
            {
                // A slot without data means the unit is not in the match, so the object is handed
                // back to ResourceManager.
                ResourceManager.ReturnObject(gameObject);
            }
        }

        /// <summary>
        /// Flips between player and AI control based on AIControlMode, then lets the base class
        /// finish the switch.
        /// </summary>
        public override bool SwitchingControlType()
        {
            if (AIControlMode == false)
            {
                ChangeToAIController();
            }
            else
            {
                ChangeToUserController();
            }

            return base.SwitchingControlType();
        }

        /// <summary>
        /// The AI agent is built only once. It copies this unit's weapon indexes, and when an AI
        /// template is set, copies its behaviour and its sensor and response radii from the
        /// template's unit table row. The template instance is then returned. Player-side
        /// components are switched off last.
        /// </summary>
        public override void ChangeToAIController()
        {
            AIControlMode = true;

            if (_aiAgent == null)
            {
                _aiAgent = gameObject.AddComponent<AIAgent>();

                if (_weaponManager != null)
                {
                    _aiAgent.AiBehaviourProperty.WeaponIndexList = new int[_weaponManager._listWeapon.Count];

                    for (int i = 0; i < _weaponManager._listWeapon.Count; i++)
                    {
                        _aiAgent.AiBehaviourProperty.WeaponIndexList[i] = _weaponManager._listWeapon[i]._iWeaponIndex;
                    }
                }

                // ai
                if (AIAgentResource != null)
                {
                    GameObject refer = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(AIAgentResource);

                    if (refer != null)
                    {
                        _aiAgent.CopyForPvp(refer.GetComponent<AIAgent>(), this);

                        NonPlayerUnit nonPlayerUnit = refer.GetComponent<NonPlayerUnit>();
                        if (nonPlayerUnit != null)
                        {
                            NonPlayerUnitData nonPlayerUnitData = Singleton<TableManager>.instance.nonPlayerUnitTableMgr.GetData(nonPlayerUnit.UnitIndex);

                            if (nonPlayerUnitData != null)
                            {
                                _aiAgent.SensorRadius = nonPlayerUnitData.SensorRadius;
                                _aiAgent.ResponseRadius = nonPlayerUnitData.ResponseRange;
                            }
                        }
                    }

                    ResourceManager.ReturnObject(refer);
                }
            }

            _aiAgent.enabled = true;

            if (_behaviourOwner != null)
            {
                _behaviourOwner.enabled = true;
            }

            // Culling is turned off before the agent resumes.
            _aiAgent.UseCullingAI = false;
            _aiAgent.Resume();

            AIRelativeComponentEnableTo(false);
        }

        /// <summary>
        /// Resets and disables the agent and drops the reference, so the next switch to AI builds a
        /// fresh agent. Player-side components are then switched back on.
        /// </summary>
        public override void ChangeToUserController()
        {
            AIControlMode = false;

            if (_behaviourOwner != null)
            {
                _behaviourOwner.enabled = false;
                _behaviourOwner = null;
            }

            if (_aiAgent != null)
            {
                _aiAgent.Reset();
                _aiAgent.enabled = false;
                _aiAgent = null;
            }

            AIRelativeComponentEnableTo(true);
        }

        /// <summary>
        /// Switches every component the AI and the player would both drive: controller and its
        /// animation, movement, weapons, CharacterController and auto-targeting.
        /// </summary>
        private void AIRelativeComponentEnableTo(bool enabled)
        {
            if (controller != null)
            {
                controller.IsPlayAnimation = enabled;
                controller.enabled = enabled;
            }

            if (movement != null)
            {
                movement.enabled = enabled;
            }

            if (_weaponManager != null)
            {
                _weaponManager.enabled = enabled;
            }

            CharacterController cc = gameObject.GetComponent<CharacterController>();
            if (cc != null)
            {
                cc.enabled = enabled;
            }

            if (autoTargetCalculate != null)
            {
                autoTargetCalculate.enabled = enabled;
            }

            // 사용자 제어로 돌아갈때 조종기반 세팅
            if (enabled == true)
            {
                // Returning to player control registers input again. For allies it also resyncs
                // movement's heading with the turn the AI may have made, and reclaims
                // GameManager.Player.
                TSingleton<CommandManager>.instance.SetCommand(this);

                // User에 대한 회전 갱신
                float y = transform.rotation.eulerAngles.y;

                if (GameManager.instance.GetCurPlayer().IsAlly(teamEnum))
                {
                    movement.SetRotationY(y);
                }

                GameManager.Player = this;
            }
        }

        /// <summary>
        /// Special-stage setup. It adds the special controller and movement, then mounts the
        /// current camera at the unit's Camera child with zeroed local offsets and re-initialises
        /// it.
        /// </summary>
        public void SpecialUserCreate()
        {
            GameManager.Player = this;

            if (controller == null)
            {
                var controller_tmp = gameObject.AddComponent<SpecialStageUserController>();

                controller = controller_tmp;

                CameraManager._Instance.CurrentCamera.pTarget = this.gameObject;
            }

            if (movement == null)
            {
                movement = gameObject.AddComponent<SpecialMovement>();
            }

            // The search covers the whole hierarchy, including the loaded model. With no Camera
            // child this throws and Initialize stops at this point.
            Transform specialStageUser_Camera = Utility.SearchHierarchyForTransform(this.transform, "Camera");
            if (specialStageUser_Camera == null)
            {
                throw new System.NullReferenceException("SpecialStageUser_Camera_is_Null");
            }

            CameraBase currnetCamera = CameraManager._Instance.CurrentCamera;

            if (currnetCamera != null)
            {
                currnetCamera.transform.SetParent(specialStageUser_Camera);
                currnetCamera.transform.localPosition = Vector3.zero;
                currnetCamera.transform.localRotation = Quaternion.identity;
                currnetCamera.Init();
            }

            TSingleton<CommandManager>.instance.SetCommand(this);         // 특수 모드 입력
        }

        /// <summary>
        /// Stops firing and auto-targeting, hides the in-game UI and starts the death and falling
        /// sounds. On VR it closes the pause UI and the cockpit shutter, then resets input
        /// according to stage type. With an animator, control passes to the death animation and, on
        /// VR outside special stages, to the fade coroutine. The base handler is not invoked from
        /// this method on that path.
        /// </summary>
        public override void DeathEvent()
        {
            if (_weaponManager != null)
            {
                _weaponManager.AllWeaponsHoldFire();
            }

            if (autoTargetCalculate != null)
            {
                autoTargetCalculate.enabled = false;
            }

            TSingleton<ContentsManager>.instance._inGameUI.Hide();

            if (DeathSound != null)
            {
                Singleton<SoundManager>.instance.Play(DeathSound.name, EAudioGroup.PlayerDeathAlarm);
            }

            if (FallSound != null)
            {
                _fallSoundSource = Singleton<SoundManager>.instance.Play(FallSound.name, EAudioGroup.PlayerDeathAlarm, true, false);
            }

            if (Framework.instance._platform == Framework.Platform.GearVR
                || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (VRPauseUI._Instance != null)
                {
                    VRPauseUI._Instance.OnClose();
                    VRPauseUI._Instance._IsActive = false;
                }

                if (GameManager.instance.GetCurPlayer()._cockpitShutter != null)
                {
                    GameManager.instance.GetCurPlayer()._cockpitShutter.SetState(CockpitShutter.STATE.CLOSE);
                }
            }

            switch (CampaignManager.instance.StageType)
            {
                case EStageType.PVP:
                    // In PvP, input is reset only when no next unit is available. When NextUnit
                    // succeeds, the next unit keeps control.
                    if (PvPStageManager.instance.NextUnit() == false)
                    {
                        if (TSingleton<CommandManager>.IsExist())
                        {
                            TSingleton<CommandManager>.instance.ResetKeyList();
                        }
                    }
                    break;

                case EStageType.Special:
                    //SpecialUserDeath
                    SpecialStageCamera camera = (SpecialStageCamera)CameraManager._Instance.CurrentCamera;
                    if (camera != null)
                    {
                        camera.additionalRot2 = Quaternion.Euler(camera.DeathRot);
                    }

                    if (TSingleton<CommandManager>.IsExist())
                    {
                        TSingleton<CommandManager>.instance.ResetKeyList();
                    }
                    break;

                default:
                    if (TSingleton<CommandManager>.IsExist())
                    {
                        TSingleton<CommandManager>.instance.ResetKeyList();
                    }

                    break;
            }

            // Units without a controller animator go straight to the base death handling.
            if (controller != null && controller.animator != null)
            {
                controller.IsPlayAnimation = false;
                if (movement != null)
                {
                    movement.movementEncoding = true;
                }

                GameManager.instance._bUserControl = false;

                if (Framework.instance._platform == Framework.Platform.GearVR
                    || Framework.instance._platform == Framework.Platform.Daydream)
                {
                    if (CampaignManager.instance.StageType != EStageType.Special)
                    {
                        // Any running fade is stopped before a new one starts, so two fades never
                        // overlap.
                        if (_DisplayDeathEffectFirst != null)
                        {
                            StopCoroutine(_DisplayDeathEffectFirst);
                            _DisplayDeathEffectFirst = null;
                        }
                        _DisplayDeathEffectFirst = StartCoroutine(DisplayDeathEffectFirst());
                    }
                }
            }
            else
            {
                base.DeathEvent();
            }
        }

        /// <summary>
        /// On VR outside special stages it shakes the cockpit using the death-effect row's
        /// vibration id, fades in the death UI and waits for the fade to end. Everywhere else it
        /// only calls the base death handler.
        /// </summary>
        private IEnumerator DisplayDeathEffectFirst()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR
                || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (CampaignManager.instance.StageType != EStageType.Special)
                {
                    AirCraftDeathEffectElem elem
                        = Singleton<TableManager>.instance.airCraftDeathEffectTable.Find(UnitIndex);
                    if (elem != null)
                    {
                        AirCraftVibrationEffectElem vibElem =
                                Singleton<TableManager>.instance.airCraftVibrationEffect.Find(elem.CockpitVibrateId);
                        if (vibElem != null)
                        {
                            movement.StartVibration(vibElem.Time, vibElem.Intensity, vibElem.Decay);
                        }
                    }

                    TSingleton<ContentsManager>.instance._inGameDeathUI.FadeIn();

                    while (TSingleton<ContentsManager>.instance._inGameDeathUI.EffectEnd() == false)
                    {
                        yield return null;
                    }

                    yield break;
                }
            }

            base.DeathEvent();

            yield return null;
        }

        /// <summary>
        /// After base handling, restarts the fade-out coroutine, stopping any run already in
        /// progress.
        /// </summary>
        public override void DisplayDeathEffect()
        {
            base.DisplayDeathEffect();

            if (_DisplayDeathEffectSecond != null)
            {
                StopCoroutine(_DisplayDeathEffectSecond);
                _DisplayDeathEffectSecond = null;
            }
            _DisplayDeathEffectSecond = StartCoroutine(DisplayDeathEffectSecond());
        }

        /// <summary>
        /// Fades the death UI out and waits for it to finish. It then stops all death fades and
        /// clears the result UI's fade flag.
        /// </summary>
        private IEnumerator DisplayDeathEffectSecond()
        {
            TSingleton<ContentsManager>.instance._inGameDeathUI.FadeOut();

            while (TSingleton<ContentsManager>.instance._inGameDeathUI.EffectEnd() == false)
            {
                yield return null;
            }

            TSingleton<ContentsManager>.instance._inGameDeathUI.FadeAllStop = true;

            if (VRResultUI._Instance != null)
            {
                VRResultUI._Instance._IsFade = false;
            }
        }

        /// <summary>
        /// Final teardown: stops both death coroutines and detaches the VR camera offset. It swaps
        /// the fall loop for the destroy sound and runs the base teardown. Renderers are hidden
        /// rather than destroyed, the rotor is stopped, and the camera offset is levelled.
        /// </summary>
        public override void DestroyEntity()
        {
            if (_DisplayDeathEffectFirst != null)
            {
                StopCoroutine(_DisplayDeathEffectFirst);
                _DisplayDeathEffectFirst = null;
            }
            if (_DisplayDeathEffectSecond != null)
            {
                StopCoroutine(_DisplayDeathEffectSecond);
                _DisplayDeathEffectSecond = null;
            }

            if (movement != null)
            {
                movement.movementEncoding = false;
            }

            Framework.instance.AttachController(Camera.main.transform);

            // 부모를 CockpitView로 놓으면 카메라를 타고 캐릭터가 이동하면서 충돌사고 발생함.
            if (CampaignManager.instance.StageType != EStageType.Special)
            {
                if (Framework.instance._platform == Framework.Platform.GearVR
                    || Framework.instance._platform == Framework.Platform.Daydream)
                {
                    // On VR outside special stages the offset is unparented. In special stages it
                    // is unparented only when a current camera exists.
                    GameManager.instance._VRCameraOffset.transform.parent = null;
                }
            }
            else
            {
                SpecialStageCamera camera = (SpecialStageCamera)CameraManager._Instance.CurrentCamera;
                if (camera != null)
                {
                    GameManager.instance._VRCameraOffset.transform.parent = null;
                }
            }

            if (_fallSoundSource != null)
            {
                _fallSoundSource.Stop();
                // The fall sound is released as well as stopped, and the field is cleared so
                // nothing touches the handle again.
                _fallSoundSource.Release();
                _fallSoundSource = null;
            }

            if (DestorySound != null)
            {
                Singleton<SoundManager>.instance.Play(DestorySound.name, EAudioGroup.PlayerDeathAlarm);
            }

            base.DestroyEntity();

            // Renderers are switched off instead of destroying the objects, so the hierarchy and
            // components remain.
            foreach (var rend in GetComponentsInChildren<Renderer>())
            {
                if (rend != null)
                {
                    rend.enabled = false;
                }
            }

            if (_roterSoundSource != null)
            {
                _roterSoundSource.Stop();
            }

            // Pitch and roll are zeroed and yaw is kept, so the view is level after the unit is
            // gone.
            GameManager.instance._VRCameraOffset.transform.eulerAngles = new Vector3(0f, GameManager.instance._VRCameraOffset.transform.eulerAngles.y, 0f);
        }

        /// <summary>
        /// VR cockpit setup. It adds the VR controller and movement, hides the exterior body and
        /// loads the cockpit. It then rebuilds the hierarchy so the game camera rides the cockpit's
        /// VRCamera point, and finally aligns VR yaw with the unit and registers input.
        /// </summary>
        public void VRUserCreate()
        {
            GameManager.Player = this;

            if (controller == null)
            {
                VRController controller_tmp = gameObject.AddComponent<VRController>();
                // These fixed limits are what this setup gives the controller; the public
                // YawMaxAngle and roll fields are not read here.
                controller_tmp._YawMaxAngle = 90.0f;
                controller_tmp._RollMinAngle = 5.0f;
                controller_tmp._RollMaxAngle = 45.0f;
                if (controller_tmp.animator != null)
                {
                    controller_tmp.animator.SetBool("Stop", true);
                }
                controller = controller_tmp;
            }
            if (movement == null)
            {
                var movement_tmp = gameObject.AddComponent<VRMovement>();
                movement = movement_tmp;
            }

            SetVisibleBody(false);

            _cockpitObj = null;

            if (this.gameObject != null)
            {
                if (_cockpitObj == null)
                {
                    // The cockpit is loaded by its index on every call, because _cockpitObj is
                    // cleared just before.
                    _cockpitObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>(playerUnitData.CockPitIndex, true, true);
                    _cockpitObj.name = "VR_Cockpit";
                }

                if (_cockpitObj != null)
                {
                    _cockpitObj.name = "VR_Cockpit";

                    Transform camera = null;

                    _cockpitObj.transform.SetParent(transform);
                    _cockpitObj.transform.localPosition = Vector3.zero;
                    _cockpitObj.transform.localRotation = Quaternion.identity;

                    camera = Utility.SearchHierarchyForTransform(_cockpitObj.transform, "VRCamera");

                    // The VRCamera point is turned to face the opposite way before the game camera
                    // is attached to it.
                    camera.forward = -camera.forward;

                    CameraBase currnetCamera = CameraManager._Instance.CurrentCamera;

                    // The model goes under the cockpit, and the camera point moves up to the
                    // cockpit's parent, this unit. The game camera is then attached to that point
                    // with zeroed offsets.
                    gunShip.transform.SetParent(_cockpitObj.transform);
                    camera.SetParent(_cockpitObj.transform.parent);

                    currnetCamera.transform.SetParent(camera);
                    currnetCamera.transform.localPosition = Vector3.zero;
                    currnetCamera.transform.localRotation = Quaternion.identity;

                    // The cockpit's tutorial panel is hidden on every stage except the tutorial.
                    if (GameManager.instance.StageType != EStageType.Tutorial)
                    {
                        Transform tutorialUI = Utility.SearchHierarchyForTransform(_cockpitObj.transform, "UI_tutorial_01");
                        if (tutorialUI != null)
                        {
                            tutorialUI.gameObject.SetActive(false);
                        }
                    }
                }
            }

            Vector3 euler = transform.rotation.eulerAngles;
            // VR camera yaw starts from the unit's heading, and the base camera's local offsets
            // are zeroed.
            CameraManager._Instance._CameraVR.Yaw = euler.y;
            CameraManager._Instance._Camera.transform.localPosition = Vector3.zero;
            CameraManager._Instance._Camera.transform.localRotation = Quaternion.identity;

            TSingleton<CommandManager>.instance.SetCommand(this);
        }

    }
}
