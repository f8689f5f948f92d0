/*
 * Builds and drives the player unit's weapon list. Start loads weapons from the unit's base weapon
 * groups (tutorial and Special stages) or from the inventory's equipped weapons, attaching
 * optional hold-fire sounds. It then hands the sorted list to the command manager and, outside
 * GearVR and Daydream, to the weapon button UI. Each frame Update ticks every weapon, and on
 * GearVR and Daydream it fires from the button flags set by WeaponButton. OnFireWeapon is the
 * public per-weapon firing entry. GetFirePoint supplies the aim point for both paths.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TELRATO
{
    public class WeaponManager : MonoBehaviour
    {
        [HideInInspector]
        public GameObject _parentObject;

        [HideInInspector]
        public User _user;


        /// <summary>
        /// Filled only on the base-loadout path; entry i pairs with _aBaseEquipWeaponIndex[i].
        /// </summary>
        List<WeaponBaseGroupData> _listWeaponBaseGroupData = new List<WeaponBaseGroupData>();

        /// <summary>
        /// For each group, the first weapon index it lists, or 0 when it lists none.
        /// </summary>
        int[] _aBaseEquipWeaponIndex;
        
        /// <summary>
        /// Re-sorted by Weapon.Compare after every add; the button slot used by WeaponButton and
        /// WeaponFire is a position in this list.
        /// </summary>
        public List<Weapon> _listWeapon = new List<Weapon>();

        string _strUnitName = string.Empty;

        /// <summary>
        /// Current and previous-frame button states for slots 0 to 4; comparing the two detects the
        /// press edge that single-shot weapons need.
        /// </summary>
        bool[] _abButton = new bool[5];
        bool[] _abOldButton = new bool[5];

        /// <summary>
        /// When set, OnFireWeapon skips bullet and rocket weapons; other weapon types still fire.
        /// </summary>
        public bool _fireLimit;

        //발사시 붙일 사운드 링크
        [Header("[HoldFire Sound]")]
        public GameObject BulletSound;

        public GameObject RocketSound;

        public GameObject MissileSound;

        private AutoTargetCalculate _AutoTargetCalculate;
        
        /// <summary>
        /// Shared by all instances and built by the first Awake: every layer bit is set except the
        /// listed layers, so the VR aim raycast ignores them. A value of zero marks the mask as not
        /// built yet.
        /// </summary>
        static int _iVRLayerMask = 0;
        void Awake()
        {
            if (_iVRLayerMask == 0)
            {
                _iVRLayerMask = ~((1 << LayerMask.NameToLayer("Boundary")) |
                                  (1 << LayerMask.NameToLayer("Player")) |
                                  (1 << LayerMask.NameToLayer("UnitAlly")) |
                                  (1 << LayerMask.NameToLayer("VR UI Radar")) |
                                  (1 << LayerMask.NameToLayer("VR UI Weapon")) |
                                  (1 << LayerMask.NameToLayer("VR UI HUD")) |
                                  (1 << LayerMask.NameToLayer("MissionArea")) |
                                  (1 << LayerMask.NameToLayer("TransparentFX")) |
                                  (1 << LayerMask.NameToLayer("UI Raycast")) |
                                  (1 << LayerMask.NameToLayer("UI SystemMsg")) |
                                  (1 << LayerMask.NameToLayer("DamageSphere")));
            }
            _parentObject = gameObject;
            InitButton();
        }

        void InitButton()
        {
            for (int i = 0; i < _abButton.Length; ++i)
            {
                _abButton[i] = false;
                _abOldButton[i] = false;
            }
        }
        void Start()
        {
            _user = gameObject.GetComponent<User>();
            // Without player unit data, no weapon is built, but the empty list is still registered
            // and sent to the UI below.
            if (GameManager.Player.playerUnitData != null)
            {
                _strUnitName = Singleton<TableManager>.instance.language.GetLanguage(GameManager.Player.playerUnitData.UnitName);
                // Tutorial stages always use the base loadout; other stages go through
                // SetWeaponEquip, which also uses the base loadout for Special stages.
                if(GameManager.instance.StageType == EStageType.Tutorial)                
                    SetWeaponBaseAll(GameManager.Player.playerUnitData);                
                else
                    SetWeaponEquip();

                _AutoTargetCalculate = GameManager.Player.GetComponent<AutoTargetCalculate>();
            }

            switch (CampaignManager.instance.StageType)
            {
                // In PvP only the manager's current user registers its list, so another user's
                // WeaponManager cannot replace the command manager's weapons.
                case EStageType.PVP:
                    {
                        if(PvPStageManager.instance != null && PvPStageManager.instance._curUser != null &&
                            PvPStageManager.instance._curUser == _user)
                        {
                            CommandManager.instance.SetWeaponList(_listWeapon);
                        }
                    }
                    break;
                default:
                    {
                        CommandManager.instance.SetWeaponList(_listWeapon);
                    }
                    break;
            }
            ResetUIWeaponData();
        }

        // 무기 정보 UI를 갱신
        void ResetUIWeaponData()
        {
            // 기어에서는 샷버튼이 없어서 이 정보를 사용하지 않는다.
            switch(Framework.instance._platform)
            {
                case Framework.Platform.GearVR:
                case Framework.Platform.Daydream:
                    break;
                default:
                    if (null != InGameUI.instance && null != InGameUI.gunshipWeaponButtonUI)
                    {
                        InGameUI.gunshipWeaponButtonUI.SetWeapon(_listWeapon);
                    }
                    break;
            }
        }

        /// <summary>
        /// Equips one weapon per base group. SetWeaponBaseGroupIndex must run first, because
        /// SetWeaponBaseEquipList sizes its array from the group list that call fills.
        /// </summary>
        void SetWeaponBaseAll(PlayerUnitData playerUnitData)
        {
            SetWeaponBaseGroupIndex(playerUnitData);
            
            SetWeaponBaseEquipList();

            for (int i = 0; i < _listWeaponBaseGroupData.Count; ++i)
                SetWeapon(_listWeaponBaseGroupData[i].WeaponBaseGroupIndex, _aBaseEquipWeaponIndex[i]);
        }

        void SetWeaponEquip()
        {
            switch (CampaignManager.instance.StageType)
            {
                case EStageType.Special:
                    SetWeaponBaseAll(GameManager.Player.playerUnitData);
                    break;
                default:
                    // Equips each weapon attached to the first inventory unit item with this
                    // user's unit index; if no such item exists, nothing is equipped.
                    UnitElem unitElem = InventoryManager.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, _user.UnitIndex);
                    if(unitElem != null)
                    {
                        List<WeaponElem> listWeaponElem = InventoryManager.instance.GetEquipWeaponList(unitElem.ItemSN);
                        for (int i = 0; i < listWeaponElem.Count; i++)
                        {
                            SetWeapon(listWeaponElem[i].WeaponBaseGroupIndex, listWeaponElem[i].ItemIndex);
                        }
                    }                    
                    break;
            }
        }

        /// <summary>
        /// Equipping into a group that already holds a weapon first releases and drops the first
        /// such weapon found. The new weapon is then built, given the sound for its type, added and
        /// the list re-sorted.
        /// </summary>
        void SetWeapon(int iWeaponBaseGroupIndex, int iWeaponIndex)
        {
            Weapon _wepon = FindEquipWeapon(iWeaponBaseGroupIndex);

            if (_wepon != null)
            {
                _wepon.Release();
                _listWeapon.Remove(_wepon);
            }
            
            Weapon _weapon = new Weapon();            
            _weapon.Initialize(_parentObject, iWeaponBaseGroupIndex, iWeaponIndex, _strUnitName);

            // Weapon types other than Bullet, Rocket and MissileAirToGround get no hold-fire
            // sound, nor does a type whose sound object is unassigned; the null sound is still
            // passed to the weapon.
            WeaponBaseData weaponbasedata = Singleton<TableManager>.instance.weaponbasetable.FindIndex(iWeaponIndex);
            SoundSource holdfireSound = null;
            switch (weaponbasedata._eWeaponType)
            {
                case EWeaponType.Bullet:
                    if (null != BulletSound)
                    {
                        holdfireSound = Singleton<SoundManager>.instance.Load(BulletSound.name);
                    }
                    break;
                case EWeaponType.Rocket:
                    if (null != RocketSound)
                    {
                        holdfireSound = Singleton<SoundManager>.instance.Load(RocketSound.name);
                    }
                    break;
                case EWeaponType.MissileAirToGround:
                    if (null != MissileSound)
                    {
                        holdfireSound = Singleton<SoundManager>.instance.Load(MissileSound.name);
                    }
                    break;
            }

            if (null != holdfireSound)
            {
                holdfireSound.dontReturn = true;
            }
            _weapon.SetHoldFireSound(holdfireSound);

            _listWeapon.Add(_weapon);
            // Sorting after each add keeps list positions, and so button slots, in Weapon.Compare
            // order rather than equip order.
            _listWeapon.Sort(Weapon.Compare);

            // Weapons with name index 0 send no events; the others log "unit:weapon name" to both
            // event sinks.
            if (weaponbasedata._iNameStringIndex != 0)
            {
                AnalysisController.instance.LogEvent("equipped asset", "weapon equipped", 
                    _strUnitName + ":" + Singleton<TableManager>.instance.language.GetLanguage(weaponbasedata._iNameStringIndex), 1);
                CampaignManager.LogEventExtension("campaignPlayWeaponEquip",
                     _strUnitName + ":" + Singleton<TableManager>.instance.language.GetLanguage(weaponbasedata._iNameStringIndex), 1);
            }
        }



        /// <summary>
        /// Returns the first weapon in list order with that base group, or null when none matches.
        /// </summary>
        Weapon FindEquipWeapon(int iWeaponBaseGroupIndex)
        {
            Weapon ret = null;
            List<Weapon> list = _listWeapon.Where(x => x._iWeaponBaseGroupIndex == iWeaponBaseGroupIndex).ToList();
            if (list.Count > 0) ret = list[0];
            return ret;
        }

        void SetWeaponBaseGroupIndex(PlayerUnitData playerUnitData)
        {
            _listWeaponBaseGroupData = playerUnitData.GetWeaponBaseGroupDataList();
        }

        void SetWeaponBaseEquipList()
        {
            // For example, groups listing [12, 13], [] and [20] give {12, 0, 20}.
            _aBaseEquipWeaponIndex = new int[_listWeaponBaseGroupData.Count];

            for (int i = 0; i < _listWeaponBaseGroupData.Count; ++i)
            {
                _aBaseEquipWeaponIndex[i] = 0;

                if (_listWeaponBaseGroupData[i].WeaponIndexs.Count > 0)
                    _aBaseEquipWeaponIndex[i] = _listWeaponBaseGroupData[i].WeaponIndexs[0];
            }
        }

        /// <summary>
        /// A non-zero auto-target count limit marks an auto-targeting weapon. Both this method and
        /// FindAutoWeapon scan in list order, so FindAutoWeapon returns the first such weapon in
        /// sort order.
        /// </summary>
        public bool FindAutoWeaponEquip()
        {
            for (int i = 0; i < _listWeapon.Count; ++i)
                if (0 != _listWeapon[i].weaponbasedata._iAutoTargetCountLimit) return true;
            return false;
        }

        public Weapon FindAutoWeapon()
        {
            for (int i = 0; i < _listWeapon.Count; ++i)
                if (0 != _listWeapon[i].weaponbasedata._iAutoTargetCountLimit) return _listWeapon[i];
            return null;
        }

        /// <summary>
        /// Returns the first weapon of the given type in sorted order, or null.
        /// </summary>
        public Weapon GetWeaponTypeToWeapon(EWeaponType type)
        {
            foreach (Weapon weapon in _listWeapon)
            {
                if(weapon.weaponbasedata._eWeaponType == type)
                {
                    return weapon;
                }
            }
            return null;
        }
        
        void LateUpdate()
        {
            // Angle updates run only on Special stages, after every Update of the frame.
            if (CampaignManager.instance.StageType == EStageType.Special)
            {
                for (int i = 0; i < _listWeapon.Count; i++)
                {
                    _listWeapon[i].UpdateAngle();
                }
            }
        } // End LateUpdate()

        void Update()
        {
            // While paused, weapons are not ticked and the button history is not advanced. A
            // button held across the pause therefore stays held, and a press made during the pause
            // fires as a new single shot on resume.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
            
            for (int i = 0; i < _listWeapon.Count; ++i)
                _listWeapon[i].Update();
            
            // Gaze platforms fire from the held button state here; every platform updates the
            // old-state copy, and on others firing happens elsewhere.
            if(Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                // Firing must come before UpdateButton: single-shot weapons compare this frame's
                // state with last frame's copy, which UpdateButton then overwrites.
                UpdateWeaponFire();
                UpdateButton();
            }
            else
            {
                UpdateButton();
            }
        }

        void UpdateButton()
        {
            for (int i = 0; i < _abButton.Length; ++i)
            {
                _abOldButton[i] = _abButton[i];
            }
        }

        public void WeaponButton(int iIndex, bool bButton)
        {
            // This only records the state, which the next gaze-platform Update reads; iIndex must
            // be 0 to 4.
            _abButton[iIndex] = bButton;
        }


        // 버튼 입력에 의한 무기 발사 호출
        void UpdateWeaponFire()
        {
            // Slot i fires the weapon at list position i.
            for (int i = 0; i < _listWeapon.Count; i++)
            {
                WeaponFire(i);
            }
        }

        void WeaponFire(int iIndex)
        {
            if (_abButton[iIndex] == true)
            {
                Vector3 vFirePoint = GetFirePoint();

                if (_listWeapon.Count <= iIndex)
                {
                    return;
                }

                // SingleShot fires only on the frame the button goes from up to down. RapidFire
                // fires on every Update while the button is held. Other input types do nothing
                // here.
                switch (_listWeapon[iIndex].weaponbasedata._eFireInputType)
                {
                    case EFireInputType.SingleShot:
                        if (_abButton[iIndex] == true && _abOldButton[iIndex] == false)
                        {
                            if (_listWeapon.Count <= iIndex) return;
                            if (_listWeapon[iIndex] == null)
                                return;

                            WeaponFireButton(iIndex, vFirePoint, _AutoTargetCalculate.AutoTargetDataList);
                        }
                        break;
                    case EFireInputType.RapidFire:
                        if (_listWeapon.Count <= iIndex) return;
                        if (_listWeapon[iIndex] == null)
                            return;

                        if (_abButton[iIndex] == true)
                        {
                            WeaponFireButton(iIndex, vFirePoint, _AutoTargetCalculate.AutoTargetDataList);
                        }
                        break;
                }
            }
        }

        // 타겟팅 버튼이 없을 경우 사용.
        // 개개의 무기 발사 호출
        public void OnFireWeapon( Weapon _weapon )
        {
            // 총알과 로켓이 아닌경우 무조건 발사 시킨다.
            if (_weapon != null &&
                (_weapon.weaponbasedata._eWeaponType == EWeaponType.Bullet ||
                 _weapon.weaponbasedata._eWeaponType == EWeaponType.Rocket ))
            {   // 연사 제한이 걸린 경우 발사 처리를 하지 않는다.
                if (_fireLimit)
                    return;
            }

            // VR 모드일 때 조준점 연산을 적용하기 위함인 코드.
            Vector3 vFirePoint = GetFirePoint();

            // The direction runs from one muzzle socket to the aim point. A single socket uses
            // socket 0; with two or more, _bSocketRight picks socket 0 and otherwise socket 1. It
            // is not normalized: a socket at the origin and an aim point at (0,0,500) give
            // (0,0,500). With no socket or a null one, the direction stays zero.
            Vector3 vDir = Vector3.zero;

            if ( _weapon._listSocket.Count == 1  )
            {
                if (_weapon._listSocket[0] != null)
                {
                    vDir = vFirePoint - _weapon._listSocket[0].Socket.position;
                }
            }
            else if ( _weapon._listSocket.Count > 1 )
            {
                if ( _weapon._bSocketRight )
                {
                    if (_weapon._listSocket[0] != null )
                    {
                        vDir = vFirePoint - _weapon._listSocket[0].Socket.position;    
                    }
                }
                else
                {
                    if (_weapon._listSocket[1] != null)
                    {
                        vDir = vFirePoint - _weapon._listSocket[1].Socket.position;
                    }
                }
            }
            // This overload gets only the direction and the auto-target data, not the aim point.
            _weapon.OnFire(vDir, _AutoTargetCalculate.AutoTargetDataList);
        }

        void WeaponFireButton(int iIndex, Vector3 vFirePoint, Dictionary<int, AutoTargetData> dicAutoTargetData)
        {
            Weapon _weapon = _listWeapon[iIndex];

            // Socket choice matches OnFireWeapon, but the aim point itself is also passed to
            // OnFire.
            Vector3 vDir = Vector3.zero;

            if (_weapon._listSocket.Count == 1)
            {
                if (_weapon._listSocket[0] != null)
                    vDir = vFirePoint - _weapon._listSocket[0].Socket.position;
            }
            else if (_weapon._listSocket.Count > 1 )
            {
                if (_weapon._bSocketRight)
                {
                    if (_weapon._listSocket[0] != null)
                        vDir = vFirePoint - _weapon._listSocket[0].Socket.position;
                }
                else
                {
                    if (_weapon._listSocket[1] != null)
                        vDir = vFirePoint - _weapon._listSocket[1].Socket.position;
                }
            }
            
            _weapon.OnFire(vDir, vFirePoint, dicAutoTargetData);
        }

        /// <summary>
        /// VR모드를 대비해 발사 방향을 구하는 함수
        /// </summary>
        /// <returns></returns>
        public Vector3 GetFirePoint()
        {
            // Stays zero when not in VR mode and no crosshair UI exists.
            Vector3 vFirePoint = Vector3.zero;
            
            if (UIManager.instance.IsVRMode())  // 기어 플랫폼일 경우
            {
                Vector3 vCameraPosition = Vector3.zero;
                Vector3 vCameraFowardDirection = Vector3.forward;

                Transform cameraTransform = CameraManager._Instance._Camera.transform;
                if (cameraTransform != null)
                {
                    vCameraPosition = cameraTransform.position;
                    vCameraFowardDirection = cameraTransform.forward;
                }

                // The default aim is 500 units straight ahead: a camera at (0,10,0) facing +Z
                // gives (0,10,500). A raycast hit within that range replaces it.
                vFirePoint = vCameraPosition + (vCameraFowardDirection * 500.0f);

                // 카메라 뷰 위치에서 카메라가 바라보는 방향을 향해 레이케스트 히트 처리를 하여 최종 조준점을 구한다.
                Ray inputRay = new Ray(vCameraPosition, vCameraFowardDirection);
                RaycastHit hit;
                // The mask keeps the ray from stopping on the player, allies, boundaries, UI and
                // the other excluded layers.
                if (Physics.Raycast(inputRay, out hit, 500.0f, _iVRLayerMask))
                {
                    vFirePoint = hit.point;
                }
            }
            else if (InGameUI.crosshairUI != null)  // WVGA or Glass
            {
                vFirePoint = InGameUI.crosshairUI._vWorldCrosshairPos;
            }
            return vFirePoint;
        }


        /// <summary>
        /// Applies HoldFire(false) to every weapon; HoldFire below does the same for one weapon and
        /// ignores null.
        /// </summary>
        public void AllWeaponsHoldFire()
        {
            int iCount = _listWeapon.Count;
            for (int i = 0; i < iCount; ++i)
            {
                _listWeapon[i].HoldFire(false);
            }
        }

        public void HoldFire(Weapon weapon)
        {
            if (null != weapon)
                weapon.HoldFire(false);            
        }

        /// <summary>
        /// Only weapons equipped at the time of the call get the flag; weapons equipped later do
        /// not.
        /// </summary>
        public void SetInfinite(bool infinite)
        {
            int iCount = _listWeapon.Count;
            for (int i = 0; i < iCount; ++i)
            { 
                _listWeapon[i].Infinite = infinite;
            }
        }
    }   // End WeaponManager
}
