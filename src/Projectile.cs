using System;
using System.Collections.Generic;
using UnityEngine;
using TELRATO.SmallTask;

namespace TELRATO
{

    /*******************************************************************/
    // 기본 발사체 클래스
    /*******************************************************************/
    public class Projectile : MonoBehaviour
    {
        public WeaponBaseData _weaponBaseData = new WeaponBaseData();
        public AmmoData _ammoData = new AmmoData();

        private ParticleController _particleController = null;
        
        private List<MeshRenderer> _listMeshRenderer = new List<MeshRenderer>();

        protected ProjectileManager _projectileMgr = null;
        protected Unit _parentUnit = null;
        private string _strUnitName = string.Empty;
        
        private bool _bDeath = false;
        protected float _fDeathTime = 0f;
        protected int _iParentInstanceID = 0;
        protected EProjectileType _projectileType = EProjectileType.Bullet;

        protected Vector3 _vDirection = Vector3.forward;
        protected Vector3 _vOldPos = Vector3.zero;
        protected float _fAccumulateDistance = 0f;
        protected float _fVelocity = 0f;
        protected float _fVelocityGravity = 0f;
        protected ECollisionAttributeKind _eCollisionAttributeKind = ECollisionAttributeKind.None;
        protected float _fCollisionRange = -1f;
        protected bool _bGravity = false;
        [HideInInspector] public Transform Target = null;
        public Vector3 TargetPos { get; set; }

        public Guide _Guide { get; set; }

        public int parentInstanceID
        {
            get
            {
                return _iParentInstanceID;
            }
            set
            {
                _iParentInstanceID = value;
            }
        }

        protected float _fTime = 0f;
        
        protected int _iPropelStep = 0;
        protected float _fAmmoPropelTime = 0f;
        protected List<AmmoPropelValueData> _listAmmoPropelValueData = new List<AmmoPropelValueData>();
        protected List<float> _listCatmulLength = new List<float>();
        protected List<CatmullPoint> _listCatmullPoint = new List<CatmullPoint>();
        protected float _fCatmullLength = 0f;
        protected float _fCurCatmullLength = 0f;
        protected Vector3 _vStartPos = new Vector3();
        protected Quaternion _qStartRot = new Quaternion();
        protected bool _bSocketRight = true;
        private float _fAddEffectiveRange = 0.0f;
        private int _iAddDamageValue = 0;

        private TargetManagerData _targetManagerData = null;
        private bool _bGuideAccuracy = false;
        protected Vector3 _vGuideAccuracy = new Vector3();
        protected Unit _targetUnit = null;
        protected Projectile _targetProj = null;

        protected Vector3 _vBasePos = new Vector3();
        protected Vector3 _vBaseOldPos = new Vector3();
        protected Quaternion _qBaseRot = new Quaternion();

        protected float _fCurRadius = 0f;
        protected float _fRotZ = 0f;

        protected float _fVerticalSpeed = 0f;
        protected float _fHorizontalSpeed = 0f;
        [HideInInspector] public Vector3 _vXZDir = new Vector3();
        [HideInInspector] public bool _bWater = false;

        protected List<Task> _listTask = new List<Task>();

        protected CallbackAddExplosionEffect _addExplosionEffect = null;
        protected List<object> _addExplosionEffectFactors = null;

        protected bool _showFX = false;

        [HideInInspector] public bool _isFriendlyFire = false;
        
        [HideInInspector]
        public Transform transform = null;

        private int _waterLayer = 0;
        private int _terrainLayer = 0;
        private int _playerLayer = 0;

        protected virtual void Awake()
        {
            transform = GetComponent<Transform>();
            GetComponentsInChildren(_listMeshRenderer);
            _particleController = GetComponent<ParticleController>();

            _waterLayer = LayerMask.NameToLayer("Water");
            _terrainLayer = LayerMask.NameToLayer("Terrain");
            _playerLayer = LayerMask.NameToLayer("Player");
        }

        public void ResetEffect(bool bSetLifeTime = false)
        {
            if (_particleController != null)
            {
                _particleController.Init(bSetLifeTime);
                _particleController.Play();
            }
        }

