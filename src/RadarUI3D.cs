using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#else
#endif

namespace TELRATO
{
    public class Radar3DUIData
    {
        public int _iUnitInstanceID;
        public Unit _unit;
        public NonPlayerUnit _nonPlayerUnit;
        public Projectile _projectile;

        public Image _imageRadarPoint;
        public GameObject _radarPointObj;
        public GameObject _distinctImgObj;
        public GameObject _hpImgObj;
    }

    public class RadarUI3D : MonoBehaviour
    {
        #region Instance
        public static RadarUI3D _instance = null;

        private void Awake()
        {
            _instance = this;
        }

        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion
        public RectTransform _rtfDistinctHPPanel;
        private RectTransform _rtf;
        private Dictionary<int, Radar3DUIData> _dicRadarUIData = new Dictionary<int, Radar3DUIData>();

        public List<Sprite> _listAllyRadarPointSprite;
        public List<Sprite> _listEnemyRadarPointSprite;
        [HideInInspector]
        public RadarData _radarData;

        private float _fMeterPerPixel;
        private float _fSearchTime;

        [HideInInspector]
        public float _fRadarRadius = 500.0f;
        [HideInInspector]
        public float _fRadarHeight = 100.0f;
        [HideInInspector]
        public Unit _playerUnit;
        [HideInInspector]
        public int _iDetectionResistance = 1000;
        [HideInInspector]
        public Vector3 _vPlayerPos = Vector3.zero;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            _rtf = GetComponent<RectTransform>();

            if (_fRadarRadius <= 0)
                _fMeterPerPixel = 0;
            else
                _fMeterPerPixel = _rtf.rect.width * 0.5f / _fRadarRadius;
        }

        private Radar3DUIData FindRadarUIData(int iUnitInstanceID)
        {
            Radar3DUIData radarUIData = null;
            bool bExist = _dicRadarUIData.ContainsKey(iUnitInstanceID);

            if (bExist)
            {
                radarUIData = _dicRadarUIData[iUnitInstanceID];
            }

            return radarUIData;
        }

        private void UpdateSerachUnit(List<Unit> listUnit, Vector3 vCameraPos)
        {
            Unit unit = null;
            User player = GameManager.instance.GetCurPlayer();
            for (int i = 0; i < listUnit.Count; ++i)
            {
                unit = listUnit[i];

                if (null != unit && null != unit.transform)
                {
                    if (unit == player)
                        continue;


                    Radar3DUIData radarUIData = FindRadarUIData(unit.GetInstanceID());

                    if (null == radarUIData)
                    {
                        if (unit.death == true)
                            continue;

                        User enemy = unit as User;
                        if (enemy != null && !enemy.AIControlMode)
                            continue;

                        NonPlayerUnit nonPlayerUnit = unit.GetComponent<NonPlayerUnit>();
                        if (nonPlayerUnit != null && !nonPlayerUnit.IsDisplayRaderDot)
                            continue;

                        Vector3 vUnitPos = unit.transform.position;
                        if (!IsInner(_vPlayerPos, vUnitPos, _iDetectionResistance))
                        {
                            continue;
                        }

                        Radar3DUIData newRadarData = CreateRadarUIData(unit, vCameraPos);

                        if (null != newRadarData)
                        {
                            _dicRadarUIData.Add(unit.GetInstanceID(), newRadarData);
                        }
                    }
                }
            }
        }

        private void UpdateSerachProjectile(List<Projectile> listProjectile, Vector3 vCameraPos)
        {
            for (int i = 0; i < listProjectile.Count; ++i)
            {
                Projectile projectile = listProjectile[i];
                Radar3DUIData radarUIData = FindRadarUIData(projectile.GetInstanceID());

                if (null == radarUIData)
                {
                    if (projectile.death)
                        continue;

                    if (null == projectile.Target)
                        continue;

                    // 유도탄이 아닐경우 레이더에 표시하지 않는다.
                    if (projectile._ammoData._eGuideSystemType == EGuideSystemType.None)
                        continue;

                    // 본인에게 오는 미사일만 처리한다.
                    if (projectile.Target.gameObject.GetInstanceID() != GameManager.instance._gunshipObject.GetInstanceID())
                        continue;

                    Vector3 vProjectilePos = projectile.transform.position;
                    if (!IsInner(vCameraPos, vProjectilePos, _iDetectionResistance))
                    {
                        continue;
                    }

                    Radar3DUIData newRadarData = CreateRadarUIData(projectile, vCameraPos);

                    if (null != newRadarData)
                    {
                        _dicRadarUIData.Add(projectile.GetInstanceID(), newRadarData);
                    }
                }
            }
        }

