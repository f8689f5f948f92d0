/*
 * Central holder for the game's data tables, reached through Singleton<TableManager>.
 * LoadIntrodata builds only the option-data and language tables in their intro form, for use
 * before login. Load builds the full set, including fresh option-data and language tables, by
 * creating each table object and calling its fill method, mostly with a resource name. The _loaded
 * flag stops Load from running twice until UnloadIntrodata clears it along with the two intro
 * tables. Read-only properties hand out the table objects as they stand, and two static helpers
 * split semicolon-separated strings into lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	/// <summary>
	/// Unity's ExecuteInEditMode lets a MonoBehaviour's callbacks run in the editor outside play
	/// mode as well as during play.
	/// </summary>
	[ExecuteInEditMode]
	public class TableManager : Singleton<TableManager>
	{
		/// <summary>
		/// These fields start null. Load is the only method that sets them, except _optionData and
		/// _anguage, which LoadIntrodata also sets and UnloadIntrodata clears. The getters below
		/// return them as they stand and never trigger loading.
		/// </summary>
		private UnitBaseManager _unitBase;
		private VehicleTableMgr _vehicle;
		private WeaponBaseTable _weapon;
		private AmmoManager _ammo;
		private PartsManager _parts;
		private RadarTable _radar;
		private EngineTable _engine;
		private DialogMgr _dialog;
		/// <summary>
		/// Shared by both load paths. LoadIntrodata fills it through CreateIntroTable, while Load
		/// replaces it with a new object filled through CreateTable.
		/// </summary>
		private Language _anguage;

		private PlayerUnitTable _playerUnit;
		private PlayerUnitTreeTable _playerUnitTree;
		private UseLimitGroupTable _useLimitGroup;
		private NonPlayerUnitTableManager _nonPlayerUnitTableMgr;

		private CameraEffectManager _cameraEffect;
		private CameraShakeTalbe _cameraShake;
		private CameraZoomTable _cameraZoom;
		private CameraHandHeldTable _cameraHandheld;

		/// <summary>
		/// Also shared by both paths, built from the same resource name each time but through
		/// CreateIntro or CreateDictionary depending on which method runs.
		/// </summary>
		private OptionDataTable _optionData;

		private Vibrations _vibrations;
		private VibrationMobileTable _vibrationMobile;
		private VibrationGamePadTable _vibrationGamePad;
		private VibrationLargeMotorTable _vibrationLargeMotorTable;
		private VibrationSmallMotorTable _vibrationSmallMotorTable;

		private ModuleTable _moduleTable;
		private ModuleShopTable _moduleShop;
		private ModulePackTable _modulePack;

		private ModuleMaterialDrawValueTable _moduleMaterialDrawValue;
		private ModuleEnchantResultTable _moduleEnchantResult;

		private ItemShopTable _itemShopTable;
		private ItemPackTable _itemPackTable;

		private ExtraBaseAbilityManager _extraBaseAbilityManager;
		private ExtraPassiveAbilityManager _extraPassiveAbilityManager;

		private CombatExpTable _combatExp;
		private PlayerUnitLevelTable _unitLevelTable;
		private PlayerUnitUpgradeTable _unitUpgradeTable;

		private StageBaseTable _stageBaseTable;
		private EpisodeTable _episodeTable;

		private DifficultyTable _difficultyTable;
		private AwardGroupSetTable _awardGroupSetTable;

		private AwardBaseTable _awardBaseTable;

		private TerrainTextureAttributeTable _terrainTextureAttributeTable;

		private WeaponBaseGroupTable _weaponBaseGroupTable;

		private TargetManagerGroupTable _targetManagerGroupTable;

		private TargetManagerTable _targetManagerTable;

		private AmmoPropelValueTable _ammoPropelValueTable;

		private MissionObjectiveBaseTable _missionObjectiveBaseTable;

		private AutoFireValueTable _autoFireValueTable;

		private TurretMoveBaseTable _turretMoveBaseTable;

		private ModeAmmoCostBaseTable _modeAmmoCostBaseTable;

		private AmmoCostValueTable _ammoCostValueTable;

		private QuestBaseTable _questBaseTable;
		private DailyQuestGroupTable _questGroupTable;

		private AchieveGroupTable _achieveGroupTable;

		private ShieldBaseTable _shieldBase;
		private UserLevelTable _userLevel;

		private GUIPartsTable _gUIParts;

		private DamageDirectTable _damageDirect;

		private NoiseAndScratchesTable _noiseAndScratches;

		private AirCraftDeathEffect _airCraftDeathEffect;
		private AirCraft_MoveEffect _airCraft_MoveEffect;

		private UnitDeathEffect _unitDeathEffect;
		private UnitMoveEffect _unitMoveEffect;

		private AirCraftDamageEffect _airCraftDamageEffect;
		private AirCraftVibrationEffect _airCraftVibrationEffect;

		private FactionTable _FactionTable;

		private AIAgentActionEvaluatorTable _aIAgentActionEvaluator;
		private PerformAttackTable _performAttack;
		private PerformDodgeTable _performDodge;
		private PerformSkillTable _performSkill;
		private SeekEnemyTable _seekEnemy;
		private PerformSpawnTable _performSpawn;
		private PerformCubanEightTable _performCubanEight;
		private PerformStandStillTable _performStandStill;
		private PerformStrafeTable _performStrafe;
		private PerformSuicideAttackTable _performSuicideAttack;

		private PVPAIConstanceTable _pvpAIConstance;

		private AirplaneWeaponSelectIndexTable _airplaneWeaponSelectIndex;

		private ItemInMapTable _itemInMap;
		private ItemBaseTable _itemBase;

		private PlayerHitSoundTable _playerHitSound;

		private PlayerUnitSkillTable _playerUnitSkill;

		private PlayerUnitSkillGroupTable _playerUnitSkillGroup;

		private SkillEffectBombardmentTable _skillEffectBombardment;

		private SkillEffectEMPTable _skillEffectEmp;

		private SkillEffectDroneSpawnTable _skillEffectDroneSpawn;

		private SkillEffectShieldTable _skillEffectShield;

		private SkillEffectFlareTable _skillEffectFlare;

		private UnitBrightnessEffectTable _unitBrightnessEffect;

		private InstructionConditionsTable _instructionCondition;
		private InstructionTable _instruction;
		private SubInstructionTable _subInstruction;

		private ResolutionTable _resolutionTable;

		/// <summary>
		/// Set to true at the start of Load and set back to false only by UnloadIntrodata;
		/// LoadIntrodata neither reads nor changes it.
		/// </summary>
		private bool _loaded;

		/// <summary>
		/// Protected, so code outside this class and its subclasses cannot construct an instance
		/// with new.
		/// </summary>
		protected TableManager()
		{
		}

		/// <summary>
		/// Does no work, so no table is loaded when the component wakes. A caller has to invoke
		/// LoadIntrodata or Load explicitly.
		/// </summary>
		private void Awake()
		{
		}
	//	Pre-Login

		public void LoadIntrodata()
		{
			// Builds the option table through CreateIntro and then the language table through
			// CreateIntroTable. Because it never checks _loaded, calling it again simply replaces
			// both objects.
			_optionData = new OptionDataTable();
			_optionData.CreateIntro("table_GameOptionSaveData");

			_anguage = new Language();
			_anguage.CreateIntroTable();
		}
		/// <summary>
		/// Drops the two intro tables and clears _loaded, so the next Load call rebuilds every
		/// table. Other table fields keep their current objects until that Load replaces them.
		/// </summary>
		public void UnloadIntrodata()
		{
			_optionData = null;
			_anguage = null;
			_loaded = false;
		}



		/// <summary>
		/// Builds every gameplay table in the order written below. After the first call it returns
		/// at once until UnloadIntrodata resets the flag.
		/// </summary>
		public void Load ()
		{
			if( _loaded == true)
				return;

			// The flag is raised before any table is built. If a constructor or fill call below
			// throws partway, later calls still return early rather than loading again.
			_loaded = true;

			// Replaces any intro-form option table from LoadIntrodata with a new one filled
			// through CreateDictionary from the same resource.
			_optionData = new OptionDataTable();
			_optionData.CreateDictionary("table_GameOptionSaveData");

			// Replaces the intro language table in the same way, this time through CreateTable.
			_anguage = new Language();
			_anguage.CreateTable();

			// Tables use several fill entry points. CreateDictionary, LoadJson or Load are given a
			// resource name here, while CreateTable and some LoadJson overloads are called with no
			// argument.
			_unitBase = new UnitBaseManager();
			_unitBase.CreateDictionary("table_UnitBase");

			_userLevel = new UserLevelTable();
			_userLevel.LoadJson("table_UserLevel");

			_playerUnit = new PlayerUnitTable();
			_playerUnit.CreateTable();

			_unitLevelTable = new PlayerUnitLevelTable();
			_unitLevelTable.CreateDictionary("table_PlayerUnitLevel");

			_weaponBaseGroupTable = new WeaponBaseGroupTable();
			_weaponBaseGroupTable.LoadJson("table_WeaponBaseGroup");

			_weapon = new WeaponBaseTable();
			_weapon.CreateDictionary("table_WeaponBase");

			_vehicle = new VehicleTableMgr();
			_vehicle.CreateDictionary("table_VehicleMoveTable");

			_episodeTable = new EpisodeTable();
			_episodeTable.LoadJson("table_Episode");
			
			_stageBaseTable = new StageBaseTable();
			_stageBaseTable.LoadJson("table_StageBase");

			_difficultyTable = new DifficultyTable();
			_difficultyTable.LoadJson ("table_Difficulty");

			_radar = new RadarTable();
			_radar.CreateDictionary("table_Radar");

			_engine = new EngineTable();
			_engine.CreateDictionary( "table_engine");

			// NonPlayerUnitTableManager, like PlayerUnitTree, UseLimitGroup and CombatExp further
			// down, is filled through CreateTable with no resource name passed from here.
			_nonPlayerUnitTableMgr = new NonPlayerUnitTableManager();
            _nonPlayerUnitTableMgr.CreateTable();

			_shieldBase = new ShieldBaseTable ();
			_shieldBase.LoadJson ("table_ShieldBase");

			// Faction and resolution tables use the parameterless LoadJson, so no resource name is
			// chosen in this class.
			_FactionTable = new FactionTable ();
			_FactionTable.LoadJson ();

			_resolutionTable = new ResolutionTable ();
			_resolutionTable.LoadJson ();

			#region TELRATO_Skill

			// Each skill table in this region is filled through a parameterless LoadJson.
			_playerUnitSkill = new PlayerUnitSkillTable ();
			_playerUnitSkill.LoadJson ();

			_playerUnitSkillGroup = new PlayerUnitSkillGroupTable ();
			_playerUnitSkillGroup.LoadJson ();

			_skillEffectBombardment = new SkillEffectBombardmentTable ();
			_skillEffectBombardment.LoadJson ();


			_skillEffectEmp = new SkillEffectEMPTable ();
			_skillEffectEmp.LoadJson ();

			_skillEffectDroneSpawn = new SkillEffectDroneSpawnTable ();
			_skillEffectDroneSpawn.LoadJson ();

			_skillEffectShield = new SkillEffectShieldTable ();
			_skillEffectShield.LoadJson ();

			_skillEffectFlare = new SkillEffectFlareTable ();
			_skillEffectFlare.LoadJson ();


			#endregion

			// AmmoManager.CreateDictionary is the one CreateDictionary call here that gets no
			// resource name.
			_ammo = new AmmoManager();
			_ammo.CreateDictionary();
			
			_missionObjectiveBaseTable = new MissionObjectiveBaseTable();
			_missionObjectiveBaseTable.LoadJson("table_MissionObjectiveBase");

			// The AI behaviour tables from here on, apart from ModeAmmoCostBase and
			// TurretMoveBase, are filled through a parameterless LoadJson.
			_aIAgentActionEvaluator = new AIAgentActionEvaluatorTable ();
			_aIAgentActionEvaluator.LoadJson ();

			_modeAmmoCostBaseTable = new ModeAmmoCostBaseTable ();
			_modeAmmoCostBaseTable.LoadJson ("table_ModeAmmoCostBase");

			_performAttack = new PerformAttackTable ();
			_performAttack.LoadJson ();

			_performDodge = new PerformDodgeTable ();
			_performDodge.LoadJson ();

			_seekEnemy = new SeekEnemyTable ();
			_seekEnemy.LoadJson ();

			_performSpawn = new PerformSpawnTable ();
			_performSpawn.LoadJson ();

			_performCubanEight = new PerformCubanEightTable ();
			_performCubanEight.LoadJson ();

			_performStandStill = new PerformStandStillTable ();
			_performStandStill.LoadJson ();

			_performStrafe = new PerformStrafeTable ();
			_performStrafe.LoadJson ();

			_performSuicideAttack = new PerformSuicideAttackTable ();
			_performSuicideAttack.LoadJson ();

			_airplaneWeaponSelectIndex = new AirplaneWeaponSelectIndexTable ();
			_airplaneWeaponSelectIndex.LoadJson ();

			_turretMoveBaseTable = new TurretMoveBaseTable ();
			_turretMoveBaseTable.LoadJson ("table_TurretMoveBase");

			_unitUpgradeTable = new PlayerUnitUpgradeTable ();
			_unitUpgradeTable.CreateDictionary ("table_PlayerUnitUpgrade");
			
			// The three instruction tables are built back to back: InstructionTable first, then
			// InstructionConditionsTable, then SubInstructionTable.
			_instruction = new InstructionTable ();
			_instruction.LoadJson ();		
			
			_instructionCondition = new InstructionConditionsTable ();
			_instructionCondition.LoadJson ();

			_subInstruction = new SubInstructionTable ();
			_subInstruction.LoadJson ();

			_dialog = new DialogMgr ();
			// DialogMgr is filled through LoadTable, which receives a second string after the
			// resource name.
			_dialog.LoadTable ("table_DialogBase", "DialogGroupIndex");

			_pvpAIConstance = new PVPAIConstanceTable ();
			_pvpAIConstance.LoadJson ();

			_terrainTextureAttributeTable = new TerrainTextureAttributeTable();
			_terrainTextureAttributeTable.LoadJson ("table_TerrainTextureAttribute");

			_cameraEffect = new CameraEffectManager();
			_cameraEffect.CreateDictionary("table_CameraEffect");

			_targetManagerGroupTable = new TargetManagerGroupTable ();
			_targetManagerGroupTable.LoadJson("table_TargetManagerGroup");

			_playerHitSound = new PlayerHitSoundTable ();
			_playerHitSound.LoadJson ();

			_vibrations = new Vibrations();
			_vibrations.CreateDictionary("table_Vibrations");

			_vibrationGamePad = new VibrationGamePadTable();
			_vibrationGamePad.CreateDictionary("table_VibrationGamePad");

			_ammoPropelValueTable = new AmmoPropelValueTable();
			_ammoPropelValueTable.LoadJson("table_AmmoPropelValue");
			
			_cameraShake = new CameraShakeTalbe();
			_cameraShake.CreateDictionary("table_CameraShake");

			_awardBaseTable = new AwardBaseTable();
			_awardBaseTable.LoadJson("table_AwardBase");

			_unitDeathEffect = new UnitDeathEffect ();
			_unitDeathEffect.LoadJson ("table_UnitDeathEffect");

			_unitBrightnessEffect = new UnitBrightnessEffectTable ();
			_unitBrightnessEffect.LoadJson ();

			_airCraftDeathEffect = new AirCraftDeathEffect();
			_airCraftDeathEffect.LoadJson();

			_airCraftVibrationEffect = new AirCraftVibrationEffect();
			_airCraftVibrationEffect.LoadJson();
			
			_airCraftDamageEffect = new AirCraftDamageEffect();
			_airCraftDamageEffect.LoadJson();

			_unitMoveEffect = new UnitMoveEffect();
			_unitMoveEffect.LoadJson ("table_UnitMoveEffect");

			_itemInMap = new ItemInMapTable ();
			_itemInMap.LoadJson ("table_ItemInMap");

			_itemBase = new ItemBaseTable ();
			_itemBase.LoadJson ("table_ItemBase");
			
			_playerUnitTree = new PlayerUnitTreeTable();
            _playerUnitTree.CreateTable();

			_useLimitGroup = new UseLimitGroupTable();
            _useLimitGroup.CreateTable();
			
			_cameraZoom = new CameraZoomTable();
			_cameraZoom.CreateDictionary("table_CameraZoom");

			_parts = new PartsManager();
			_parts.CreateDictionary("table_Parts");
									
			_cameraHandheld = new CameraHandHeldTable();
			_cameraHandheld.CreateDictionary("table_CameraHandHeld");

			_vibrationMobile = new VibrationMobileTable();
			_vibrationMobile.CreateDictionary("table_VibrationMobile");
			
			_vibrationLargeMotorTable = new VibrationLargeMotorTable();
			// The two vibration motor tables are filled through Load with a resource name rather
			// than through CreateDictionary or LoadJson.
			_vibrationLargeMotorTable.Load("table_VibrationLargeMotor");
			
			_vibrationSmallMotorTable = new VibrationSmallMotorTable();
			_vibrationSmallMotorTable.Load("table_VibrationSmallMotor");
			
			_moduleTable = new ModuleTable();
			_moduleTable.CreateDictionary("table_ModuleBase");
			
			_moduleShop = new ModuleShopTable();
			_moduleShop.CreateDictionary("table_ModuleShop");
			
			_modulePack = new ModulePackTable();
			_modulePack.CreateDictionary("table_ModulePack");

			_itemShopTable = new ItemShopTable();
			_itemShopTable.CreateDictionary("table_ItemShop");

			_itemPackTable = new ItemPackTable();
			_itemPackTable.CreateDictionary("table_ItemPack");
			
			_extraBaseAbilityManager = new ExtraBaseAbilityManager();
			_extraBaseAbilityManager.CreateDictionary("table_ExtraBaseAbility");
			
			_extraPassiveAbilityManager = new ExtraPassiveAbilityManager();
			_extraPassiveAbilityManager.CreateDictionary("table_ExtraPassiveAbility");
			
			_combatExp = new CombatExpTable();
			_combatExp.CreateTable();
			
			_awardGroupSetTable = new AwardGroupSetTable();
			_awardGroupSetTable.LoadJson("table_AwardGroupSet");

			_targetManagerTable = new TargetManagerTable ();
			_targetManagerTable.LoadJson("table_TargetManager");
			
			_missionObjectiveBaseTable = new MissionObjectiveBaseTable();
			_missionObjectiveBaseTable.LoadJson("table_MissionObjectiveBase");

			_autoFireValueTable = new AutoFireValueTable();
			_autoFireValueTable.LoadJson("table_AutoFireValue");

			_ammoCostValueTable = new AmmoCostValueTable();
			_ammoCostValueTable.LoadJson("table_AmmoCostValue");

			_questBaseTable = new QuestBaseTable ();
			_questBaseTable.LoadJson ("table_QuestBase");

			_questGroupTable = new DailyQuestGroupTable ();
			_questGroupTable.LoadJson ("table_DailyQuestGroup");

			_achieveGroupTable = new AchieveGroupTable ();
			_achieveGroupTable.LoadJson ("table_AchieveGroup");

			_gUIParts = new GUIPartsTable ();
			_gUIParts.LoadJson ("table_GUIParts");

			_noiseAndScratches = new NoiseAndScratchesTable ();
			_noiseAndScratches.LoadJson ("table_NoiseNScratch");

			_airCraftDeathEffect = new AirCraftDeathEffect();
			_airCraftDeathEffect.LoadJson();
			
			_airCraft_MoveEffect = new AirCraft_MoveEffect();
			_airCraft_MoveEffect.LoadJson ("table_AirCraft_MoveEffect");

		}
		

		/// <summary>
		/// Turns a semicolon-separated string of integers into a list in source order. For example,
		/// "3;7;12" gives [3, 7, 12].
		/// </summary>
		public static List<int> ConvertStringToIntList (string jsonString)
		{
			List<int> list = new List<int> ();

			// A null or empty input returns an empty list, never null, so callers can iterate the
			// result without a null check.
			if (string.IsNullOrEmpty (jsonString)) {
				return list;
			}

			// Split keeps empty pieces, so "4;;5" or a trailing ";" yields an empty piece that
			// int.Parse rejects with a FormatException. A value outside the int range throws an
			// OverflowException. Surrounding whitespace in a piece is accepted by int.Parse.
			string[] str = jsonString.Split (';');

			for (int i = 0, count = str.Length; i < count; ++i) {
				// Inserting at list.Count appends, which keeps the order of the source string.
				list.Insert (list.Count, int.Parse (str [i]));
			}

			return list;
		}

		/// <summary>
		/// Splits a semicolon-separated string into its pieces with no trimming or parsing. Unlike
		/// ConvertStringToIntList, a null input returns null instead of an empty list.
		/// </summary>
		public static List<string> ConvertStringToStringList (string jsonString)
		{
			if (jsonString == null) {
				return null;
			}

			List<string> list = new List<string> ();

			// An empty string gives a list holding one empty string, and "a;;b" gives ["a", "",
			// "b"], because Split keeps empty pieces.
			string[] str = jsonString.Split (';');

			for (int i = 0, count = str.Length; i < count; ++i)
				list.Insert (list.Count, str [i]);

			return list;
		}
	

		/// <summary>
		/// Each getter returns the stored reference directly. It is null until the method that
		/// builds that table has run.
		/// </summary>
		public UnitBaseManager unitbasemanager
		{
			get{ return _unitBase;}
		}

		public VehicleTableMgr vehclemanager
		{
			get{ return _vehicle; }
		}

		public WeaponBaseTable weaponbasetable
		{
			get { return _weapon; }
		}

		public AmmoManager ammomanager
		{
			get{ return _ammo; }
		}

		public PartsManager partsmanager
		{
			get { return _parts; }
		}

		public RadarTable radartable
		{
			get{ return _radar;}
		}

		public EngineTable enginetable
		{
			get{ return _engine;}
		}

		public DialogMgr dialogMgr
		{
			get{ return _dialog; }
		}
		/// <summary>
		/// Available after either LoadIntrodata or Load. UnloadIntrodata sets it back to null while
		/// other tables stay in place.
		/// </summary>
		public Language language
		{
			get{ return _anguage;}
		}

		public CameraEffectManager  cameramanager
		{
			get{ return _cameraEffect;}
		}

		public CameraShakeTalbe camerashakemanager
		{
			get{ return _cameraShake; }
		}

		public CameraZoomTable camerazoommanager
		{
			get{ return _cameraZoom; }
		}

		public CameraHandHeldTable camerahendheldmanager
		{
			get{ return _cameraHandheld;}
		}

		public PlayerUnitTable playerUnitTable
		{
			get { return _playerUnit; }
		}

		public PlayerUnitTreeTable playerUnitTreeTable
		{
			get { return _playerUnitTree; }
		}

		public TELRATO.NonPlayerUnitTableManager nonPlayerUnitTableMgr
		{
			get { return _nonPlayerUnitTableMgr; }
		}
		public UseLimitGroupTable useLimitGroup
		{
			get { return _useLimitGroup; }
		}
		/// <summary>
		/// Like language, this is set by both load paths and cleared by UnloadIntrodata.
		/// </summary>
		public OptionDataTable optiondataTable
		{
			get {return _optionData;}
		}

		public Vibrations vibrationsTable
		{
			get { return _vibrations; }
		}

		public VibrationMobileTable vibrationMobileTable
		{
			get { return _vibrationMobile; }
		}

		public VibrationGamePadTable vibrationGamePadTable
		{
			get { return _vibrationGamePad; }
		}

		public ModuleTable moduleTable
		{
			get {return _moduleTable;}
		}

		public ModuleMaterialDrawValueTable moduleMaterialDrawValueTable
		{
			get {return _moduleMaterialDrawValue;}
		}

		public ModuleEnchantResultTable moduleEnchantResultTable
		{
			get {return _moduleEnchantResult;}
		}

		public ModuleShopTable moduleShopTable
		{
			get {return _moduleShop;}
		}

		public ModulePackTable modulePackTable
		{
			get {return _modulePack;}
		}

		public ItemShopTable itemShopTable
		{
			get {return _itemShopTable;}
		}

		public ItemPackTable itemPackTable
		{
			get {return _itemPackTable;}
		}



		public ExtraBaseAbilityManager extraBaseAbilityTable
		{
			get {return _extraBaseAbilityManager;}
		}

		public ExtraPassiveAbilityManager extraPassiveAbilityTable
		{
			get {return _extraPassiveAbilityManager;}
		}


		public CombatExpTable combatExpTable
		{
			get{ return _combatExp; }
		}


		public PlayerUnitLevelTable unitLevelTable
		{
			get{ return _unitLevelTable; }
		}
		public PlayerUnitUpgradeTable unitUpgradeTable
		{
			get { return _unitUpgradeTable; }
		}

		public StageBaseTable stagebaseTable
		{
			get { return _stageBaseTable; }
		}

		public EpisodeTable episodeTable
		{
			get { return _episodeTable; }
		}

		public DifficultyTable difficultyTable
		{
			get { return _difficultyTable; }
		}

		public AwardGroupSetTable awardGroupSetTable
		{
			get { return _awardGroupSetTable; }
		}

		public AwardBaseTable awardBaseTable
		{
			get { return _awardBaseTable; }
		}
		public TerrainTextureAttributeTable terrainTextureAttributeTable
		{
			get { return _terrainTextureAttributeTable; }
		}

		public WeaponBaseGroupTable weaponBaseGroupTable
		{
			get{ return _weaponBaseGroupTable;}
		}

		public TargetManagerGroupTable targetManagerGroupTable
		{
			get{ return _targetManagerGroupTable;}
		}


		public TargetManagerTable targetManagerTable
		{
			get{ return _targetManagerTable;}
		}

		public AmmoPropelValueTable ammoPropelValueTable
		{
			get { return _ammoPropelValueTable; }
		}

		public MissionObjectiveBaseTable missionObjectiveBaseTable
		{
			get { return _missionObjectiveBaseTable; }
		}

		public AutoFireValueTable autoFireValueTable
		{
			get { return _autoFireValueTable; }
		}

		public TurretMoveBaseTable turretMoveBaseTable
		{
			get{ return _turretMoveBaseTable;}
		}

		public VibrationLargeMotorTable vibrationLargeMotorTable
		{
			get{ return _vibrationLargeMotorTable;}
		}

		
		public VibrationSmallMotorTable vibrationSmallMotorTable
		{
			get{ return _vibrationSmallMotorTable;}
		}

		public ModeAmmoCostBaseTable modeAmmoCostBaseTable
		{
			get {return _modeAmmoCostBaseTable;}
		}

		public AmmoCostValueTable ammoCostValueTable
		{
			get{ return _ammoCostValueTable; }
		}

		public QuestBaseTable questBaseTable
		{
			get {return _questBaseTable;}
		}

		/// <summary>
		/// Backed by _questGroupTable, which Load fills from the table_DailyQuestGroup resource.
		/// </summary>
		public DailyQuestGroupTable questDailyGroup
		{
			get {return _questGroupTable;}

		}

		public AchieveGroupTable achieveGroup
		{
			get {return _achieveGroupTable;}
		}

		public ShieldBaseTable shieldBaseTable
		{
			get{ return _shieldBase;}
		}

		public UserLevelTable userLevelTable
		{
			get {return _userLevel;}
		}

		public GUIPartsTable guiPartstable
		{
			get {return _gUIParts;}
		}

		public DamageDirectTable damageDirectTable
		{
			get { return _damageDirect; }
		}

		public NoiseAndScratchesTable noiseNScratchesTable
		{
			get { return _noiseAndScratches; }
		}

		public AirCraftDeathEffect airCraftDeathEffectTable
		{
			get { return _airCraftDeathEffect; }
		}

		public AirCraftVibrationEffect airCraftVibrationEffect
		{
			get { return _airCraftVibrationEffect; }
		}

		public AirCraftDamageEffect airCraftDamageEffect
		{
			get { return _airCraftDamageEffect; }
		}

		public AirCraft_MoveEffect airCraft_MoveEffect
		{
			get { return _airCraft_MoveEffect; }
		}

		public UnitDeathEffect unitDeathEffect
		{
			get { return _unitDeathEffect; }
		}

		public UnitMoveEffect unitMoveEffect
		{
			get { return _unitMoveEffect; }
		}

		public FactionTable factionTable
		{
			get { return _FactionTable; }
		}

		public ResolutionTable resolutionTable
		{
			get { return _resolutionTable; }
		}
		
		#region TELRATO_AI
		/// <summary>
		/// Getters for the AI behaviour tables. Those that Load builds were filled through a
		/// parameterless LoadJson.
		/// </summary>
		public AIAgentActionEvaluatorTable aIAgentActionEvaluatorTable
		{
			get{ return _aIAgentActionEvaluator;}
		}

		public PerformAttackTable performAttackTable
		{
			get{ return _performAttack; }
		}

		public PerformDodgeTable performDodgeTable
		{
			get { return _performDodge; }
		}

		public PerformSkillTable performSkillTable
		{
			get{ return _performSkill; }
		}

		public SeekEnemyTable seekEnemyTable
		{
			get{ return _seekEnemy;}
		}

		public PerformSpawnTable performSpawnTable
		{
			get{ return _performSpawn;}
		}

		public PerformCubanEightTable performCubanEightTable
		{
			get{ return _performCubanEight; }
		}

		public PerformStandStillTable performStandStillTable
		{
			get{ return _performStandStill;}
		}

		public PerformStrafeTable performStrafeTable
		{
			get{ return _performStrafe; }
		}

		public PerformSuicideAttackTable performSuicideAttackTable
		{
			get{ return _performSuicideAttack;}
		}

		public PVPAIConstanceTable pvpAIConstance
		{
			get{ return _pvpAIConstance;}
		}
		public AirplaneWeaponSelectIndexTable airplaneWeaponSelectIndexTable
		{
			get{ return _airplaneWeaponSelectIndex;}
		}
		#endregion

		#region TELRATO_Item
		/// <summary>
		/// Item tables. The in-map and base item tables come from named resources, and the
		/// hit-sound table uses a parameterless LoadJson.
		/// </summary>
		public ItemInMapTable itemInMapTable
		{
			get{ return _itemInMap;}
		}
		public ItemBaseTable itemBaseTable
		{
			get{ return _itemBase;}
		}

		public PlayerHitSoundTable playerHitSound
		{
			get{ return _playerHitSound;}
		}
		#endregion

		#region TELRATO_Skill
		/// <summary>
		/// Getters for the skill tables built in the TELRATO_Skill region of Load, plus the unit
		/// brightness effect table.
		/// </summary>
		public PlayerUnitSkillTable playerUnitSkill
		{
			get{ return _playerUnitSkill;}
		}

		public PlayerUnitSkillGroupTable playerUnitSkillGroup
		{
			get{ return _playerUnitSkillGroup;}
		}

		public SkillEffectBombardmentTable skillEffectBombardmentTable
		{
			get{ return _skillEffectBombardment;}
		}

		public SkillEffectEMPTable skillEffectEmpTable
		{
			get{ return _skillEffectEmp;}
		}

		public SkillEffectDroneSpawnTable skillEffectDroneSpawnTable
		{
			get{ return _skillEffectDroneSpawn;}
		}

		public SkillEffectShieldTable skillEffectShieldTable
		{
			get{ return _skillEffectShield;}
		}

		public SkillEffectFlareTable skillEffectFlareTable
		{
			get{ return _skillEffectFlare;}
		}

		public UnitBrightnessEffectTable unitBrightnessEffectTable
		{
			get{ return _unitBrightnessEffect;}
		}
		#endregion

		
		#region Instruction

		/// <summary>
		/// Getters for the three instruction tables, which Load builds consecutively.
		/// </summary>
		public InstructionTable instructionTable
		{
			get{ return _instruction;}
		}
		public InstructionConditionsTable instructionConditionTable
		{
			get{ return _instructionCondition;}
		}
		public SubInstructionTable subInstructionTable
		{
			get{ return _subInstruction;}
		}
		#endregion



	}

}