        public void Reset()
        {
            ResetEffect();

            _parentUnit = null;
            _strUnitName = string.Empty;

            death = false;
            _fDeathTime = 0f;
            SetMeshVisible(true);

            _projectileType = EProjectileType.Bullet;
	        _vDirection = Vector3.forward;
            _vOldPos = Vector3.zero;
            _fAccumulateDistance = 0f;
            _fVelocity = 0f;
            _fVelocityGravity = 0f;
            _eCollisionAttributeKind = ECollisionAttributeKind.None;
            _fCollisionRange = -1f;
            _bGravity = false;
            Target = null;
            _fTime = 0f;
            _listAmmoPropelValueData.Clear();
            _fAmmoPropelTime = 0f;
            _iPropelStep = 0;
            _listCatmulLength.Clear();
            _listCatmullPoint.Clear();
            _fCatmullLength = 0f;
            _fCurCatmullLength = 0f;
            _vStartPos = Vector3.zero;
            _qStartRot = Quaternion.identity;
            _bSocketRight = true;
            _fAddEffectiveRange = 0;
            _iAddDamageValue = 0;
            _targetManagerData = null;
            _bGuideAccuracy = false;
            _vGuideAccuracy = Vector3.zero;
            _targetUnit = null;
            _targetProj = null;

            _vBasePos = new Vector3();
            _vBaseOldPos = new Vector3();
            _qBaseRot = new Quaternion();

            _fCurRadius = 0f;
            _fRotZ = 0f;

            _fVerticalSpeed = 0f;
            _fHorizontalSpeed = 0f;
            if (_Guide != null)
            {
                _Guide.Reset();
            }
            _vXZDir = Vector3.zero;
            _bWater = false;

            _listTask.Clear();
            if (_projectileMgr == null)
            {
                _projectileMgr = ProjectileManager.instance;
            }
        }

        public void SetMeshVisible(bool bVisible)
        {
            for (int iCnt = 0; iCnt < _listMeshRenderer.Count; ++iCnt)
            {
                _listMeshRenderer[iCnt].enabled = bVisible;
            }
        }

        public void SetTarget(Transform target)
        {
			if (_targetUnit != null)
			{
				_targetUnit.ReleaseTargetAlert(_weaponBaseData._eWeaponType);
			}

            _targetUnit = null;
            _targetProj = null;

            Target = target;
            if (Target != null)
            {
                _targetUnit = Target.GetComponentInParent<Unit>();
                _targetProj = Target.GetComponentInParent<Projectile>();
            }
        }

        public virtual void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit, Transform muzzle, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            OnFire(weaponBaseData, ammoData, parentUnit, muzzle.position, vDir, bSocketRight, fAddEffectiveRange, iAddDamageValue, target);
        }

        public virtual void OnFire(WeaponBaseData weaponBaseData, AmmoData ammoData, Unit parentUnit, Vector3 vPos, Vector3 vDir, bool bSocketRight, float fAddEffectiveRange, int iAddDamageValue, Transform target = null)
        {
            ParticleManager.instance.Add(_particleController);

            _parentUnit = parentUnit;
            if (_parentUnit != null)
            {
                _strUnitName = _parentUnit.name;

                _team = _parentUnit.teamEnum;
                _iParentInstanceID = _parentUnit.GetInstanceID();
            }

            _bSocketRight = bSocketRight;

            _fAddEffectiveRange = fAddEffectiveRange;
            _iAddDamageValue = iAddDamageValue;

            _weaponBaseData = weaponBaseData;
            _ammoData = ammoData;

            if (_weaponBaseData._eWeaponType == EWeaponType.Flare)
            {
                _projectileType = EProjectileType.Flare;

                Vector3 vXZ = new Vector3(vDir.x, 0f, vDir.z);
                vXZ.Normalize();
                float angle = Vector3.Angle(vDir, vXZ);      // 수직 사이각
                float fRadian = angle * Mathf.Deg2Rad;
                
                _fVerticalSpeed = _ammoData._fLaunchMaxVelocity * Mathf.Sin(fRadian);
                _fHorizontalSpeed = _ammoData._fLaunchMaxVelocity * Mathf.Cos(fRadian);

                _vXZDir = vDir;
                _vXZDir.y = 0f;
            }
            else if (_weaponBaseData._eWeaponType == EWeaponType.MissileAirToShip)
            {
                _projectileType = EProjectileType.AntiShip;
            }

            SetTarget(target);

            if (_targetUnit != null)
            {
                _targetUnit.TargetingAlert(_parentUnit, _weaponBaseData._eWeaponType);
            }

            if(ammoData._eGuideSystemType == EGuideSystemType.Guide)
            {
                _listAmmoPropelValueData = _ammoData.GetAmmoPropelValueDataList();
                _listCatmullPoint = Singleton<TableManager>.instance.ammoPropelValueTable.GetCatmullPointList(_ammoData._listAmmoPropelValueIndex, out _listCatmulLength);
                _fCatmullLength = Singleton<TableManager>.instance.ammoPropelValueTable.GetCatmullLength(_listCatmullPoint);

                _vStartPos = vPos;
                _qStartRot = Quaternion.LookRotation(vDir);
                
                if (_targetUnit != null)
                {
                    _targetManagerData = Singleton<TableManager>.instance.targetManagerGroupTable.Find(_weaponBaseData._iTargetManagerGroupIndex, (int)_targetUnit.UnitType, _targetUnit.UnitIndex);   // iTargetType, iTargetIndex
                }
            }

            SetPosition(vPos);
            SetDirection(vDir);

            if(_projectileType == EProjectileType.Bullet)
            {
                _fVelocity = _ammoData._fLaunchMaxVelocity;
            }

            PreCollisionCheck();
        }