        private void UpdateSearch()
        {
            Vector3 vCameraPos = CameraManager._Instance.CurrentCamera.transform.position;

            // Update Ally Units
            {
                List<Unit> listUnit = UnitManager.instance.GetAllyList(GameManager.instance.GetCurPlayer().teamEnum);
                UpdateSerachUnit(listUnit, vCameraPos);
            }

            // Update Enemy Units
            {
                List<Unit> listUnit = UnitManager.instance.GetEnemyList(GameManager.instance.GetCurPlayer().teamEnum);
                UpdateSerachUnit(listUnit, vCameraPos);
            }

            // Update Enemy Projectiles
            {
                List<Projectile> listUnit = ProjectileManager.instance.GetEnemyProjectileList(GameManager.instance.GetCurPlayer().teamEnum);
                UpdateSerachProjectile(listUnit, vCameraPos);
            }
        }

        private Radar3DUIData CreateRadarUIData(Unit unit, Vector3 vCameraPos)
        {
            List<Sprite> listSprite = null;
            if (GameManager.instance.GetCurPlayer().IsAlly(unit.teamEnum))
            {
                listSprite = _listAllyRadarPointSprite;
            }
            else if (GameManager.instance.GetCurPlayer().IsEnemy(unit.teamEnum))
            {
                listSprite = _listEnemyRadarPointSprite;
            }
            else // 중립인 경우 
            {
                return null;
            }

            NonPlayerUnit nonPlayerUnit = unit as NonPlayerUnit;

            Radar3DUIData newRadarData = new Radar3DUIData();
            newRadarData._iUnitInstanceID = unit.GetInstanceID();
            newRadarData._unit = unit;
            newRadarData._nonPlayerUnit = nonPlayerUnit;
            newRadarData._projectile = null;

            int idx = 0;

            newRadarData._radarPointObj = ResourceManager.instance.LoadResource<GameObject>("UI/InGame/Radar/RadarPoint", true, true);
            newRadarData._radarPointObj.transform.SetParent(transform);
            newRadarData._radarPointObj.transform.localPosition = Vector3.zero;
            newRadarData._radarPointObj.layer = LayerMask.NameToLayer("VR UI Radar");
            newRadarData._imageRadarPoint = newRadarData._radarPointObj.GetComponent<Image>();
            newRadarData._imageRadarPoint.sprite = listSprite[idx];
            newRadarData._imageRadarPoint.SetNativeSize();
            newRadarData._imageRadarPoint.rectTransform.anchoredPosition = new Vector2(-1000, 1000);
            newRadarData._imageRadarPoint.rectTransform.localRotation = Quaternion.identity;
            newRadarData._imageRadarPoint.rectTransform.localScale = Vector3.one;

            // 적군과 아군을 다르게 그리기 위해 적군의 표시를 보여준다.
            {
                string str = "UI/InGame/3D/RadarPoint3DEnemy";

                if (GameManager.instance.GetCurPlayer().IsAlly(newRadarData._unit.teamEnum))
                {
                    str = "UI/InGame/3D/RadarPoint3DAlly";
                }

                newRadarData._distinctImgObj = ResourceManager.instance.LoadResource<GameObject>(str, true, true);

                if (null != newRadarData._distinctImgObj)
                {
                    RadarPoint3D radarPoint3D = newRadarData._distinctImgObj.GetComponent<RadarPoint3D>();
                    if (null != radarPoint3D)
                    {
                        radarPoint3D.Init(newRadarData._unit);

                        {
                            string str2 = "UI/InGame/3D/HPUI3DEnemy";

                            if (GameManager.instance.GetCurPlayer().IsAlly(newRadarData._unit.teamEnum))
                            {
                                str2 = "UI/InGame/3D/HPUI3DAlly";
                            }

                            newRadarData._hpImgObj = ResourceManager.instance.LoadResource<GameObject>(str2, true, true);

                            if (null != newRadarData._hpImgObj)
                            {
                                HPUI3D hpUI3D = newRadarData._hpImgObj.GetComponent<HPUI3D>();

                                hpUI3D.Init(radarPoint3D, unit);
                            }
                        }
                    }
                }
            }

            return newRadarData;
        }

