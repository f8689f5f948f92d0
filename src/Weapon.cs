/*
 * Runs one mounted weapon of a unit. It loads the weapon, ammo, socket-group and effect rows from
 * table singletons, attaches a model prefab under each named socket of the owner object, and fires
 * pooled projectiles from those sockets. Callers run Initialize once, then call Update every frame
 * and one of the OnFire overloads on input. OnFire stores a direction and target list, FirstFire
 * checks cooldown, reload state and magazine, and Fire spawns projectiles, effects, sounds and
 * shakes. Update continues a burst through the trigger timer, refills the magazine in UpdateReload
 * and, for auto-fire weapons, picks enemies and turns the first model toward them in
 * UpdateAutoFire. The flags _bFire, _bReload and _bAutoFire and the timers they share decide which
 * step may run next, and Release hands the attached models back to the resource pool.
 */
#define LOG_CRITICAL
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
// *****************************************************************
/// @file Weapon.cs
///
/// @brief Define weapons which users use
// *****************************************************************

// *****************************************************************
/// @brief  define weapons which users use
// *****************************************************************
namespace TELRATO {
    /// <summary>
    /// A plain class rather than a MonoBehaviour, so the owner must call Initialize and Update
    /// itself. Firing needs a found weapon row, a Unit on the owner object and at least one
    /// attached socket, because Fire and UpdateAutoFire read _listSocket[0], _ammoData and _Unit
    /// directly.
    /// </summary>
    public class Weapon {
        // 무장, 아군 포탄 최대 폭탄 개수, 미리 로딩할 갯수
        private const int _preLoadCount = 10;
        // 무장 OwnDevelopmentMissile용 Index값
        public int _iWeaponBaseGroupIndex;
        // 무장 index 테이블참조 값
        public int _iWeaponIndex;

        // 무장 정보
        private WeaponBaseData _weaponBaseData;
        // 탄약 정보
        private AmmoData _ammoData;
        // 그룹 정보
        private WeaponBaseGroupData _weaponBaseGroupData;

        // private point
        // 무장을 소유 하고있는 object
        private GameObject _parentObj;
        // 무장을 소유 하고있는 주인 기체의 team
        private ETeam _teamEnum;

        // client info
        // 발사중
        private bool _bFire;
        // 자동발사중
        private bool _bAutoFire;
        // 재장전 중이다.
        private bool _bReload;
        // 현재 발사횟수
        private int _iTriggerFire;
        // 발사시간
        private float _fTriggerTime;
        // 재장전 시간
        private float _fReloadTime;
        // 재장전 속도 계산시간
        private float _fReloadSpeedElapsedTime;
        // 재장전 속도
        private float _fReloadSpeedTime;
        // 연사 경과 타임
        private float _fRapidFireTime;
        // 현재 탄창
        private int _iCurAmmoCount;
        // 무기 클래스
        private Unit _Unit;
        // 데미지 추가 수치
        private int _iAddDamageValue;
        // 데미지 범위 추가 수치
        private int _iAddDamageRange;
        // 자동 조준용 데이터
        private AutoFireValueData _autoFireValueData;
        // 자동 조준용 회전 속도 데이터
        private TurretMoveBaseData _turretMoveBaseData;
        // 자동 조준 보정용 origin object
        private GameObject calcObj;
        // 리턴받을 리소스 리스트
        // 무장 모델
        public List<GameObject> _listWeaponModel = new List<GameObject>();
        // 무장 소켓
        public List<WeaponSocket> _listSocket = new List<WeaponSocket>();
        // 무장 소켓 타입 (_listSocket과 같은 순서)
        private List<int> _listSocketType = new List<int>();
        // 소켓이 좌우 번갈아 발사하는지 여부
        public bool _bSocketRight = true;
        // 자동 타겟팅 대상
        private List<Transform> _listTarget = new List<Transform>();
        // 발사 방향
        private Vector3 _vDir = Vector3.forward;
        // 타겟 월드 좌표
        private Vector3 _vTargetPos = Vector3.zero;
        // 유닛 이름
        public string _strUnitName = string.Empty;
        // 회전식 자동 조준용 유닛 리스트
        private List<AutoFireEnemyUnit> _listAutoFireEnemyUnit = new List<AutoFireEnemyUnit>();
        // 회전식 자동 조준용 회전각 리스트
        private List<Vector2> _listAutoFireRot = new List<Vector2>();
        // FX업데이트 타임 엘리먼트
        private float _fFXElapsedTime = 1000f;
        // 자동 조준용 테이블에서 1차검색된 유닛 타겟용 리스트
        private List<Transform> _listAutoFireEnemyTrnasform = new List<Transform>();
        /// <summary>
        /// 무한 탄창 여부
        /// </summary>
        public bool Infinite { get; set; }

        // 사운드 사용처리
        private bool _IsSoundPlay;
        // 현재 장착중인 탄약 수(소유하고 있는 Ammo + 업그레이드 Ammo)
        private int AmmoTotalCount_addValue;

        /// <summary>
        /// Fire sounds loaded from SoundList by InitSound. Fire picks one at random, either for
        /// each trigger or as the looping sound.
        /// </summary>
        private SoundSource[] _soundSource;
        /// <summary>
        /// Handle of the looping fire sound that Fire starts when SoundPlayType is not 1. HoldFire
        /// stops it and sets this back to null.
        /// </summary>
        private SoundSource _curFireSound;
        /// <summary>
        /// Sound that HoldFire(true) plays when the magazine runs dry. Only SetHoldFireSound
        /// assigns it, so nothing plays in that case until that method is called.
        /// </summary>
        private SoundSource _holdFireSound;
        /// <summary>
        /// Length of _soundSource. Zero makes Fire skip its fire sound.
        /// </summary>
        private int _soundCount;

        /// <summary>
        /// Release sounds loaded from SoundList2. HoldFire plays a random one when firing stops
        /// with ammo left.
        /// </summary>
        private SoundSource[] _soundSource2;
        /// <summary>
        /// Length of _soundSource2. Zero leaves HoldFire silent unless the magazine is empty.
        /// </summary>
        private int _soundCount2;

        // player 기체 진동효과
        private AirCraftVibrationEffectElem _vibElem;
        // 카메라 흔들림 효과
        private CameraShakeElem _shakeElem;
        #region memeber property
        // 탄창
        public int curammocount {
            // Rounds left in the magazine. FirstFire lowers it once per input, and UpdateReload
            // raises it one round at a time.
            get {
                return _iCurAmmoCount;
            }
        }

        // 장착 가능한 최대 탄약 수
        // 소유 탄약 수 + 업그레이드 탄약량
        public int ammoTotalCount {
            get {
                // Returns zero before a weapon row is found. Elsewhere in this class a capacity of
                // zero means the weapon has no magazine limit.
                if (_weaponBaseData == null) return 0;
                // Base capacity plus the bonus cached by UpgradeAddValue. For example, 100 base
                // rounds and a 65 round bonus give 165.
                return _weaponBaseData._iAmmoTotalCount + UpgradeAmmoCount();
            }
        }

        // 재장전 여부 체크용
        public bool isreload {
            get {
                // Set by UpdateReload. Fire clears it, so every trigger interrupts a reload.
                return _bReload;
            }
        }