        protected virtual void PreCollisionCheck()
        {
            if (_projectileType == EProjectileType.Bullet && _ammoData._eGuideSystemType == EGuideSystemType.NoGuide)
            {
                int iLayerMask = _projectileMgr.GetLayerMask(ProjectileManager.ELayerType.PreCollisionCheck);
                Ray ray = new Ray(_vOldPos, _vDirection);

                int iShortIndex = 0;
                float fShortDistance = 0f;
                int count = 0;
                RaycastHit[] rayCastHits = GetRaycastAllShortDistance(ray, _ammoData._fEffectiveRange, iLayerMask, out iShortIndex, out fShortDistance, out count);
                if (count > 0)
                {
                    if (rayCastHits[iShortIndex].collider.gameObject.layer == _waterLayer)
                    {
                        _eCollisionAttributeKind = ECollisionAttributeKind.Water;
                    }
                    else if(rayCastHits[iShortIndex].collider.gameObject.layer == _terrainLayer)
                    {
                        _eCollisionAttributeKind = ECollisionAttributeKind.Terrain;
                    }
                    else
                    {
                        _eCollisionAttributeKind = ECollisionAttributeKind.Object;
                    }

                    _fCollisionRange = fShortDistance - 1f;
                }
            }
        }

        protected RaycastHit[] GetRaycastAllShortDistance(Ray ray, float fEffectiveRange, int iLayerMask, out int iShortIndex, out float fShortDistance, out int count)
        {
            int iIndex = 0;
            float fDistance = fEffectiveRange;

            count = Physics.RaycastNonAlloc(ray, aRaycastHit, fEffectiveRange, iLayerMask);
            if (count > 0)
            {
                for (int iCnt = 0; iCnt < count; ++iCnt)
                {
                    if (aRaycastHit[iCnt].collider.gameObject.layer == _playerLayer)
                    {
                        continue;
                    }

                    if (aRaycastHit[iCnt].distance < fDistance)
                    {
                        iIndex = iCnt;
                        fDistance = aRaycastHit[iCnt].distance;
                    }
                }
            }

            // rayCastHits에서 가까운 타겟 iIndex
            iShortIndex = iIndex;
            fShortDistance = fDistance;

            return aRaycastHit;
        }

        private RaycastHit[] aRaycastHit = new RaycastHit[20];

        protected bool Raycast(Ray ray, out RaycastHit rayCastHit, float fEffectiveRange, int iLayerMask)
        {
            bool bHit = false;

            if (Physics.Raycast(ray, out rayCastHit, fEffectiveRange, iLayerMask))
            {
                if (rayCastHit.collider as CharacterController == null)
                {
                    bHit = true;
                }
            }

            return bHit;
        }

        public virtual void SetPosition(Vector3 vNewPos)
        {
            transform.position = vNewPos;
            _vOldPos = vNewPos;
            _vBasePos = vNewPos;
            _vBaseOldPos = _vBasePos;
        }