        private Radar3DUIData CreateRadarUIData(Projectile projectile, Vector3 vCameraPos)
        {
            List<Sprite> listSprite = null;
            if (GameManager.instance.GetCurPlayer().IsAlly(projectile._team))
            {
                listSprite = _listAllyRadarPointSprite;
            }
            else if (GameManager.instance.GetCurPlayer().IsEnemy(projectile._team))
            {
                listSprite = _listEnemyRadarPointSprite;
            }
            else
            {
                return null;
            }
            
            Radar3DUIData newRadarData = new Radar3DUIData();
            newRadarData._iUnitInstanceID = projectile.GetInstanceID();
            newRadarData._unit = null;
            newRadarData._nonPlayerUnit = null;
            newRadarData._projectile = projectile;

            newRadarData._radarPointObj = ResourceManager.instance.LoadResource<GameObject>("UI/InGame/Radar/RadarPoint", true, true);
            newRadarData._radarPointObj.transform.SetParent(transform);
            newRadarData._radarPointObj.transform.localPosition = Vector3.zero;
            newRadarData._radarPointObj.layer = LayerMask.NameToLayer("VR UI Radar");
            newRadarData._imageRadarPoint = newRadarData._radarPointObj.GetComponent<Image>();
            newRadarData._imageRadarPoint.sprite = listSprite[2]; // 미사일이다.
            newRadarData._imageRadarPoint.SetNativeSize();
            newRadarData._imageRadarPoint.rectTransform.anchoredPosition = new Vector2(-1000, 1000);
            newRadarData._imageRadarPoint.rectTransform.localRotation = Quaternion.identity;
            newRadarData._imageRadarPoint.rectTransform.localScale = Vector3.one;

            return newRadarData;
        }

        private User GetCurPlayer()
        {
            User curPlayer = null;
            // 현재 Player가 누구인지 구하는 함수 : GameManager 참조
            if (CampaignManager.instance.StageType == EStageType.PVP)
            {
                curPlayer = PvPStageManager.instance._curUser;
            }
            else
            {
                if (null != GameManager.instance._gunshipObject)
                {
                    curPlayer = GameManager.instance._gunshipObject.GetComponent<User>();
                }
            }

            return curPlayer;
        }