        public float ReloadSpeedTime
        {
            get
            {
                // Seconds between single rounds added during a reload, counted after the reload
                // cooldown. Initialize derives it from the weapon row.
                return _fReloadSpeedTime;
            }
            set
            {
                _fReloadSpeedTime = value;
            }
        }

        public int AddDamageValue
        {
            get
            {
                // Flat damage bonus that Fire passes to every projectile, unless the unit is in
                // high-power mode.
                return _iAddDamageValue;
            }
            set
            {
                _iAddDamageValue = value;
            }
        }
        public int AddDamageRange
        {
            get
            {
                // Fire does not read this value; in this class only these accessors touch it.
                return _iAddDamageRange;
            }
            set
            {
                _iAddDamageRange = value;
            }
        }

        public WeaponBaseData weaponbasedata
        {
            get
            {
                return _weaponBaseData;
            }
        }

        public AmmoData ammoData {
            get
            {
                // Null until Init finds the ammo row for the weapon's ammo set index.
                return _ammoData;
            }
        }
        #endregion

  
        #region public method
        // *****************************************************************
        /// @brief  initialize
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
        public void Initialize(GameObject parentObject, int iWeaponBaseGroupIndex, int iWeaponIndex, string strUnitName = "") {
            _parentObj = parentObject;
            _iWeaponBaseGroupIndex = iWeaponBaseGroupIndex;
            _iWeaponIndex = iWeaponIndex;
            // When the weapon row is missing, models and sounds are skipped. Init still runs and
            // logs the missing row.
            _weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(iWeaponIndex);
            if(_weaponBaseData != null) {
                _strUnitName = strUnitName;
                // The reload bonus comes from the owner object's Unit. Without one,
                // ReloadSpeedTime keeps its previous value, which is zero for a new weapon.
                Unit LeaderUnit = _parentObj.GetComponent<Unit>();
                if (LeaderUnit != null)
                {
                    // Shortens the per-round reload time by the unit's fractional bonus. A base of
                    // 0.5 s with a bonus of 0.2 gives 0.5 - 0.1 = 0.4 s.
                    ReloadSpeedTime = _weaponBaseData._fReloadSpeed - ((float)_weaponBaseData._fReloadSpeed * LeaderUnit._AddReloadSpeed.GetValue());
                }
                // Models are attached before Init because Init sizes _listAutoFireRot from
                // _listWeaponModel.
                AttachModel();
                InitSound();
            }
            // Init reads the Unit, ammo row and upgrade bonus, then fills the magazine.
            Init();

            // Drops target transforms left over from earlier use of this object.
            _listAutoFireEnemyTrnasform.Clear();
        }        

