/*
 * Draws a top-down radar. A detector owned by the current radar manager reports units and
 * projectiles entering and leaving, and each tracked object gets a ScanData entry in _dataCache
 * keyed by ID, usually with a dot image parented to this transform. Each LateUpdate first drops
 * entries whose objects are gone, then places every unit or assist dot by its horizontal offset
 * from the player, clamped to the radar radius, and turns the rotating layer with the camera's
 * yaw. Assist entries survive ordinary exit events and are removed only by RemoveData with bAssist
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO
{
    public class RadarUI : MonoBehaviour
    {
        [SerializeField]
        private RectTransform _panel;
        [SerializeField]
        private Transform _rotOffset;
        /// <summary>
        /// Multiplier from world offset to UI offset, set in Start as half the panel width over the
        /// radar radius; it stays 0 without a radar manager or RectTransform, which puts every dot
        /// at the centre.
        /// </summary>
        private float _meterPerPixel;
        /// <summary>
        /// Distance at which dots stop moving outward; 300 until Start reads the radar manager's
        /// minimum radius.
        /// </summary>
        private float _radarRadius = 300;
        /// <summary>
        /// Local rotation given to assist dots; changed only in VR mode, otherwise identity.
        /// </summary>
        private Quaternion _iconRot = Quaternion.identity;

        [SerializeField]
        private UIResource _uiResource = new UIResource();

        /// <summary>
        /// Keys are Unity instance IDs for units and projectiles, or the caller's IDs for areas,
        /// all in one key space.
        /// </summary>
        private Dictionary<int, ScanData> _dataCache = new Dictionary<int, ScanData>();

        protected List<ScanData> _listDeleteScanData = new List<ScanData>();

        [System.Serializable]
        public class UIResource
        {
            [SerializeField]
            public List<Sprite> _allyRadarPointSpriteList;
            [SerializeField]
            public List<Sprite> _enemyRadarPointSpriteList;
        }

        /// <summary>
        /// Unit entries set _unit, plus _nonPlayerUnit when the unit is that type. Projectile
        /// entries set _projectile. Area entries set none of these and use _vArea with _isAssist.
        /// </summary>
        public class ScanData
        {
            public int _instanceID;
            public Unit _unit;
            public NonPlayerUnit _nonPlayerUnit;
			public bool _isAssist;
            public Projectile _projectile;
            public GameObject _radarPointObj;
            public Image _imageRadarPoint;
            public TargetHpUI _targetHpUI;
			
			public Vector3 _vArea = Vector3.zero;
        }


        // Use this for initialization
        void Start()
        {
            RectTransform rt = this.GetComponent<RectTransform>();
            if (GameManager.instance.GetCurRadarMgr() != null)
            {
                GameManager.instance.GetCurRadarMgr()._Detector._OnEnter += OnEnter;
                GameManager.instance.GetCurRadarMgr()._Detector._OnExit += OnExit;
                GameManager.instance.GetCurRadarMgr()._Detector._OnEnterProjectile += OnEnterProjectile;
                GameManager.instance.GetCurRadarMgr()._Detector._OnExitProjectile += OnExitProjectile;

                GameManager.instance.GetCurRadarMgr()._Detector.InitRadarUI(true);

                _radarRadius = GameManager.instance.GetCurRadarMgr()._radarData._fRadarRadiusMin;

                if (rt != null)
                {
                    // Example: a 400-wide panel and a 300 radius give 200 / 300 ≈ 0.667, so a
                    // target at the radius lands 200 units from the centre, on the panel's rim.
                    _meterPerPixel = (rt.rect.width * 0.5f) / _radarRadius;
                }
            }

            rt = this.GetComponent<RectTransform>();
        }
        void LateUpdate()
        {
            ArrangeNullObject();

            Vector3 vCenterPos = GetCurPos();
            {
                Dictionary<int, ScanData>.Enumerator e = _dataCache.GetEnumerator();
                while (e.MoveNext())
                {
                    ScanData scanData = e.Current.Value;
                    // Only entries with a unit or the assist flag are positioned here.
                    if (scanData._unit != null || scanData._isAssist)
                    {
                        UpdateRadarPoint(scanData, vCenterPos);
                    }
                }
            }

            {
                CameraBase camera = CameraManager._Instance.CurrentCamera;
                if (camera != null)
                {
                    Vector3 vRotation = camera.transform.rotation.eulerAngles;
                    if (UIManager.instance.IsVRMode())
                    {
                        // VR mode turns the layer by yaw plus 180 degrees and stores the inverse
                        // yaw for assist dots; the other branch turns by negative yaw and leaves
                        // _iconRot unchanged.
                        _rotOffset.localRotation = Quaternion.Euler(0, 0, vRotation.y + 180);
                        _iconRot = Quaternion.Inverse(Quaternion.Euler(0, 0, vRotation.y));
                    }
                    else
                    {
                        _rotOffset.localRotation = Quaternion.Euler(0, 0, -vRotation.y);
                    }
                }
            }

            // In Special stages the whole panel is hidden once the player is missing or dead;
            // nothing here shows it again.
            if (Singleton<CampaignManager>.instance.StageType == EStageType.Special)
            {
                if (GameManager.Player == null || GameManager.Player.death)
                {
                    if (_panel.gameObject.activeSelf)
                    {
                        _panel.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Entries are collected first and removed after enumeration, because a Dictionary cannot
        /// be changed while it is enumerated. An entry goes when its unit, non-player unit and
        /// projectile all compare equal to null, as Unity reports destroyed objects, and it is not
        /// an assist entry.
        /// </summary>
        private void ArrangeNullObject()
        {
            Dictionary<int, ScanData>.Enumerator e = _dataCache.GetEnumerator();
            while (e.MoveNext())
            {
                ScanData scanData = e.Current.Value;
                if (scanData._unit == null && scanData._nonPlayerUnit == null && scanData._projectile == null && !scanData._isAssist)
                {
                    _listDeleteScanData.Add(scanData);
                }
            }
            if (_listDeleteScanData.Count > 0)
            {
                for (int i = _listDeleteScanData.Count - 1; i >= 0; --i)
                {
                    ResourceManager.ReturnObject(_listDeleteScanData[i]._radarPointObj);
                    _dataCache.Remove(_listDeleteScanData[i]._instanceID);
                }
                _listDeleteScanData.Clear();
            }
        }

        /// <summary>
        /// Area entries without a unit use their stored _vArea, others the unit's current position.
        /// The offset is clamped before its height is dropped, so vertical distance counts toward
        /// the radius. Example: player at the origin, radius 300, multiplier 0.667; a target at (0,
        /// 0, 450) clamps to (0, 0, 300) and the dot goes to (0, 200), since world x maps to UI x
        /// and world z to UI y.
        /// </summary>
        private void UpdateRadarPoint(ScanData a_scanData, Vector3 a_pos)
        {
            Vector3 vEnemyPos = Vector3.zero;
            if (a_scanData._unit == null && a_scanData._isAssist)
            {
                vEnemyPos = a_scanData._vArea;
            }
            else
            {
                vEnemyPos = a_scanData._unit.transform.position;
            }
            Vector3 vDir = vEnemyPos - a_pos;
            float fDist = Vector3.Distance(a_pos, vEnemyPos);

            vDir = vDir.normalized * fDist;
            if (fDist >= _radarRadius) { vDir = vDir.normalized * _radarRadius; }

            vDir.y = 0.0f;

            vEnemyPos.x = (vDir.x * _meterPerPixel);
            vEnemyPos.y = (vDir.z * _meterPerPixel);
            vEnemyPos.z = 0.0f;

            a_scanData._imageRadarPoint.rectTransform.anchoredPosition3D = vEnemyPos;

            if (a_scanData._isAssist)
            {
                a_scanData._imageRadarPoint.rectTransform.localRotation = _iconRot;
            }

            //버프 발동 오브젝트 중립화 될 때까지 안보이게
            if (a_scanData._nonPlayerUnit != null && !a_scanData._nonPlayerUnit.IsDisplayRaderDot)
            {
                // Visibility is set every frame only for non-player units; other dots keep their
                // current enabled state.
                a_scanData._imageRadarPoint.enabled = false;
            }
            else if (a_scanData._nonPlayerUnit != null)
            {
                a_scanData._imageRadarPoint.enabled = true;
            }
        }

        /// <summary>
        /// Same clamp and mapping as UpdateRadarPoint, for a projectile's position, setting only
        /// the 2D anchored position.
        /// </summary>
        private void UpdateProjectile(ScanData a_scanData, Vector3 a_pos)
        {
            Vector3 vEnemyPos = a_scanData._projectile.transform.position;
            Vector3 vDir = vEnemyPos - a_pos;
            float fDist = Vector3.Distance(a_pos, vEnemyPos);

            vDir = vDir.normalized * fDist;
            if (fDist >= _radarRadius) { vDir = vDir.normalized * _radarRadius; }

            vDir.y = 0.0f;

            vEnemyPos.x = (vDir.x * _meterPerPixel);
            vEnemyPos.y = (vDir.z * _meterPerPixel);
            vEnemyPos.z = 0.0f;

            a_scanData._imageRadarPoint.rectTransform.anchoredPosition = vEnemyPos;
        }

        /// <summary>
        /// A unit already cached is ignored, so repeated enter events do not make a second dot.
        /// When CreateData returns null because the team is neither ally nor enemy, the unit is not
        /// tracked.
        /// </summary>
        private void OnEnter(Unit a_unit)
        {
            int iUnitInstanceID = a_unit.GetInstanceID();

            if (_dataCache.ContainsKey(iUnitInstanceID))
            {
                return;
            }

            ScanData scanData = CreateData(a_unit);

            if (scanData != null)
            {
                _dataCache.Add(a_unit.GetInstanceID(), scanData);
            }
        }

        private void OnExit(Unit a_unit)
        {
            // Called without bAssist, so assist entries stay on the radar.
            RemoveData(a_unit.GetInstanceID());
        }

        private void OnEnterProjectile(Projectile a_projectile)
        {
            ScanData scanData = CreateData(a_projectile);

            if (scanData != null)
            {
                _dataCache.Add(a_projectile.GetInstanceID(), scanData);
            }
        }

        private void OnExitProjectile(Projectile a_projectile)
        {
            RemoveData(a_projectile.GetInstanceID());
        }

        /// <summary>
        /// Returns null when no sprite exists for the team. Otherwise it loads a dot, parents it
        /// here and parks it at (-1000, 1000) until the next LateUpdate places it. Rotation and
        /// scale are reset because SetParent keeps the world transform and can leave other local
        /// values.
        /// </summary>
        private ScanData CreateData(Unit a_unit)
        {
            NonPlayerUnit nonPlayerUnit = a_unit as NonPlayerUnit;

            ScanData scanData = new ScanData();
            scanData._instanceID = a_unit.GetInstanceID();
            scanData._unit = a_unit;
            scanData._nonPlayerUnit = nonPlayerUnit;
            scanData._projectile = null;

            int index = 0;
            Sprite sprite = GetSprite(a_unit.teamEnum, index);
            if (sprite == null) { return null; }

            scanData._radarPointObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_RadarPoint");
            if (scanData._radarPointObj != null)
            {
                scanData._radarPointObj.transform.SetParent(transform);
                scanData._imageRadarPoint = scanData._radarPointObj.GetComponent<Image>();
                scanData._imageRadarPoint.sprite = sprite;
                scanData._imageRadarPoint.SetNativeSize();
                scanData._imageRadarPoint.rectTransform.anchoredPosition = new Vector2(-1000, 1000);
                scanData._imageRadarPoint.rectTransform.localRotation = Quaternion.identity;
                scanData._imageRadarPoint.rectTransform.localScale = Vector3.one;
            }

            if (Singleton<CampaignManager>.instance.StageType == EStageType.Special)
            {
                scanData._imageRadarPoint.gameObject.SetActive(false);
            }

            return scanData;
        }

        /// <summary>
        /// Adds an assist dot at a fixed world position using the area sprite, and returns without
        /// adding when that sprite is missing. For an ID already cached no dot is made and the
        /// stored position is not updated; only _isAssist is set.
        /// </summary>
        public void EnterAreaData(int id, Vector3 pos)
        {
			ScanData scanData = null;
			
			if(_dataCache.ContainsKey(id))
			{
				scanData = _dataCache[id];
			}
			
			if(scanData == null)
			{
				scanData = new ScanData();
				scanData._instanceID = id;
				scanData._unit = null;
	            scanData._nonPlayerUnit = null;
	            scanData._projectile = null;
				scanData._vArea = pos;
				scanData._isAssist = true;

                Sprite sprite = UIManager.instance._uiResources._sprAreaRadarPoint;
                if (sprite == null) { return; }

                scanData._radarPointObj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_RadarPoint");
	            if (scanData._radarPointObj != null)
	            {
	                scanData._radarPointObj.transform.SetParent(transform);
	                scanData._imageRadarPoint = scanData._radarPointObj.GetComponent<Image>();
	                scanData._imageRadarPoint.sprite = sprite;
	                scanData._imageRadarPoint.SetNativeSize();
	                scanData._imageRadarPoint.rectTransform.anchoredPosition = new Vector2(-1000, 1000);
	                scanData._imageRadarPoint.rectTransform.localRotation = Quaternion.identity;
	                scanData._imageRadarPoint.rectTransform.localScale = Vector3.one;
	            }
	
	            if (Singleton<CampaignManager>.instance.StageType == EStageType.Special)
	            {
	                scanData._imageRadarPoint.gameObject.SetActive(false);
	            }

                if (scanData != null)
                {
                    _dataCache.Add(id, scanData);
                }
			}

            scanData._isAssist = true;
        }
        /// <summary>
        /// Marks a unit as an assist target and switches its dot to sprite 3. If CreateData returns
        /// null, nothing is changed.
        /// </summary>
        public void EnterAssistData(Unit unit)
        {
            ScanData scanData = null;
            int instanceID = unit.GetInstanceID();
            if (_dataCache.ContainsKey(instanceID))
            {
                scanData = _dataCache[instanceID];
            }
            if (scanData == null)
            {
                scanData = CreateData(unit);
                if (scanData != null)
                {
                    _dataCache.Add(instanceID, scanData);
                }
                else
                {
                    return;
                }
            }

            // The flag keeps the entry through OnExit and ArrangeNullObject until RemoveData is
            // called with bAssist.
            scanData._isAssist = true;
            scanData._imageRadarPoint.sprite = GetSprite(unit.teamEnum, 3);
            scanData._imageRadarPoint.SetNativeSize();
        }
        private ScanData CreateData(Projectile projectile)
        {
            // This lookup only decides whether the projectile is tracked; the entry gets no dot
            // object or sprite here.
            Sprite sprite = GetSprite(projectile._team, 2);
            if (sprite == null) { return null; }

            ScanData scanData = new ScanData();
            scanData._instanceID = projectile.GetInstanceID();
            scanData._unit = null;
            scanData._nonPlayerUnit = null;
            scanData._projectile = projectile;

            return scanData;
        }

		/// <summary>
		/// With bAssist the assist flag is cleared and the entry removed. Without it, an assist
		/// entry is left as is and any other entry is removed with its dot returned. Unknown IDs do
		/// nothing.
		/// </summary>
		public void RemoveData(int iUnitInstanceID, bool bAssist = false)
        {
            if (_dataCache.ContainsKey(iUnitInstanceID))
            {
                ScanData data = _dataCache[iUnitInstanceID];
				if(bAssist)
				{
					data._isAssist = false;
				}
				else if(data._isAssist)
				{
					return;
				}
				if (data._radarPointObj != null)
				{
                	ResourceManager.ReturnObject(data._radarPointObj);
				}
            	_dataCache.Remove(iUnitInstanceID);
            }
        }

    	private Vector3 GetCurPos()
        {
            // Without a player the radar centres on the world origin.
            if (GameManager.Player == null || GameManager.Player.transform == null)
            {
                return Vector3.zero;
            }
            return GameManager.Player.transform.position;
        }

        /// <summary>
        /// Same ally-or-enemy test as GetSprite but returns the inspector lists; null for other
        /// teams.
        /// </summary>
        private List<Sprite> GetSpriteList(ETeam a_team)
        {
            if (GameManager.instance.GetCurUnit().IsAlly(a_team))
            {
                return _uiResource._allyRadarPointSpriteList;
            }
            else if (GameManager.instance.GetCurUnit().IsEnemy(a_team))
            {
                return _uiResource._enemyRadarPointSpriteList;
            }
            return null;
        }

        /// <summary>
        /// The index picks the dot style: call sites use 0 for units, 2 for projectiles and 3 for
        /// assist units. Teams that are neither ally nor enemy of the current unit get null, which
        /// callers take as a reason not to track.
        /// </summary>
        private Sprite GetSprite(ETeam a_team, int index)
        {
            if (GameManager.instance.GetCurUnit().IsAlly(a_team))
            {
                return UIManager.instance._uiResources._spriteAllyRadarPoint[index];
            }
            else if (GameManager.instance.GetCurUnit().IsEnemy(a_team))
            {
                return UIManager.instance._uiResources._spriteEnemyRadarPoint[index];
            }
            return null;
        }
    }
}