        void Update()
        {
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                if (CampaignManager.instance.StageType == EStageType.Special)
                    return;

                if (_fRadarRadius <= 0)
                    _fMeterPerPixel = 0;
                else
                    _fMeterPerPixel = _rtf.rect.width * 0.5f / _fRadarRadius;

                _fSearchTime += Time.deltaTime;
                if (_fSearchTime > 0.5f)
                {
                    _fSearchTime = 0;
                    UpdateSearch();
                }

                if(CameraManager._Instance.CurrentCamera != null)
                {
                    VRCamera vrCamera = CameraManager._Instance._CameraVR;

                    Vector3 vCameraPos = vrCamera.centerEyeAnchor.position;

                    Vector3 vEuler = vrCamera.centerEyeAnchor.rotation.eulerAngles;

                    _rtf.localRotation = Quaternion.Euler(0, 0, vEuler.y);

                    if (CampaignManager.instance.StageType != EStageType.Special)
                    {
                        User curPlayer = GetCurPlayer();
                        if (null != curPlayer)
                        {
                            _vPlayerPos = curPlayer.transform.position;
                        }
                    }
                    else
                    {
                        if (null != SpecialStageMoveManager._instance._gunship)
                        {
                            _vPlayerPos = SpecialStageMoveManager._instance._gunship.transform.position;
                        }
                    }
                
                    ClearUnit();
                    UpdateRadar(vCameraPos);
                }
            }
        }

        private void UpdateRadar(Vector3 vCameraPos)
        {
            List<int> listRemove = new List<int>();

            bool bMissileWarning = false;

            var v = _dicRadarUIData.GetEnumerator();
            while (v.MoveNext())
            {
                Radar3DUIData radarUIData = v.Current.Value;

                if (null != radarUIData._unit)
                {
                    if (CampaignManager.instance.StageType == EStageType.PVP)
                    {
                        if (PvPStageManager.instance._iUnitInstanceID == v.Current.Value._iUnitInstanceID)
                        {
                            listRemove.Add(v.Current.Value._iUnitInstanceID);
                        }
                    }
                    else if (CampaignManager.instance.StageType == EStageType.Special)
                    {
                        if (GameManager.Player.GetInstanceID() == v.Current.Value._iUnitInstanceID)
                        {
                            listRemove.Add(v.Current.Value._iUnitInstanceID);
                        }
                    }

                    Vector3 vUnitPos = radarUIData._unit.transform.position;
                    if (IsInner(_vPlayerPos, vUnitPos, _iDetectionResistance))
                    {
                        Vector3 vDiff = vUnitPos - vCameraPos;
                        vDiff.y = 0;

                        vUnitPos.x = vDiff.x * _fMeterPerPixel;
                        vUnitPos.y = vDiff.z * _fMeterPerPixel;
                        vUnitPos.z = 0;

                        radarUIData._imageRadarPoint.rectTransform.anchoredPosition = vUnitPos;
                    }
                    else
                    {
                        listRemove.Add(v.Current.Value._iUnitInstanceID);
                    }
                }
                else
                {
                    Vector3 vUnitPos = radarUIData._projectile.transform.position;
                    if (IsInner(_vPlayerPos, vUnitPos, _iDetectionResistance))
                    {
                        Vector3 vDiff = vUnitPos - vCameraPos;
                        vDiff.y = 0;

                        vUnitPos.x = vDiff.x * _fMeterPerPixel;
                        vUnitPos.y = vDiff.z * _fMeterPerPixel;
                        vUnitPos.z = 0;

                        radarUIData._imageRadarPoint.rectTransform.anchoredPosition = vUnitPos;

                        bMissileWarning = true;
                    }
                    else
                    {
                        listRemove.Add(v.Current.Value._iUnitInstanceID);
                    }
                }
            }

            for (int i = 0; i < listRemove.Count; ++i)
            {
                RemoveUnit(listRemove[i]);
            }

            WarningUI3D._instance.SetMissileWarning(bMissileWarning);
        }

        private void ClearUnit()
        {
            List<int> listRemove = new List<int>();

            var v = _dicRadarUIData.GetEnumerator();
            while (v.MoveNext())
            {
                Radar3DUIData radarUIData = v.Current.Value;

                if (null == radarUIData._projectile)
                {
                    if ((null == radarUIData._unit) ||
                        (null == radarUIData._unit.transform) ||
                        radarUIData._unit.death == true)
                    {
                        listRemove.Add(radarUIData._iUnitInstanceID);
                        continue;
                    }
                }

                if (null == radarUIData._unit)
                {
                    if ((null == radarUIData._projectile) ||
                        (null == radarUIData._projectile.transform) ||
                        radarUIData._projectile.death == true)
                    {
                        listRemove.Add(radarUIData._iUnitInstanceID);
                    }
                }
            }

            for (int i = 0; i < listRemove.Count; ++i)
            {
                RemoveUnit(listRemove[i]);
            }
        }

        private void RemoveUnit(int iUnitInstanceID)
        {
            if (_dicRadarUIData.ContainsKey(iUnitInstanceID))
            {
                Radar3DUIData radarUIData = _dicRadarUIData[iUnitInstanceID];
                if (null != radarUIData._radarPointObj)
                {
                    ResourceManager.ReturnObject(radarUIData._radarPointObj);
                }
                if (null != radarUIData._distinctImgObj)
                {
                    ResourceManager.ReturnObject(radarUIData._distinctImgObj);
                }
                if (null != radarUIData._hpImgObj)
                {
                    ResourceManager.ReturnObject(radarUIData._hpImgObj);
                }
                _dicRadarUIData.Remove(iUnitInstanceID);
            }
            else
            {
            }
        }

        private bool IsInner(Vector3 vBase, Vector3 vDest, int iDetectionResistance)
        {
            // 상하 부분
            float fHalfRadarHeight = _fRadarHeight * 0.5f;
            float fPlayerHeightTop = vBase.y + fHalfRadarHeight;
            float fPlayerHeightBottom = vBase.y - fHalfRadarHeight;

            if (fPlayerHeightBottom <= vDest.y && vDest.y <= fPlayerHeightTop)
            {
                vBase.y = 0;
                vDest.y = 0;

                float fResistance = iDetectionResistance / 10000.0f;

                float fDist = Vector3.Distance(vBase, vDest);

                float fDistMax = _fRadarRadius - (_fRadarRadius * fResistance);

                if (fDistMax >= fDist)
                    return true;
            }

            return false;
        }

        public void SetRadarData(RadarData radarData)
        {
            _fRadarRadius = radarData._fRadarRadius;
            _fRadarHeight = radarData._fRadarHeight;
        }
    }
}
