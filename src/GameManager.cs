/*
 * Sets up the gameplay scene and keeps one scene-wide GameManager reachable through the static
 * instance field. Awake claims that slot, clears the mission-area and unit managers, applies
 * platform VR settings, and takes control, vibration and inversion settings from OptionMgr. It
 * then passes the stage numbers to CampaignManager and initializes the shared subsystems. Start
 * runs after Awake, so it can read the height marker objects and the stage data that
 * CampaignManager prepared. The player, its weapon manager and its radar are reached through the
 * static Player field.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using TELRATO.FSM;

namespace TELRATO
{
    public partial class GameManager : TELRATO.Scene.Play
    {
        /// <summary>
        /// GetCurUnit fills this from the gunship's User component on first call. GetCurPlayer,
        /// GetCurWeaponManager and GetCurRadarMgr only read it, so they return null until it has
        /// been set.
        /// </summary>
        public static User Player = null;
        public GameObject _gunshipObject;
        [Header("[GameManager]")]
        public EInputType _eInputType = EInputType.Analog;
        public int _iScore = 0;
        public int _iKillCount = 0;

        public GameObject[] _aWaterObj;
        public Collider[] _aWaterCollider;
        public Terrain[] _aTerrain;
        public TerrainCollider[] _aTerrainCollider;
        public float _fWaterHeight;

        public bool _bTestStage = false;
        public string _musicPath = "Sound/Music/TestMusic";
        public int _iEpisode = 1;
        public int _iStage = 1;
        public int _iDifficuly = 1;
        public int _getItemMoney = 0;
        public float _fMissionComplateDelay = 3f;
        public bool _bUserControl = true;

        public float _fCullingIgnoreDistance = 1000.0f;
        public AggroDefine AggroValueDefine = new AggroDefine();

        public float GlobalDamageRate;
        public float CullFadeTime = 1.0f;

        /// <summary>
        /// Awake sets this and OnDestroy clears it. IsExist reports whether it is set.
        /// </summary>
        public static GameManager instance = null;
        
        [System.Serializable]
        public class StageOption
        {
            public bool _isFriendlyFire;
        }
        [SerializeField]
        public StageOption _stageOption = new StageOption();
        
        [TooltipAttribute("SUPER_STARTUP 에서만 사용됩니다. SUPER_STARTUP 경우 이 값이 스테이지 타입으로 사용됩니다.")]
        public EStageType StageType = EStageType.Normal;

        public DamageTweenEffect DamageTween = new DamageTweenEffect();
        public bool Vibrate { get; set; }
    }
}

namespace TELRATO
{
    using UnityEngine.VR;
    using System.Linq;
    using System.Collections;
    using UnityEngine.SceneManagement;
    using TELRATO.Common;

    public partial class GameManager : TELRATO.Scene.Play
    {
        public VREffectInfo _VREffectInfo { get; private set; }

        public bool InversionOfControl = false;
        public bool _isCutScenePlaying = false;

        public Transform TestTr;

        public float _heightBoundaryHigh;
        public float _heightBoundaryLow = 0f;
        public float _heightBoundaryLowEnemy = 0f;

        public GameObject _VRCameraOffset;
        public float renderScale = 1.4f;
        public bool showHmdViewOnMonitor = true;

        public User GetCurPlayer()
        {
            return GameManager.Player;
        }

        public Unit GetCurUnit()
        {
            // Fills Player lazily, only when it is still empty and Awake has found a Gunship
            // object. Otherwise the stored value, or null, is returned.
            if (GameManager.Player == null && _gunshipObject != null)
            {
                GameManager.Player = _gunshipObject.GetComponent<User>();
            }
            return GameManager.Player;
        }

        public WeaponManager GetCurWeaponManager()
        {
            if (GameManager.Player == null)
                return null;
            return GameManager.Player._weaponManager;
        }

        public RadarMgr GetCurRadarMgr()
        {
            if (GameManager.Player == null)
                return null;
            return GameManager.Player._radarMgr;
        }
        void Awake()
        {
            // A second GameManager leaves the first one registered and skips all setup below.
            if (GameManager.instance != null)
                return;
            GameManager.instance = this;

            Singleton<MissionAreaGroupManager>.instance.Clear();
            Singleton<UnitManager>.instance.Clear();

            StageModeSetting();
            
            CameraManager._Instance.Init(CampaignManager.instance.StageType);

            // The four listed modes are replaced by the player's saved control type. Any other
            // mode set in the inspector is kept as it is.
            switch (_eInputType)
            {
                case EInputType.Classic:
                case EInputType.Analog:
                case EInputType.Keyboard:
                case EInputType.TouchCamera:
                    _eInputType = OptionMgr.instance.ControlType;
                    break;
            }

            Vibrate = OptionMgr.instance.Vibrate;
            InversionOfControl = OptionMgr.instance.Inverse;

            // The test-stage values must be written before SetEpisodeStageDifficulty runs below,
            // so that call picks them up.
            if (_bTestStage)
            {
                CampaignManager.instance.episode = _iEpisode;
                CampaignManager.instance.stage = _iStage;
                CampaignManager.instance.difficulty = _iDifficuly;
            }

            _gunshipObject = GameObject.Find("Gunship");

            CampaignManager.instance.SetEpisodeStageDifficulty();
            AIAgentMgr.instance.AddAgent(null);
            StateFactory.instance.Initialize();
            ParticleManager.instance.Initialize();
            ProjectileManager.instance.Initialize();
            VibrationMgr.instance.Initialize();
            DamageSphereProcessor.instance.Initialize();
            FormulaManager.instance.Init();
            DestroyManager.instance.Initialize();
            WorldObjectManager.instance.Initialize();
        }

        void Start()
        {
            // Each boundary is taken from the world Y of a marker object. When a marker is
            // missing, the field keeps its inspector or default value.
            GameObject heightHigh = GameObject.Find("HeightBoundaryHigh");
            if (heightHigh != null)
            {
                _heightBoundaryHigh = heightHigh.transform.position.y;
            }

            GameObject heightLow = GameObject.Find("HeightBoundaryLow");
            if (heightLow != null)
            {
                _heightBoundaryLow = heightLow.transform.position.y;
            }
            GameObject heightLowEnemy = GameObject.Find("HeightBoundaryLowEnemy");
            if (heightLowEnemy != null)
            {
                _heightBoundaryLowEnemy = heightLowEnemy.transform.position.y;
            }

            // Runs before the filter call because the high-pass cutoff is read from stageBaseData
            // right after InitStage.
            CampaignManager.instance.InitStage();            
            
            SoundManager.instance.SetHighPassFilter(EAudioGroup.EffHighPassFilter, CampaignManager.instance.stageBaseData.HighPassCutOffFreq);
       }

        public static bool IsExist()
        {
            return GameManager.instance != null;
        }

        public void InGameInit()
        {
            InitTerrainWater();
        }

        public void Init()
        {
            _iScore = 0;
            _iKillCount = 0;
        }

        public void AddKillCount()
        {
            _iKillCount++;
        }

        public void InitTerrainWater()
        {
            // The collider array runs parallel to the terrain array by index. A terrain without a
            // TerrainCollider leaves null in its slot, and the water arrays are not touched here.
            _aTerrain = FindObjectsOfType<Terrain>();
            _aTerrainCollider = new TerrainCollider[_aTerrain.Length];
            for (int i = 0; i < _aTerrain.Length; i++)
            {
                _aTerrainCollider[i] = _aTerrain[i].GetComponent<TerrainCollider>();
            }
        }

        void OnDestroy()
        {
            GameManager.instance = null;
        }

        /// <summary>
        /// 플랫폼에 따라 다르게 세팅해줘야 하는 것들을 셋팅 해줍니다.
        /// </summary>
        private void StageModeSetting()
        {
            // Only GearVR and Daydream set anything here. An existing VREffectInfo in the scene is
            // reused before one is added to this object. On other platforms _VREffectInfo stays
            // null.
            switch (Framework.instance._platform)
            {
                case Framework.Platform.GearVR:
                case Framework.Platform.Daydream:
                    {
                        VRSettings.showDeviceView = showHmdViewOnMonitor;
                        _VREffectInfo = FindObjectOfType<VREffectInfo>();
                        if (_VREffectInfo == null)
                        {
                            _VREffectInfo = gameObject.AddComponent<VREffectInfo>();
                        }
                        break;
                    }
            }
        }
    }

    public static class CollectionExtensions
    {
        public static ICollection<T> RemoveWhere<T>(this ICollection<T> collection,
                                                Func<T, bool> predicate)
        {
            // Matches are copied into a list first, so the collection is not changed while Where
            // is still enumerating it. For example, with {1,2,2,3} and x==2, the list holds [2,2],
            // and the two Remove calls take out both 2s. The same collection is returned for
            // chaining.
            var items = collection.Where(predicate).ToList();
            items.ForEach(item => collection.Remove(item));
            return collection;
        }
    }
}