        public virtual void SetDirection(Vector3 vDir)
        {
            vDir.Normalize();

            if (_ammoData._listAmmoPropelValueIndex[0] == 0)
            {
                _vDirection = Utility.ShakeRandomVector(vDir, _ammoData._fDamageAccuracy, _ammoData._fDamageAccuracy);
            }
            else
            {
                _vDirection = vDir;
            }

            if(_projectileType == EProjectileType.AntiShip)
            {
                _vXZDir = _vDirection;
                _vXZDir.y = 0f;
                _vXZDir.Normalize();

                Quaternion rot = Quaternion.LookRotation(_vXZDir);
                transform.rotation = rot;
                _qBaseRot = rot;
            }
            else
            {
                Quaternion rot = Quaternion.LookRotation(_vDirection); 
                transform.rotation = rot;
                _qBaseRot = rot;
            }
        }

        protected virtual void FixedUpdate()
        {
			UpdateEffectiveRange();
            UpdateOtherCollision();

            _vBaseOldPos = _vBasePos;
            _vOldPos = transform.position;
        }

        protected void UpdateGuideAccuracy()
        {
            if (_bGuideAccuracy == false)
            {
                if (Target != null)
                {
                    float fDist = Vector3.Distance(transform.position, Target.position);
                    if (fDist < _ammoData._fAmmoSeekerRadius)
                    {
                        int iMask = 0;
                        if(_targetManagerData != null)
                        {
                            iMask = _targetManagerData._iGuideAccuracy;
                        }
                        
                        int iX = UnityEngine.Random.Range(0, iMask);
                        int iY = UnityEngine.Random.Range(0, iMask);
                        int iZ = UnityEngine.Random.Range(0, iMask);

                        if (iX <= _ammoData._iGuideOnMaxValue && iY <= _ammoData._iGuideOnMaxValue && iZ <= _ammoData._iGuideOnMaxValue)
                        {
                            _vGuideAccuracy.x = iX;
                            _vGuideAccuracy.y = iY;
                            _vGuideAccuracy.z = iZ;
                        }
                        else
                        {
                            // 가이드 실패
                            Target = null;
                        }

                        _bGuideAccuracy = true;
                    }
                }
            }
        }

        protected void UpdateAmmoSeeker()
        {
            if (_ammoData._eAmmoSeekerTargetOrder == EAmmoSeekerTargetOrder.Flare)
            {
                List<Projectile> listFlare = null;
                listFlare = _projectileMgr.GetEnemyFlareList(_team);
                if (listFlare != null)
                {
                    int iCount = listFlare.Count;
                    for (int iCnt = 0; iCnt < iCount; ++iCnt)
                    {
                        Vector3 vDist = listFlare[iCnt].transform.position - transform.position;
                        float fDist = vDist.magnitude;
                        vDist.Normalize();

                        if (_ammoData._fAmmoSeekerRadius > fDist && fDist > _ammoData._fAmmoSeekerExRadius)
                        {
                            float fSeekerAngleCos = Vector3.Dot(_vDirection, vDist);
                            float fSeekerAngle = Mathf.Acos(fSeekerAngleCos) * Mathf.Rad2Deg;

                            if (fSeekerAngle < _ammoData._fAmmoSeekerAngle)
                            {
                                Target = listFlare[iCnt].transform;
                                break;
                            }
                        }
                    }
                }

            }
        }