        // *****************************************************************
        /// @brief  무기 모델을 붙인다.
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
        public void AttachModel() {            
            // Clearing the three lists together keeps _listSocket and _listSocketType
            // index-aligned. Fire relies on that when it picks a socket by type.
            _listWeaponModel.Clear();
            _listSocket.Clear();
            _listSocketType.Clear();
            // Without a group row, no sockets or models are attached and all three lists stay
            // empty.
            _weaponBaseGroupData = Singleton<TableManager>.instance.weaponBaseGroupTable.Find(_iWeaponBaseGroupIndex);
            if (_weaponBaseGroupData == null) {
                return;
            }
            // One pass per socket name in the group. Names that do not resolve under the parent
            // are skipped, so _listSocket can be shorter than SocketNames.
            for (int i = 0, max = _weaponBaseGroupData.SocketNames.Count; i < max; ++i) {
                if (_parentObj != null) {
                    Transform transform = Utility.SearchHierarchyForTransform(_parentObj.transform, _weaponBaseGroupData.SocketNames[i]);
                    if (transform != null) {
                        // An empty resource path ends the whole method. Sockets already added
                        // stay, and later names are not processed.
                        if (_weaponBaseData._strResourcePath == null || _weaponBaseData._strResourcePath.Length < 1) {
                            return;
                        }
                        // Path
                        string path = _weaponBaseData._strResourcePath;
                        // Socket type 1 loads the mirrored model. A path ending in _L swaps to _R,
                        // a path ending in _R swaps to _L, and any other ending keeps the path.
                        if (_weaponBaseGroupData.SocketTypes[i] == 1) {
                            string last = _weaponBaseData._strResourcePath.Substring(_weaponBaseData._strResourcePath.Length - 2);
                            if (last == "_L") {
                                StringBuilder sb = new StringBuilder();
                                sb.Append(_weaponBaseData._strResourcePath.Substring(0, _weaponBaseData._strResourcePath.Length - 2));
                                sb.Append("_R");
                                path = sb.ToString();
                            }
                            else if (last == "_R") {
                                StringBuilder sb = new StringBuilder();
                                sb.Append(_weaponBaseData._strResourcePath.Substring(0, _weaponBaseData._strResourcePath.Length - 2));
                                sb.Append("_L");
                                path = sb.ToString();
                            }
                        }
                        // Load
                        GameObject prefab = Singleton<ResourceManager>.instance.LoadResource<GameObject>(path);
                        // The loaded model is parented to the socket with its local position,
                        // rotation and scale reset, so it sits exactly on the socket.
                        if (prefab != null) {
                            Transform prefab_transform = prefab.transform;
                            prefab_transform.SetParent(transform);
                            prefab_transform.localPosition = Vector3.zero;
                            prefab_transform.localRotation = Quaternion.identity;
                            prefab_transform.localScale = Vector3.one;
                            // HIDE
                            _listWeaponModel.Add(prefab);
                            // On the GearVR and Daydream platforms, every weapon type except
                            // Bullet keeps its model object but has its mesh renderers turned off.
                            // The socket and muzzle transforms still work while the model is
                            // unseen.
                            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
                            {
                                if(_weaponBaseData._eWeaponType != EWeaponType.Bullet)
                                {
                                    var renders = prefab.GetComponentsInChildren<MeshRenderer>();
                                    if (renders != null)
                                    {
                                        for (int j = 0; j < renders.Length; ++j)
                                        {
                                            renders[j].enabled = false;
                                        }
                                    }
                                }
                            }
                        }
                        else {
                            // If the mirrored path produced nothing, the unmirrored path is loaded
                            // instead, with the same placement and VR hiding.
                            path = _weaponBaseData._strResourcePath;
                            // Load
                            prefab = Singleton<ResourceManager>.instance.LoadResource<GameObject>(path);
                            if (prefab != null) {
                                Transform prefab_transform = prefab.transform;
                                prefab_transform.SetParent(transform);
                                prefab_transform.localPosition = Vector3.zero;
                                prefab_transform.localRotation = Quaternion.identity;
                                prefab_transform.localScale = Vector3.one;
                                // HIDE
                                _listWeaponModel.Add(prefab);
                                if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
                                {
                                    if (_weaponBaseData._eWeaponType != EWeaponType.Bullet)
                                    {
                                        var renders = prefab.GetComponentsInChildren<MeshRenderer>();
                                        if (renders != null)
                                        {
                                            for (int j = 0; j < renders.Length; ++j)
                                            {
                                                renders[j].enabled = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // A socket entry is added even when neither load produced a model, so
                        // _listSocket and _listWeaponModel can differ in length.
                        WeaponSocket weaponsocket = new WeaponSocket();
                        weaponsocket.Socket = transform;
                        // The optional eff_fire_01 child, when present, becomes the spawn point
                        // and flash parent in Fire instead of the socket itself.
                        weaponsocket.Eff_Fire = Utility.SearchHierarchyForTransform(transform, "eff_fire_01");
                        _listSocket.Add(weaponsocket);
                        // The type is stored at the same index as its socket. Fire matches 1 or 0
                        // against it to pick the right or left side.
                        _listSocketType.Add(_weaponBaseGroupData.SocketTypes[i]);
                    }
                }
            }
        }


        // *****************************************************************
        /// @brief  무기 오브젝트를 제거한다.
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
        private void DetachModel() {
            // Hands every attached model back through ReturnObject. The list itself is not cleared
            // here; AttachModel clears it before the next attach.
            for(int i = 0; i < _listWeaponModel.Count; ++i)
            {
                ResourceManager.ReturnObject(_listWeaponModel[i]);
            }
        }

        // *****************************************************************
        /// @brief  리소스를 해제한다.
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
        public void Release() {
            // Only the models are returned. Sounds, the AutofireCalculation object and pooled
            // projectiles are not touched by this call.
            DetachModel();
        }


        // *****************************************************************
        /// @brief  무기 초기화
        /// @date (2013/07/29)
        /// @return void
        // *****************************************************************
        public void Init() {
            // unit 정보
            _Unit = _parentObj.GetComponent<Unit>();
            // The Unit is read from the parent object. Its team is cached for projectiles and for
            // choosing enemies in auto-fire.
            _teamEnum = _Unit.teamEnum;
            // Resets the fire, auto-fire and reload flags and timers, so calling Init again stops
            // any burst or reload in progress.
            _bFire = false;
            _bAutoFire = false;
            _bReload = false;
            _fRapidFireTime = 0f;
            _fTriggerTime = 0f;
            _fReloadTime = 0f;

            // Without a weapon row nothing further is set up, and _ammoData and the magazine keep
            // their earlier values.
            if (_weaponBaseData == null) {
                Debug.LogError("_weaponBaseData 정보가 없습니다.");
                return;
            }
            // 아군 탄약셋(아군 탄약 디테일 정보는 이벤트에서 가져오기 바랍니다.)
            AmmoManager AmmoManagerData = Singleton<TableManager>.instance.ammomanager;
            // Ammo row for the weapon's ammo set index. The preload below and every projectile in
            // Fire use its resource path.
            _ammoData = AmmoManagerData.FindIndex(_weaponBaseData._iAmmoSetIndex);
            // 자동 발사 체크
            if (_weaponBaseData._eFireType == EFireType.AutoFire) {
                _autoFireValueData = Singleton<TableManager>.instance.autoFireValueTable.Find(_weaponBaseData._iAutoFireValueIndex);
                _turretMoveBaseData = Singleton<TableManager>.instance.turretMoveBaseTable.Find(_weaponBaseData._iTurretMoveIndex);
                // The helper GameObject is created once per Weapon and reused across later Init
                // calls.
                if (calcObj == null) {
                    calcObj = new GameObject();
                    calcObj.name = "AutofireCalculation";
                }
                // Adds one stored pitch/yaw pair per model. UpdateAutoFire only reads and writes
                // index 0.
                for (int i = 0; i < _listWeaponModel.Count; ++i) {
                    _listAutoFireRot.Add(new Vector2());
                }
            }
            // 탄 Max 갯수 보다 재로딩해야하는 갯수
            var poolData = Singleton<ResourceManager>.instance.GetData(_ammoData._strResourcePath);
			if (poolData != null) {
                if ((_preLoadCount - poolData.GetPoolList().Count) > 0) {
				    Singleton<ResourceManager>.instance.PreloadResource(_ammoData._strResourcePath, _preLoadCount - poolData.GetPoolList().Count);
                }
			}
            else {
				Singleton<ResourceManager>.instance.PreloadResource(_ammoData._strResourcePath, _preLoadCount);
			}
            // Must run after _Unit is set and before the magazine fill at the end, because
            // ammoTotalCount includes the bonus computed here.
            UpgradeAddValue();
            // player 기체 진동효과 테이블 검색
            _vibElem = Singleton<TableManager>.instance.airCraftVibrationEffect.Find(_weaponBaseData._VR_PlayerUnitVibrateIndex);
            // 카메라 효과 검색
            CameraEffectElem cameraEffect = Singleton<TableManager>.instance.cameramanager.FindIndex(_weaponBaseData._CameraEffectIndex);
            if (cameraEffect != null) {
                // 카메라 흔들림 효과 검색
                _shakeElem = Singleton<TableManager>.instance.camerashakemanager.FindIndex(cameraEffect.ShakeId);
            }
            // Starts with a full magazine that includes the upgrade and item bonuses.
            _iCurAmmoCount = ammoTotalCount;
        }

        private void InitSound()
        {
            // Each SoundList entry is loaded once here, and Fire later plays these sources by
            // index.
            _soundCount = _weaponBaseData.SoundList.Count;
            if (_soundCount > 0)
            {
                _soundSource = new SoundSource[_soundCount];
                for(int i = 0; i < _soundCount; i++)
                {
                    _soundSource[i] = Singleton<SoundManager>.instance.Load(_weaponBaseData.SoundList[i]);
                    // Fire sounds are flagged dontReturn; the SoundList2 sources loaded below are
                    // not.
                    _soundSource[i].dontReturn = true;
                }
            }
            // Clears any old loop handle so the next looping sound starts from a fresh handle.
            _curFireSound = null;

            // SoundList2 holds the release sounds that HoldFire chooses from.
            _soundCount2 = _weaponBaseData.SoundList2.Count;
            if(_soundCount2 > 0)
            {
                _soundSource2 = new SoundSource[_soundCount2];
                for (int i = 0; i < _soundCount2; i++)
                {
                    _soundSource2[i] = Singleton<SoundManager>.instance.Load(_weaponBaseData.SoundList2[i]);
                }
            }
        }

        private void ReleaseSound()
        {
            if (_soundSource != null)
            {
                for (int i = 0; i < _soundCount; i++)
                {
                    _soundSource[i] = Singleton<SoundManager>.instance.Load(_weaponBaseData.SoundList[i]);
                    _soundSource[i].dontReturn = true;
                }
            }
            if (_soundSource2 != null)
            {
                for (int i = 0; i < _soundCount2; i++)
                {
                    _soundSource2[i] = Singleton<SoundManager>.instance.Load(_weaponBaseData.SoundList2[i]);
                    _soundSource[i].dontReturn = true;
                }
            }
            // Clears both sound handles and zeroes the counts. With zero counts, Fire and HoldFire
            // skip their random sound picks.
            _holdFireSound = null;
            _curFireSound = null;

            _soundCount = 0;
            _soundCount2 = 0;
        }


        // 플레이어 업그레이드 추가 수치
        private void UpgradeAddValue() {
            // Reset first, so ammoTotalCount below returns only the base count while the upgrade
            // bonus is computed.
            AmmoTotalCount_addValue = 0;
            if (_Unit == null) {
                return;
            }

            // 출격할 unit index
            UnitElem userUnitInfo = Singleton<UserData>.instance.Unit.Find(_Unit.UnitIndex);
            if (userUnitInfo == null) {
                return;
            }

            PlayerUnitUpgradeData playerUnitUpgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(userUnitInfo.UpgradeIndex);
            // An upgrade index of 0 adds nothing even if a row is found. For example, a base of
            // 100 and a table value of 5000 add 50.
            if (playerUnitUpgradeData != null && userUnitInfo.UpgradeIndex > 0) {
                // The table value is divided by 10000 as a fraction before multiplying, and 20000
                // doubles the base count.
                AmmoTotalCount_addValue = (int)(ammoTotalCount * (playerUnitUpgradeData.AmmoTotalCount_addValue / 10000.0f));
            }

	        // Each active campaign item with effect 22 adds a percentage of ammoTotalCount as it
	        // stands, which already includes the upgrade and earlier items. A base of 100, an
	        // upgrade bonus of 50 and an item value of 10 give (100 + 50) * 0.1 = 15, for a total
	        // bonus of 65. Item indexes missing from the table are logged and skipped.
	        int _cacheCount = Singleton<CampaignManager>.instance._activeItemIndex.Count;
	        for (int i = 0; i < _cacheCount; i++) {
		        ItemBaseData itemBaseData = Singleton<TableManager>.instance.itemBaseTable.Find(Singleton<CampaignManager>.instance._activeItemIndex[i]);
                if (itemBaseData != null)
                {
                    if (itemBaseData.ItemEffect == 22)
                    { // 2등급 포격 아이템 효과
                        AmmoTotalCount_addValue += (int)(ammoTotalCount * (itemBaseData.ItemEffectValue / 100.0f));
                    }
                }
                else
                    Debug.LogError("Weapon::UpgradeAddValue : " + Singleton<CampaignManager>.instance._activeItemIndex[i] + " 가 없습니다");


	        }
        }

        // 모델의 각도 수정
        // 방향 이상의 부분.
        public void UpdateAngle() {
            // Turns every model to face along the current camera's forward direction, then limits
            // its local yaw. Models are left as they are when GetCamera returns null.
            for (int i = 0; i < _listWeaponModel.Count; ++i) {
                GameObject prefab = _listWeaponModel[i];
                if (prefab != null) {
                    // 카메라와 같은 방향의 각도를 보도록
                    Camera camera = CameraManager._Instance.CurrentCamera.GetCamera();
                    if (camera != null) {
                        Transform prefab_transform = prefab.transform;
                        var fLookRotation = Quaternion.LookRotation(camera.transform.forward);
                        prefab_transform.rotation = fLookRotation;
                        // 기존 정보 복사
                        Vector3 vLookRotationEuler = prefab_transform.localEulerAngles;
                        // DeltaAngle gives the signed turn from the local yaw to 90. Yaws within
                        // 90 degrees of it (0 to 180) stay, and others snap to the nearer end. A
                        // local yaw of 350 gives 90 - 350 + 360 = 100, so it becomes 0; a yaw of
                        // 200 gives -110, so it becomes 180.
                        float fLookDeltaAngle = Mathf.DeltaAngle(vLookRotationEuler.y, 90.0f);
                        if (fLookDeltaAngle > 90.0f) {
                            vLookRotationEuler.y = 0.0f;
                        }
                        else if (fLookDeltaAngle < -90.0f) {
                            vLookRotationEuler.y = 180.0f;
                        }
                        prefab_transform.localEulerAngles = vLookRotationEuler;
                    }
                }
            }
        }


        /// <summary>
        /// Auto TargetingEnter 시 타겟 리스트를 갱신한다.
        /// </summary>
        void UpdateAutoFireEnemyUnitList() {
            // Rebuilt from scratch on each call from the enemies of this weapon's team, measured
            // from the first socket. No sockets or no enemies leave the list empty.
            _listAutoFireEnemyUnit.Clear();
            List<Unit> listEnemyUnits = Singleton<UnitManager>.instance.GetEnemyList(_teamEnum);
            if (listEnemyUnits.Count > 0 && _listSocket.Count > 0) {
                Transform transform = _listSocket[0].Socket;
                for (int i = 0, max = listEnemyUnits.Count; i < max; ++i) {
                    // Skips null, dead, inactive or disabled units.
                    if (listEnemyUnits[i] == null || listEnemyUnits[i].death || listEnemyUnits[i].cachedGameObject.activeSelf == false || listEnemyUnits[i].isActiveAndEnabled == false) {
                        continue;
                    }
                    float fDistance = Vector3.Distance(listEnemyUnits[i].BoundWorldCenterPos, transform.position);
                    // Keeps units strictly inside the ring between AutoFireRangeExRadius and
                    // AutoFireRangeRadius, and within AutoFireRangeDegree of the first socket's
                    // forward direction.
                    if (_autoFireValueData.AutoFireRangeRadius > fDistance && fDistance > _autoFireValueData.AutoFireRangeExRadius) {
                        Vector3 distance = listEnemyUnits[i].BoundWorldCenterPos - transform.position;
                        distance.Normalize();
                        float fAngle = Vector3.Angle(transform.forward, distance);
                        if (fAngle < _autoFireValueData.AutoFireRangeDegree && listEnemyUnits[i] != null && listEnemyUnits[i].death == false) {
                            AutoFireEnemyUnit child = new AutoFireEnemyUnit();
                            child._unit = listEnemyUnits[i];
                            child._fDistance = fDistance;
                            _listAutoFireEnemyUnit.Add(child);
                        }
                    }
                }
            }
            // 선별 하기 위해 sort 후 max 값에 안넘는 수치정도 count 변경 후 세팅
            if (_listAutoFireEnemyUnit.Count > 0) {
                switch (_autoFireValueData.AutoFireTargetOrder) {
                case 10:
                case 11:
                    _listAutoFireEnemyUnit.Sort(AutoFireEnemyUnit.DistanceCompare);
                    break;
                case 20:
                case 21:
                    _listAutoFireEnemyUnit.Sort(AutoFireEnemyUnit.MaxHpCompare);
                    break;
                case 30:
                case 31:
                    _listAutoFireEnemyUnit.Sort(AutoFireEnemyUnit.MinHpCompare);
                    break;
                }
            }
        }

        // 모델의 각도 수정
        // 방향 이상의 부분.
        public void UpdateAutoFire() {
            // Returns at once for weapons whose fire type is not AutoFire, so Update can call it
            // for every weapon.
            if (_weaponBaseData._eFireType != EFireType.AutoFire) {
                return;
            }
            // 자동 타게팅 리스트 갱신이 필요한지 체크하여 갱신한다.
            if (_autoFireValueData != null) {
                // Orders 10, 20 and 30 keep the list while it holds more units than
                // AutoFireTargetCountLimit and every unit is alive and in range; at or below the
                // limit, the list is rebuilt every frame. Orders 11, 21 and 31 rebuild it every
                // frame, and other orders never refresh it here.
                switch (_autoFireValueData.AutoFireTargetOrder) {
                case 10:
                case 20:
                case 30:
                    Transform transform_Socket0 = _listSocket[0].Socket;
                    bool IsNeedListRefresh = false;
                    if (_listAutoFireEnemyUnit.Count > 0 && _listAutoFireEnemyUnit.Count > _autoFireValueData.AutoFireTargetCountLimit) {
                        // 제한갯수에 도달, 거리 체크만
                        for (int i = 0; i < _listAutoFireEnemyUnit.Count; ++i) {
                            if (_listAutoFireEnemyUnit[i]._unit == null) {
                                IsNeedListRefresh = true;
                                break;
                            }
                            if (_listAutoFireEnemyUnit[i]._unit.death) {
                                IsNeedListRefresh = true;
                                break;
                            }
                            float fDistance = Vector3.Distance(_listAutoFireEnemyUnit[i]._unit.BoundWorldCenterPos, transform_Socket0.position);
                            // This test is the negation of the selection test, so a unit exactly
                            // on a radius is kept. The angle is not rechecked, so a kept unit may
                            // be outside the firing cone.
                            if (_autoFireValueData.AutoFireRangeRadius < fDistance || fDistance < _autoFireValueData.AutoFireRangeExRadius) {
                                IsNeedListRefresh = true;
                                break;
                            }
                        }
                        if (IsNeedListRefresh) {
                            UpdateAutoFireEnemyUnitList();
                        }
                    }
                    else {
                        UpdateAutoFireEnemyUnitList();
                    }
                    break;
                case 11:
                case 21:
                case 31:
                    UpdateAutoFireEnemyUnitList();
                    break;
                }
            }
            // Set only when this frame calls OnFire. The end of the method uses it to detect that
            // auto firing has stopped.
            bool IsAutoMode = false;
            // enemy list 검색
            if (_listAutoFireEnemyUnit.Count > 0 && _listWeaponModel.Count > 0) {
                WeaponSocket socket = _listSocket[0];
                Vector3 distance_vector = _listAutoFireEnemyUnit[0]._unit.BoundWorldCenterPos - socket.Socket.position;
                distance_vector.Normalize();
                // The helper object is placed at the first socket and faces its forward.
                // InverseTransformDirection then turns the world direction to the target into the
                // socket's local frame.
                calcObj.transform.localRotation = Quaternion.LookRotation(socket.Socket.forward);
                calcObj.transform.localPosition = socket.Socket.position;

                Vector3 fLookRotationEuler = calcObj.transform.InverseTransformDirection(distance_vector);
                fLookRotationEuler.Normalize();
                Quaternion fLookRotation = Quaternion.LookRotation(fLookRotationEuler);
                fLookRotationEuler = fLookRotation.eulerAngles;
                // Euler angles come back between 0 and 360. Values above 90 are shifted down by
                // 360 so turns to one side read as negative; for example, 350 becomes -10.
                if (fLookRotationEuler.x > 90.0f) {
                    fLookRotationEuler.x -= 360.0f;
                }
                if (fLookRotationEuler.y > 90.0f) {
                    fLookRotationEuler.y -= 360.0f;
                }

                if (_turretMoveBaseData != null)
                {
                    // The desired yaw is clamped to plus or minus MaxHorizontalAngle, and the
                    // pitch to the range from -MaxPositiveVerticalAngle to
                    // MaxNegativeVerticalAngle.
                    fLookRotationEuler.y = Mathf.Clamp(fLookRotationEuler.y, -_turretMoveBaseData.MaxHorizontalAngle, _turretMoveBaseData.MaxHorizontalAngle);
                    fLookRotationEuler.x = Mathf.Clamp(fLookRotationEuler.x, -_turretMoveBaseData.MaxPositiveVerticalAngle, _turretMoveBaseData.MaxNegativeVerticalAngle);
                    // only main weapon
                    Vector2 vRotEuler = _listAutoFireRot[0];
                    if (fLookRotationEuler.x > vRotEuler.x) {
                        vRotEuler.x += (_turretMoveBaseData.VerticalAngularVelocity*Time.deltaTime);
                    }
                    else if (fLookRotationEuler.x < vRotEuler.x) {
                        vRotEuler.x -= (_turretMoveBaseData.VerticalAngularVelocity*Time.deltaTime);
                    }
                    // Only pitch is clamped again after stepping; yaw follows the already clamped
                    // target.
                    vRotEuler.x = Mathf.Clamp(vRotEuler.x, -_turretMoveBaseData.MaxPositiveVerticalAngle, _turretMoveBaseData.MaxNegativeVerticalAngle);

                    if (fLookRotationEuler.y > vRotEuler.y) {
                        vRotEuler.y += (_turretMoveBaseData.HorizontalAngularVelocity*Time.deltaTime);
                    }
                    else if (fLookRotationEuler.y < vRotEuler.y) {
                        vRotEuler.y -= (_turretMoveBaseData.HorizontalAngularVelocity*Time.deltaTime);
                    }
                    fLookRotationEuler.y = Mathf.Clamp(vRotEuler.x, -_turretMoveBaseData.HorizontalAngularVelocity, _turretMoveBaseData.HorizontalAngularVelocity);
                    // The stepped angles must be written back because Vector2 is a value type and
                    // vRotEuler is a copy of the list element.
                    _listAutoFireRot[0] = vRotEuler;
                    // only main weapon
                    Quaternion fOriginLookRotation = _listWeaponModel[0].transform.localRotation;
                    // The first model eases 10 percent of the way toward the stepped angles each
                    // frame, so it trails the stored value.
                    _listWeaponModel[0].transform.localRotation = Quaternion.Lerp(fOriginLookRotation, Quaternion.Euler(vRotEuler.x, vRotEuler.y, 0.0f), 0.1f);
                    // check main weapon
                    int check_point = _listAutoFireEnemyUnit.Count;
					if (check_point > 0 ) {
                        // fire
                        _listAutoFireEnemyTrnasform.Clear();
                        for (int i = 0; i < _listAutoFireEnemyUnit.Count; ++i) {
                            _listAutoFireEnemyTrnasform.Add(_listAutoFireEnemyUnit[i]._unit.transform);
                        }
                        // This overload sets _bAutoFire and makes _listTarget refer to
                        // _listAutoFireEnemyTrnasform, which is cleared and refilled here each
                        // frame.
                        OnFire(distance_vector, _listAutoFireEnemyTrnasform);
                        IsAutoMode = true;
                    }
                }
                else
                {
                    // Without turret data the model is not turned. It fires only while the target
                    // lies within AutoFireRangeDegree of the first socket's forward direction.
                    float fAngle = Vector3.Angle(distance_vector, _listSocket[0].Socket.forward);
                    if (fAngle < _autoFireValueData.AutoFireRangeDegree) {
                        // fire
                        _listAutoFireEnemyTrnasform.Clear();
                        for (int i = 0; i < _listAutoFireEnemyUnit.Count; ++i) {
                            _listAutoFireEnemyTrnasform.Add(_listAutoFireEnemyUnit[i]._unit.transform);
                        }
                        OnFire(distance_vector, _listAutoFireEnemyTrnasform);
                        IsAutoMode = true;
                    }
                }
            }
            // When auto firing was active and no shot was requested this frame, HoldFire stops the
            // loop sound and plays a release sound once.
            if (_bAutoFire && IsAutoMode == false) {
                _bAutoFire = false;
                HoldFire();
            }
        }

        // *****************************************************************
        /// @brief  update
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
		public void Update() {
			// 게임이 멈춘 경우에는 더 이상 업데이트 하지 않는다.
            if (TSingleton<GameEnviroment>.instance.isPauseGame == true) {
                // A pause freezes every timer, including reload, burst trigger and rapid-fire
                // cooldown.
                return;
            }
            // auto fire check
            UpdateAutoFire();

			// 발사중이다.
			if (_bFire == true) {	
				// 예고시간
				_fTriggerTime += Time.deltaTime;
				// Continues a burst started by FirstFire. After each _fTriggerTimeInterval, Fire
				// sends the next trigger until _iTriggerCountOneInput is reached. No ammo check is
				// made here.
				if (_fTriggerTime >= _weaponBaseData._fTriggerTimeInterval) {
					// 발사!
					Fire();
				}
			}

			// 재장전
			UpdateReload();
	
			// 연사 시간 카운트
			if (_fRapidFireTime > 0.0f) {
				// The rapid-fire cooldown counts down and is clamped at zero, because FirstFire
				// only accepts a new input when it equals exactly 0.
				_fRapidFireTime -= Time.deltaTime;
				if (_fRapidFireTime < 0.0f) {
					_fRapidFireTime = 0.0f;
				}
			}

			// FX Time 엘리먼트
			_fFXElapsedTime += Time.deltaTime;
		}

        // *****************************************************************
        /// @brief  update reload
        /// @date (2014/05/23)
        /// @return void
        // *****************************************************************
		private void UpdateReload() {
			// 특정 조건에 따른 재장전
			// 0 : 제한 탄약량을 모두 사용시
			if (_weaponBaseData._eReloadCondition == EReloadCondition.Empty) {
				// Empty condition: reloading starts once the magazine is at or below zero and the
				// weapon has a capacity.
				if (_iCurAmmoCount <= 0 && ammoTotalCount != 0) {
					_bReload = true;
				}
			} 
            // 1 : 버튼 손을 뗏을 경우	
			else if (_weaponBaseData._eReloadCondition == EReloadCondition.Release) {
				// Release condition: reloading starts whenever the magazine is below capacity.
				// Since Fire clears _bReload on every trigger, the refill runs between shots.
				if (_iCurAmmoCount < ammoTotalCount) {
					_bReload = true;
				}
			}

			// 재장전
			if (_bReload == true) {
				// First _fReloadTime waits out _fReloadCoolTime, then one round is added each
				// ReloadSpeedTime. With a 1 s cooldown, 0.25 s per round and an empty 8-round
				// magazine, the refill takes about 1 + 8 * 0.25 = 3 s at frame granularity.
				_fReloadTime += Time.deltaTime;
				if (_fReloadTime >= _weaponBaseData._fReloadCoolTime) {
					_fReloadSpeedElapsedTime += Time.deltaTime;
					if (_fReloadSpeedElapsedTime >= ReloadSpeedTime) {
						++_iCurAmmoCount;
                        // Fire does not reset _fReloadSpeedElapsedTime, so partial progress toward
                        // the next round carries over an interrupted reload.
                        _fReloadSpeedElapsedTime = 0.0f;
						// The magazine stops at capacity and the reload ends.
						if (_iCurAmmoCount >= ammoTotalCount) {
							_iCurAmmoCount = ammoTotalCount;
							_bReload = false;
						}
					}
				}
			}
		}


		// *****************************************************************
		/// @date (2014/05/23)
		/// @return void
		// *****************************************************************
		// 발사
		private void Fire() {
			// 발사각
			float fAngle = 360f / _weaponBaseData._iAmmoCountOneTrigger;

            // sound play
            // single play
            if (_weaponBaseData.SoundPlayType == 1 && _weaponBaseData.SoundList != null && _soundCount > 0)
            {
                // SoundPlayType 1 plays a random one-shot sound on every trigger. Any other type
                // starts one random looping sound on the first trigger, guarded by _IsSoundPlay,
                // and HoldFire stops it.
                int index = UnityEngine.Random.Range(0, _soundCount);
                Singleton<SoundManager>.instance.Play(_soundSource[index], EAudioGroup.PlayerWeaponFire);
            }
            // loop play
            else if(_IsSoundPlay == false && _weaponBaseData.SoundList != null && _soundCount > 0)
            {
                _IsSoundPlay = true;
                int index = UnityEngine.Random.Range(0, _soundCount);
                _curFireSound = Singleton<SoundManager>.instance.Play(_soundSource[index], EAudioGroup.PlayerWeaponFire, true);
            }


            //발사
			for (int i = 0; i < _weaponBaseData._iAmmoCountOneTrigger; ++i) {
				// prefab
				GameObject projectile = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_ammoData._strResourcePath);
                // projctile constructor 생성자
                Projectile _projectile = ProjectileFactory.CreateProjectile(projectile, _weaponBaseData, _teamEnum);
				// 좌우방향을 알기위해서 사용
				float fYaw = _listSocket[0].Socket.rotation.eulerAngles.y;
				Vector3 vLookat = Vector3.forward;
				Quaternion lookRotateForward = Quaternion.Euler(-30.0f, fYaw + (fAngle * i), 0.0f);
				vLookat = lookRotateForward * vLookat;

				// 비행기 정보
				Vector3 vPos = Vector3.zero;
				Vector3 vLightPos = Vector3.zero;
				Transform soketTransForm = null;
				Transform eff_fireTransForm = null;
				// soket 정보

				if (_listSocket.Count == 1) {	
					// With a single socket, that socket is the spawn point for every round.
					vPos = _listSocket[0].Socket.position;
					vLightPos = _listSocket[0].Socket.position;
					soketTransForm = _listSocket[0].Socket;
					eff_fireTransForm = _listSocket[0].Eff_Fire;
				}
				else {
					// 오른쪽부터 발사
					int iTypeIndex = 0;
					// With several sockets, _bSocketRight selects the first socket of type 1,
					// otherwise the first of type 0. If no socket has that type, vPos stays at
					// Vector3.zero and no parent is chosen.
					if (_bSocketRight == true) {
						iTypeIndex = 1;
					}
					if (_weaponBaseGroupData != null) {
						for (int j = 0, max = _listSocketType.Count; j < max; ++j) {
							if (_listSocketType[j] == iTypeIndex) {
								vPos = _listSocket[j].Socket.position;
								vLightPos = _listSocket[j].Socket.position;
								soketTransForm = _listSocket[j].Socket;
								eff_fireTransForm = _listSocket[j].Eff_Fire;
								break;
							}
						}
					}
				}

				// fire
				if (eff_fireTransForm != null) {
					// A muzzle child found by AttachModel replaces the socket as spawn point and
					// flash parent.
					vLightPos = eff_fireTransForm.position;
					soketTransForm = eff_fireTransForm;
					vPos = vLightPos;
				}
				Transform targetTransform = null;
				// Order 0 aims every round at the first target. Other orders rotate through the
				// targets by trigger count, so with 3 targets, triggers 0, 1, 2, 3 aim at 0, 1, 2,
				// 0. All rounds of one trigger share a target, because _iTriggerFire rises only
				// after the loop.
				if (_listTarget.Count > 0) {
					//타켓 어택 오더 순으로 공격하는 코드
					if (_weaponBaseData._iAutoTargetAttackOrder == 0) {
						// 우선순위 타케팅을 한다.
						targetTransform = _listTarget[0];
					}
					else {
						// 자동조준미사일을 쏠때 하나의 타켓만 바라볼때 문제 수정
						if (_listTarget.Count >= 2) {
							int index = (_iTriggerFire % _listTarget.Count);
							targetTransform = _listTarget[index];
						}
						else {
							targetTransform = _listTarget[0];
						}
					}
				}
                // Process guide
                // Update guide system 
                float fGuideDistance = 0.0f; 
                // Guided ammo gets the radar part's missile range bonus, taken from the PvP
                // current user or from the gunship depending on the stage type.
                if (_ammoData._eGuideSystemType == EGuideSystemType.Guide)
                {
                    PartsSystem partsysteam = null;
                    if (Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
                    {
                        if (Singleton<PvPStageManager>.instance._curUser != null)
                        {
                            partsysteam = Singleton<PvPStageManager>.instance._curUser.GetComponent<PartsSystem>();
                        }
                    }
                    else
                    {
                        if (GameManager.instance._gunshipObject != null)
                        {
                            partsysteam = GameManager.instance._gunshipObject.GetComponent<PartsSystem>();
                        }
                    }
                    if (partsysteam != null && partsysteam._radarParts != null)
                    {
                        fGuideDistance = partsysteam._radarParts._radarData._iMissileRangeAddValue;
                    }
                }
                // add detection range of a unit
                if (_Unit != null)
                {
                    // Adds the ammo's effective range plus the unit's fractional bonus, truncated
                    // to an integer. A range of 1000 with a bonus of 0.15 gives 1000 + 150 = 1150.
                    float fAddValue = _Unit._AddEffectiveRange.GetValue();
                    float fEffectiveRange = _ammoData._fEffectiveRange + (int)(_ammoData._fEffectiveRange * fAddValue);
                    fGuideDistance += fEffectiveRange;
                }

                // Only the target-position OnFire overload sets _vTargetPos, so the other
                // overloads reuse the last value, which is zero until then.
                _projectile.TargetPos = _vTargetPos;
				// Ammo with _bFx shows its effect on every round. Otherwise at most one round per
				// _fFXTime shows it, timed by _fFXElapsedTime, which Update advances.
				if (_ammoData._bFx) {
					_projectile.ShowFX();
				}
				else {
					if (_fFXElapsedTime > _ammoData._fFXTime) {
						_projectile.ShowFX();
						_fFXElapsedTime = 0.0f;
					}
				}
                // Read on each round, so a change to AddDamageValue applies from the next
                // projectile.
                int iDamageValue = AddDamageValue;
                if (_Unit.IsHighPower) {
                    // High power raises the bonus for this shot only.
                    iDamageValue = 99999999;
                }
				// Flares leave along their spread direction; every other weapon type uses _vDir
				// from the OnFire call.
				if (_weaponBaseData._eWeaponType != EWeaponType.Flare) {
					_projectile.OnFire(_weaponBaseData, _ammoData, _Unit, vPos, _vDir, _bSocketRight, fGuideDistance, iDamageValue, targetTransform);
				}
				else {
					_projectile.OnFire(_weaponBaseData, _ammoData, _Unit, vPos, vLookat, _bSocketRight, fGuideDistance, iDamageValue, targetTransform);
				}

				// Sides alternate after every round, not every trigger, so with two rounds per
				// trigger one leaves from each side.
				if (_listSocket.Count > 1) {
					_bSocketRight = !_bSocketRight;
				}

				// 이펙트
				GameObject fireEffObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_weaponBaseData._strEffect);
				if (fireEffObj != null) {
					Transform ftr = fireEffObj.transform;
					ftr.SetParent(soketTransForm);
					ftr.position = vLightPos;
					// On the GearVR and Daydream platforms outside Special stages, the flash takes
					// the main camera's local rotation. Everywhere else it uses an identity local
					// rotation.
					if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream) {
						if (Singleton<CampaignManager>.instance.StageType != EStageType.Special) {
							// vr - raandom eff rotation
							ftr.localRotation = UnityEngine.Camera.main.transform.localRotation;
						}
						else {
							ftr.localRotation = Quaternion.Euler(Vector3.zero);
						}
					}
					else {
						ftr.localRotation = Quaternion.Euler(Vector3.zero);
					}

					Singleton<ParticleManager>.instance.Add(fireEffObj);
				}
			}

			// 발사 횟수 1증가
			++_iTriggerFire;

			// 예고시간 0으로
			_fTriggerTime = 0.0f;

			// 발사 대기
			_fRapidFireTime = _weaponBaseData._fFireTimeInterval;

			// 99501 FIX CODE
			if (_iTriggerFire >= _weaponBaseData._iTriggerCountOneInput) {
				// One input fires _iTriggerCountOneInput triggers. With 3, FirstFire sends the
				// first and Update the next two, then _bFire turns off. Ammo is only reduced in
				// FirstFire, so the whole burst costs one round.
				_bFire = false;
			}
			else {
				_bFire = true;
			}
			// Each trigger cancels a running reload and restarts its cooldown.
			_bReload = false;
			_fReloadTime = 0;

			// 진동처리
            if (_weaponBaseData._VibrationIndex != 0) {
                // Device vibration plays whenever the weapon row names a nonzero vibration index.
                Singleton<VibrationMgr>.instance.Vibrate(_weaponBaseData._VibrationIndex);
    		}

            // VR
            if (Framework.instance._platform == Framework.Platform.GearVR
                || Framework.instance._platform == Framework.Platform.Daydream)
             {
                 // 우주선 조종자인 경우만 vr 진동효과 샐행
                 if ((int)_Unit.controlType == 0)
                 {
                     // On VR, only a unit whose control type is 0 vibrates the current player's
                     // controller. Other platforms instead play the camera shake that Init found.
                     User _user = GameManager.instance.GetCurPlayer();
                     if (_vibElem != null) {
                         _user.movement.StartVibration(_vibElem.Time, _vibElem.Intensity, _vibElem.Decay);
                     }
                 }
             }

             // 스테레오카메라 진동 효과
             else {
                if (CameraManager._Instance.CurrentCamera != null) {
                    if (_shakeElem != null) {
	                   CameraManager._Instance.CurrentCamera.PlayEffect(_shakeElem.ShakeIndex);
                    }
	            }
             }
		}


		// *****************************************************************
		/// @brief struch	  first call fire method
		/// @date			 (2014/05/23)
		/// @return			void
		// *****************************************************************
		private void FirstFire() {
			bool bFireCheck = false;
			// Manual reload weapons may fire during a reload, while others wait for it to end.
			// Both types need no burst running and a rapid-fire cooldown of exactly zero.
			if (_weaponBaseData._eReloadType == EReloadType.Manual) {
				// 수동 재장전 체크
				if (!_bFire && _fRapidFireTime == 0.0f) {
					bFireCheck = true;
				}
			}
			else {
				// 자동 재장전 체크
				if (!_bFire && !_bReload && _fRapidFireTime == 0.0f) {
					bFireCheck = true;
				}
			}
			// 발사
			if (bFireCheck == true) {
				// 자동 재장전을 하지않으려면 탄창이 없는경우 불가.
				if ((ammoTotalCount != 0 && _iCurAmmoCount > 0) || ammoTotalCount == 0) {
					// Fires when rounds remain, or when capacity is zero, which means no limit.
					// The trigger counters reset so the burst starts over.
					_iTriggerFire = 0;
					_fTriggerTime = 0;
					Fire();
					// Infinite skips the decrement, so the magazine never empties.
					if (Infinite == false) {
						DecreaseAmmoCount();
					}
				}
			}
		}


		// *****************************************************************
		/// @brief struch	  decrease ammo count 
		/// @date			 (2014/05/23)
		/// @return			void
		// *****************************************************************
		private void DecreaseAmmoCount() {
			// 탄창
			if (ammoTotalCount == 0) {
				// Weapons without a capacity never count rounds down.
				return;
			}
            if (_iCurAmmoCount > 0) {
                --_iCurAmmoCount;
            }
            // fire + out of ammo
            if (curammocount == 0)
            {
                // Emptying the magazine stops the loop sound and plays the sound set by
                // SetHoldFireSound.
                HoldFire(true);
            }
		}


		// *****************************************************************
		/// @date (2014/05/23)
		/// @return void
		// *****************************************************************
		public void OnFire()	{
			// parent foward
            Vector3 vDir = _parentObj.transform.forward;
			// The shot direction is the parent's forward, or the model's forward when exactly one
			// model is attached. This overload clears the targets, so rounds fly without one.
			if (_listWeaponModel.Count == 1) {
				GameObject model = _listWeaponModel[0];
				vDir = model.transform.forward;
			}
			_vDir = vDir;
			_listTarget.Clear();
			FirstFire();
		}


		// *****************************************************************
		/// @brief struch	  fire
		/// @date			  (2014/05/23)
		/// @return			void
		// *****************************************************************
		public void OnFire(List<Transform> listTarget) {
			// parent foward
            Vector3 vDir = _parentObj.transform.forward;
			if (_listWeaponModel.Count == 1) {
				GameObject model = _listWeaponModel[0];
				vDir = model.transform.forward;
			}
			_vDir = vDir;
			// _listTarget now refers to the caller's list, not a copy, so a later Clear from
			// another overload empties that list too.
			_listTarget = listTarget;
			FirstFire();
		}


		// *****************************************************************
		/// @brief struch	  fire
		/// @date			  (2014/05/23)
		/// @return			void
		// *****************************************************************
		public void OnFire(Vector3 vDir) {
			// Normalized so every projectile receives a unit direction.
			vDir.Normalize();
			_vDir = vDir;

			_listTarget.Clear();
			FirstFire();
		}

		// *****************************************************************
		/// @brief struch	  fire
		/// @date			  (2014/05/23)
		/// @return			void
		// *****************************************************************
		public void OnFire(Vector3 vDir, List<Transform> listTarget) {
			vDir.Normalize();
			_vDir = vDir;
			_listTarget = listTarget;
			// Marks auto firing so that UpdateAutoFire, which uses this overload, can call
			// HoldFire once the shots stop.
			_bAutoFire = true;

			FirstFire();
		}

		// *****************************************************************
		/// @brief struch	  fire
		/// @date			  (2014/05/23)
		/// @return			void
		// *****************************************************************
		public void OnFire(Vector3 vDir, Dictionary<int, AutoTargetData> dicAutoTargetData) {
			vDir.Normalize();
			_vDir = vDir;
			_listTarget.Clear();
			// In both branches a target counts only when its Deltatime exceeds
			// _fGuideSystemStartTime. Guided air-to-ship missiles also require a light or heavy
			// naval ship. Targets are added in dictionary enumeration order, which decides which
			// one Fire treats as first.
			if (_weaponBaseData._eWeaponType == EWeaponType.MissileAirToShip && _ammoData._eGuideSystemType == EGuideSystemType.Guide) {
				// missile airtoship
				Dictionary<int, AutoTargetData>.Enumerator enumerator1 = dicAutoTargetData.GetEnumerator();
				while (enumerator1.MoveNext()) {
					switch(enumerator1.Current.Value.Target.UnitType) {
					case EUnitType.LightNavalShip:
					case EUnitType.HeavyNavalShip:
						if (enumerator1.Current.Value.Deltatime > _weaponBaseData._fGuideSystemStartTime) {
							_listTarget.Add(enumerator1.Current.Value.Target.transform);
						}
						break;
					default:
						break;
					}
				}
			}
			else {
                Dictionary<int, AutoTargetData>.Enumerator enumerator2 = dicAutoTargetData.GetEnumerator();
                while (enumerator2.MoveNext()) {
					if (enumerator2.Current.Value.Deltatime > _weaponBaseData._fGuideSystemStartTime) {
						_listTarget.Add(enumerator2.Current.Value.Target.transform);
					}
				}
			}
			FirstFire();
		}


		// *****************************************************************
		/// @brief struch	  fire
		/// @date			  (2014/05/23)
		/// @return			void
		// *****************************************************************
		public void OnFire(Vector3 vDir, Vector3 vTargetPos, Dictionary<int, AutoTargetData> dicAutoTargetData) {
			// Stores the aim point for Fire before delegating. It stays set for later shots.
			_vTargetPos = vTargetPos;
			OnFire(vDir, dicAutoTargetData);
		}

		// *****************************************************************
		/// @brief static	 compare
		/// @date			  (2014/08/28)
		/// @return			void
		// *****************************************************************
		public static int Compare(Weapon src, Weapon dest) {
			int iComp = 0;
			// Orders weapons by the value of their weapon type enum, for use as a sort comparison.
			// A src without a weapon row compares equal to anything, while a src with a row reads
			// dest's row.
			if (src._weaponBaseData != null) {
				if (src._weaponBaseData._eWeaponType > dest._weaponBaseData._eWeaponType) {
					iComp = 1;
				}
				else if (src._weaponBaseData._eWeaponType < dest._weaponBaseData._eWeaponType) {
					iComp = -1;
				}
			}
			return iComp;
		}

        // *****************************************************************
        /// @brief struch   업글에 의한 탄약 추가
        // *****************************************************************
        public int UpgradeAmmoCount() {
            // Bonus rounds computed by UpgradeAddValue during Init.
            return AmmoTotalCount_addValue;
        }

        public void HoldFire(bool isNoAmmo = false)
        {
            // Stops the looping fire sound if one is playing.
            if(_IsSoundPlay)
            {
                if(_curFireSound != null)
                {
                    _curFireSound.Stop();
                    _curFireSound = null;
                }
                _IsSoundPlay = false;
            }
            SoundSource src = null;
            // Out of ammo plays the sound from SetHoldFireSound, which is null by default.
            // Otherwise a random SoundList2 sound plays, if there is one.
            if(isNoAmmo == true)
                src = _holdFireSound;
            else if (_soundCount2 > 0)
            {
                int index = UnityEngine.Random.Range(0, _soundCount2);
                src = _soundSource2[index];
            }
            if (src != null)
            {
                Singleton<SoundManager>.instance.Play(src, EAudioGroup.PlayerWeaponFire);
            }
        }

        /// <summary>
        /// 설정값만큼 탄약을 충전한다(count가 -1이면 최대치까지 충전, count가 개체의 최대치보다 크면 최대치로 충전.)
        /// </summary>
        public void ChargeAmmo(int count = -1) {
            int chargeAmount = count;
            // Only a negative count is replaced by full capacity. Any other count, including zero
            // or one above capacity, is stored as given.
            if (chargeAmount < 0) chargeAmount = ammoTotalCount;
            _iCurAmmoCount = chargeAmount;
        }

        public void SetHoldFireSound(SoundSource src)
        {
            // HoldFire(true) plays this sound when DecreaseAmmoCount empties the magazine.
            _holdFireSound = src;
        }

        #endregion
    }
}