        protected virtual void UpdateEffectiveRange()
        {
            if (_projectileType == EProjectileType.Bullet && _ammoData._eGuideSystemType == EGuideSystemType.NoGuide && _fCollisionRange > 0f)
            {
                if (_fCollisionRange <= _fAccumulateDistance)
                {
                    switch (_eCollisionAttributeKind)
                    {
                        case ECollisionAttributeKind.Terrain:
                            {
                                string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strTerrainSound : _ammoData._strTerrainSound2;
                                PlayFX(_ammoData._strExplosionEffect, strSound, EAudioGroup.PlayerEnvHit, transform.position);
                            }
                            break;
                        case ECollisionAttributeKind.Water:
                            {
                                string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strWaterSound : _ammoData._strWaterSound2;
                                PlayFX(_ammoData._strWaterExplosionEffect, strSound, EAudioGroup.PlayerEnvHit, transform.position);
                            }
                            break;
                        case ECollisionAttributeKind.Object:
                            PlayAddEffect();
                            break;
                    }
                    CreateDamageSphere(transform.position, false);
                    death = true;
                }
            }
            else
            {
                bool bDeath = false;
                if (_ammoData._eGuideSystemType == EGuideSystemType.Guide)
                {
                    if (_ammoData._fEffectiveRange + _fAddEffectiveRange < _fAccumulateDistance)
                    {
                        bDeath = true;
                    }
                }
                else
                {
                    if (_ammoData._fEffectiveRange < _fAccumulateDistance)
                    {
                        bDeath = true;
                    }
                }

                if (_Guide != null && _Guide._State == Guide.State.Finish)
                {
                    bDeath = true;
                }

                if (bDeath)
                {
                    switch (_ammoData._eOutRangeProcess)
                    {
                        case EOutRangeProcess.Clear:
                            death = true;
                            break;
                        case EOutRangeProcess.Explosion:
                            ExplosionEffect(_ammoData._strExplosionEffect);
                            CreateDamageSphere(transform.position, false);
                            death = true;
                            break;
                        case EOutRangeProcess.GravityClear:
                            switch (_weaponBaseData._eWeaponType)
                            {
                                case EWeaponType.Bullet:
                                case EWeaponType.AutoBullet:
                                case EWeaponType.Rocket:
                                    _bGravity = true;
                                    break;
                                default:
                                    death = true;
                                    break;
                            }
                            break;
                        case EOutRangeProcess.GravityExplosion:
                            switch (_weaponBaseData._eWeaponType)
                            {
                                case EWeaponType.Bullet:
                                case EWeaponType.AutoBullet:
                                case EWeaponType.Rocket:
                                    _bGravity = true;
                                    break;
                                default:
                                    death = true;
                                    break;
                            }
                            break;
                        default:
                            death = true;
                            break;
                    }
                }
            }
        }

        private void ExplosionEffect(string strEffect)
        {
            GameObject obj = ResourceManager.instance.LoadResource<GameObject>(strEffect, true, true);
            if(obj != null)
            {
                obj.transform.position = transform.position;
                ParticleManager.instance.Add(obj, true, true, true);
            }
        }

        protected void PlayFX(string strEffect, string strSound = null, EAudioGroup eAudioGroup = EAudioGroup.Sound, Vector3? vPos = null)
        {
            if (_showFX == true)
            {
                int iRand = UnityEngine.Random.Range(0, 100);
                if (iRand <= _ammoData._iProbability)
                {
                    if (String.IsNullOrEmpty(strEffect) == false)
                    {
                        ExplosionEffect(strEffect);
                    }

                    if (String.IsNullOrEmpty(strSound) == false)
                    {
                        SoundManager.instance.Play(strSound, eAudioGroup, false, true, vPos);
                    }
                }
            }

            // 최대 1번만 호출하기 위해서
            _showFX = false;
            PlayAddEffect();

#if UNITY_ANDROID && UNITY_EDITOR == false
            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (_parentUnit.controlType == EControlType.Player)
                {
                    User player = GameManager.instance.GetCurPlayer();

                    AirCraftVibrationEffectElem vibrationEffect = Singleton<TableManager>.instance.airCraftVibrationEffect.Find(_ammoData._VR_ExplosionPlayerUnitVibrateIndex);

                    if (vibrationEffect != null)
                    {
                        player.movement.StartVibration(vibrationEffect.Time, vibrationEffect.Intensity, vibrationEffect.Decay);
                    }
                }
            }
            else
            {
                CameraManager._Instance.CurrentCamera.PlayEffect(_ammoData._ExplosionCameraEffectIndex);
            }
#else
            CameraManager._Instance.CurrentCamera.PlayEffect(_ammoData._ExplosionCameraEffectIndex);
#endif
        }

        protected void PlayAddEffect()
        {
            if (_addExplosionEffect != null)
            {
                _addExplosionEffect(transform.position, _addExplosionEffectFactors);

                _addExplosionEffect = null;
                if (_addExplosionEffectFactors != null)
                {
                    _addExplosionEffectFactors.Clear();
                    _addExplosionEffectFactors = null;
                }
            }
        }

        protected virtual void UpdateOtherCollision()
        {
            Vector3 vDist = transform.position - _vOldPos;
            float fDist = vDist.magnitude;

            if(fDist <= 0f)
            {
                return;
            }

            vDist.Normalize();

            Ray ray = new Ray(_vOldPos, vDist);

            int iLayerMask = 0;
            
            if (_projectileType == EProjectileType.Bullet && _ammoData._eGuideSystemType == EGuideSystemType.NoGuide && _fCollisionRange > 0f)
            {
                iLayerMask = _projectileMgr.GetLayerMask(ProjectileManager.ELayerType.Linear);
            }
            else if(_projectileType == EProjectileType.Cannon)
            {
                iLayerMask = _projectileMgr.GetLayerMask(ProjectileManager.ELayerType.Cannon);
            }
            else
            {
                if (_projectileType == EProjectileType.AntiShip && _bWater == true)
                {
                    iLayerMask = _projectileMgr.GetLayerMask(ProjectileManager.ELayerType.InduceAntiShipWater);
                }
                else
                {
                    iLayerMask = _projectileMgr.GetLayerMask(ProjectileManager.ELayerType.Induce);
                }

                if (_Guide != null && _Guide._bCheckCollisionPlayer == false)
                {
                    iLayerMask = ~(~iLayerMask | (1 << _playerLayer));
                }
            }

            int iShortIndex = 0;
            float fShortDistance = 0f;
            int count = 0;
            RaycastHit[] rayCastHits = GetRaycastAllShortDistance(ray, fDist, iLayerMask, out iShortIndex, out fShortDistance, out count);
            if (count > 0)
            {
                if (rayCastHits[iShortIndex].collider.gameObject.layer == _waterLayer)
                {
                    if (IsPlayFX() == true)
                    {
                        if (_projectileType == EProjectileType.AntiShip)
                        {
                            _bWater = true;
                            
                            Vector3 pos = rayCastHits[iShortIndex].point;
                            pos.y = GameManager.instance._fWaterHeight;

                            transform.position = pos;
                            
                            string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strWaterSound : _ammoData._strWaterSound2;
                            PlayFX(_ammoData._strWaterExplosionEffect, strSound, EAudioGroup.PlayerWeaponHit, transform.position);
                        }
                        else
                        {
                            _eCollisionAttributeKind = ECollisionAttributeKind.Water;

                            string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strWaterSound : _ammoData._strWaterSound2;
                            PlayFX(_ammoData._strWaterExplosionEffect, strSound, EAudioGroup.PlayerWeaponHit, rayCastHits[iShortIndex].point);
                            death = true;
                        }
                    }
                }
                else if (rayCastHits[iShortIndex].collider.gameObject.layer == _terrainLayer)
                {
                    if (IsPlayFX() == true)
                    {
                        _eCollisionAttributeKind = ECollisionAttributeKind.Terrain;

                        string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strTerrainSound : _ammoData._strTerrainSound2;
                        PlayFX(_ammoData._strExplosionEffect, strSound, EAudioGroup.PlayerEnvHit, rayCastHits[iShortIndex].point);
                    }
                    death = true;
                }
                else
                {
                    GameObject targetObj = rayCastHits[iShortIndex].collider.gameObject;

                    Unit unit = targetObj.GetComponentInParent<Unit>();
                    if (unit != null)
                    {
                        if (_parentUnit != unit)
                        {
                            float fTargetObjDist = Vector3.Distance(Camera.main.transform.position, unit.transform.position);
                            if (fTargetObjDist <= GameManager.instance._fCullingIgnoreDistance || unit.RenderVisible || Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
                            {
                                TriggerEnter(unit, rayCastHits[iShortIndex], false);
                            }
                        }
                    }
                    else
                    {
                        WorldObject worldObj = targetObj.GetComponentInParent<WorldObject>();
                        if (worldObj != null)
                        {
                            float fTargetObjDist = Vector3.Distance(Camera.main.transform.position, worldObj.transform.position);
                            if (fTargetObjDist <= GameManager.instance._fCullingIgnoreDistance)
                            {
                                TriggerEnterForWorldObject(worldObj, rayCastHits[iShortIndex].collider, rayCastHits[iShortIndex].point, false);
                            }
                        }
                        else
                        {
                            // 폭탄 근처의 가까운 충돌체에서 사운드 플레이...
                            if (_projectileType != EProjectileType.Flare)
                            {
                                string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strSound : _ammoData._strSound2;
                                PlayFX(_ammoData._strExplosionEffect, strSound, EAudioGroup.PlayerWeaponHit, rayCastHits[iShortIndex].point);
                                CreateDamageSphere(transform.position, false);
                            }

                            death = true;
                        }
                    }

                    
                }
            }
        }

        protected virtual void TriggerEnter(Unit triggerUnit, RaycastHit raycastHit, bool bOnTriggerEnter)
        {
            if(triggerUnit)
            {
                bool bControlUnit = false;
                if(Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
                {
                    if(Singleton<PvPStageManager>.instance._curUser != null && Singleton<PvPStageManager>.instance._curUser.GetInstanceID() == triggerUnit.GetInstanceID())
                    {
                        bControlUnit = true;
                    }
                }
                else if(GameManager.Player != null && GameManager.Player.GetInstanceID() == triggerUnit.GetInstanceID())
                {
                    bControlUnit = true;
                }

                _isFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
                if (UnitManager.IsEnermy(_team, triggerUnit.teamEnum) || UnitManager.IsNeutral(_team, triggerUnit.teamEnum) || _isFriendlyFire)
                {
                    TerrainTextureAttribute attr = Singleton<TableManager>.instance.terrainTextureAttributeTable.Find("Metal");
                    if(attr != null)
                    {
                        EAudioGroup eAudioGroup = bControlUnit == true ? EAudioGroup.MonsterWeaponHit : EAudioGroup.PlayerWeaponHit;
                        PlayFX(attr.Effect, attr.Sound, eAudioGroup, raycastHit.point);
                    }

                    if(_projectileType != EProjectileType.Flare)
                    {
                        if (String.IsNullOrEmpty(_ammoData._strExplosionEffect) == false)
                        {
                            GameObject objEffect = ResourceManager.instance.LoadResource<GameObject>(_ammoData._strExplosionEffect, true, true);
                            if (objEffect != null)
                            {
                                objEffect.transform.position = raycastHit.point;
                                ParticleManager.instance.Add(objEffect, true, true, true);
                            }
                        }

                        EAudioGroup eAudioGroup = bControlUnit == true ? EAudioGroup.PlayerWeaponHit : EAudioGroup.MonsterWeaponExplosion;
                        string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strSound : _ammoData._strSound2;
                        PlayFX(_ammoData._strExplosionEffect, strSound, eAudioGroup, raycastHit.point);

                        CreateDamageSphere(raycastHit.point, _isFriendlyFire);

                        if (GameManager.Player != null && _iParentInstanceID == GameManager.Player.GetInstanceID())
                        {
#if UNITY_ANDROID && UNITY_EDITOR == false
                            if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
                            {
                                if(ContentsManager.instance._vrHudUI != null && ContentsManager.instance._vrHudUI.Crosshair != null)
                                {
                                    ContentsManager.instance._vrHudUI.Crosshair.SetAttackSuccess();
                                }
                            }
                            else
                            {
                                if(InGameUI.crosshairUI != null)
                                {
                                    InGameUI.crosshairUI.SetAttack();
                                }
                            }
#else
                            if(InGameUI.crosshairUI != null)
                            {
                                InGameUI.crosshairUI.SetAttack();
                            }
#endif
                        }
                    }

                    death = true;
                }
            }
        }

        protected virtual void TriggerEnterForWorldObject(WorldObject triggerObj, Collider other, Vector3 vPos, bool bOnTriggerEnter)
        {
            bool bControlUnit = true;
            _isFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
            if (UnitManager.IsEnermy(_team, triggerObj.teamEnum) || UnitManager.IsNeutral(_team, triggerObj.teamEnum) || _isFriendlyFire)
            {
                TerrainTextureAttribute attr = Singleton<TableManager>.instance.terrainTextureAttributeTable.Find("Metal");
                if (attr != null)
                {
                    EAudioGroup eAudioGroup = bControlUnit == true ? EAudioGroup.MonsterWeaponHit : EAudioGroup.PlayerWeaponHit;
                    PlayFX(attr.Effect, attr.Sound, eAudioGroup, vPos);
                }

                if (_projectileType != EProjectileType.Flare)
                {
                    GameObject objEffect = ResourceManager.instance.LoadResource<GameObject>(_ammoData._strExplosionEffect, true, true);
                    if (objEffect != null)
                    {
                        objEffect.transform.position = vPos;
                        ParticleManager.instance.Add(objEffect, true, true, true);
                    }

                    EAudioGroup eAudioGroup = bControlUnit == true ? EAudioGroup.PlayerWeaponHit : EAudioGroup.MonsterWeaponExplosion;
                    string strSound = _fAccumulateDistance < _ammoData._fSoundChangeThreshold ? _ammoData._strSound : _ammoData._strSound2;
                    PlayFX(null, strSound, eAudioGroup, vPos);

                    CreateDamageSphere(vPos, _isFriendlyFire);
                }
                death = true;
            }
        }

        private Unit GetUnit(GameObject obj)
        {
            Unit unit = obj.GetComponentInParent<Unit>();
            return unit;
        }

        public void Release()
        {
            if (_targetUnit != null)
            {
                _targetUnit.ReleaseTargetAlert(_weaponBaseData._eWeaponType);
            }

            ParticleManager.instance.RemoveParticle(_particleController, false);
            Singleton<ProjectileManager>.instance.RemoveProjectile(this);
            ResourceManager.ReturnObject(this.gameObject);
        }

        public ETeam _team { get; set; }

        public virtual bool death
        {
            get
            {
                return _bDeath;
            }
            set
            {
                if (_bDeath != value)
                {
                    if (value == true)
                    {

                        if (_projectileType == EProjectileType.Flare)
                        {
                            _projectileMgr.RemoveFlare(this);
                        }
                        else
                        {
                            _projectileMgr.RemoveProjectile(this);
                        }

                        SetMeshVisible(false);

                        switch (_projectileType)
                        {
                            case EProjectileType.Bullet:
                            case EProjectileType.Cannon:
                                Release();
                                break;
                        }
                    }
                }

                _bDeath = value;
            }
        }

        public void ShowFX()
        {
            _showFX = true;
        }

        protected DamageSphereChecker CreateDamageSphere(Vector3 position, bool ignoreTeam)
        {
            DamageSphereChecker checker = new DamageSphereChecker();
            checker.Init(position, _team, _weaponBaseData, _ammoData, _weaponBaseData._iTargetManagerGroupIndex, _iAddDamageValue, ignoreTeam, _strUnitName, _parentUnit);
            checker.SetSendTask(_listTask);
            
            if(_listTask.Count > 0)
            {
                checker.SetEmp(true);
            }

            DamageSphereProcessor.instance.AddDamageSphere(checker);
            return checker;
        }

        public void AddTask(Task task)
        {
            _listTask.Add(task);
        }

        protected bool IsPlayFX()
        {
            bool bIsPlayFX = true;

            if(_bGravity == true)
            {
                switch (_weaponBaseData._eWeaponType)
                {
                    case EWeaponType.Bullet:
                    case EWeaponType.AutoBullet:
                    case EWeaponType.Rocket:
                        if(_ammoData._eOutRangeProcess == EOutRangeProcess.GravityClear)
                        {
                            bIsPlayFX = false;
                        }
                        break;
                }
            }

            return bIsPlayFX;
        }

        public EWeaponType GetWeaponType()
        {
            return _weaponBaseData._eWeaponType;
        }

        public void SetAddExplosionEffect(CallbackAddExplosionEffect callback, List<object> listFactor)
        {
            _addExplosionEffect = callback;
            _addExplosionEffectFactors = listFactor;
        }

        public class Guide
        {
            public enum State
            {
                None,
                Guide,
                FakeGuide,
                Finish
            }

            public State _State = State.Guide;
            public bool _bCheckCollisionPlayer = true;
            public float _addGuideDegreeVelocity = 0f;

            public Guide()
            {

            }

            public void Reset()
            {
                _State = State.Guide;
                _bCheckCollisionPlayer = true;
                _addGuideDegreeVelocity = 0f;
            }

        }

        public delegate void CallbackAddExplosionEffect(Vector3 position, List<object> listFactor);
    }
}
