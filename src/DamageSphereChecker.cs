/*
 * Carries the same damage parameters as DamageSphere but without a collider or GameObject: it
 * holds a world position and radius, and a caller passes in each overlapping Unit or WorldObject.
 * Init copies the parameters, takes the radius from the ammo data and caches the main camera's
 * transform. SetEmp and SetSendTask must follow Init, since Init clears the EMP flag. Each
 * OnTriggerEnter overload applies the team and camera-distance filters and enqueues damage events
 * or task senders with FormulaManager.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRATO.SmallTask;

namespace TELRATO
{
    public class DamageSphereChecker
    {
        public string _strAttackUnitName = string.Empty;
        public ETeam _teamEnum = ETeam.Team1;
        public Unit _parentUnit = null;
        public WeaponBaseData _weaponbaseData = null;
        public AmmoData _ammoData = null;
        public int _iTargetManagerGroupIndex = -1;
        public int _iAddDamageValue = 0;
        public bool _bIgnoreTeam = false;
        public bool _bEmp = false;
        protected List<Task> _listSendTask = null;
        protected int _checkLayer = -1;
        /// <summary>
        /// Origin passed to every damage event, in place of a transform position.
        /// </summary>
        public Vector3 _position = Vector3.zero;
        /// <summary>
        /// Radius that DamageSphereProcessor compares against target distance minus bound radius.
        /// </summary>
        public float _damageRange = 0;
        /// <summary>
        /// Cached once in Init, so Camera.main must exist when Init runs; later checks keep using
        /// this transform.
        /// </summary>
        protected Transform _cachedCamTransform = null;
 
        public void Init(Vector3 position, ETeam team, WeaponBaseData weaponbaseData, AmmoData ammoData, int iTargetManagerGroupIndex, int iAddDamageValue, bool ignoreTeam = false, string strAttackUnitName = "", Unit parentUnit = null)
        {
            _strAttackUnitName = strAttackUnitName;
            _teamEnum = team;
            _weaponbaseData = weaponbaseData;
            _ammoData = ammoData;
            _iTargetManagerGroupIndex = iTargetManagerGroupIndex;
            _bIgnoreTeam = ignoreTeam;
            _iAddDamageValue = iAddDamageValue;
            _parentUnit = parentUnit;
            _bEmp = false;
            _checkLayer = -1;

            _position = position;
            // Reads the ammo data directly, so ammoData must not be null.
            _damageRange = _ammoData._fDamageRange;
            _cachedCamTransform = Camera.main.transform;
        }

        public void SetEmp(bool bEmp)
        {
            _bEmp = bEmp;
        }

        public void SetSendTask(List<Task> listSendTask)
        {
            _listSendTask = listSendTask;
        }

        public void OnTriggerEnter(Unit unit)
        {
            // Null targets are ignored rather than treated as hits.
            if (unit == null)
            {
                return;
            }

            bool bFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
            // Enemy and neutral targets always pass; allies pass only when friendly fire is on for
            // the stage.
            if (UnitManager.IsEnermy(_teamEnum, unit.teamEnum) || UnitManager.IsNeutral(_teamEnum, unit.teamEnum) || (bFriendlyFire))
            {
                float fCameraDistance = 0;
                // Trains are measured from their bounds center, the same point
                // DamageSphereProcessor uses for its overlap test.
                if (unit.UnitType == EUnitType.Train)
                {
                    fCameraDistance = Vector3.Distance(_cachedCamTransform.position, unit.BoundWorldCenterPos);
                }
                else
                {
                    fCameraDistance = Vector3.Distance(_cachedCamTransform.position, unit.transform.position);
                }

                // Near the camera, rendered visible, or a PVP stage: any one of these lets the hit
                // through.
                if (fCameraDistance < GameManager.instance._fCullingIgnoreDistance || unit.RenderVisible || Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
                {
                    // EMP blocks the damage event but not the send tasks that follow.
                    if (!_bEmp)
                    {
                        UnitDamageFormulaEvent unitDamageFormulaEvent = new UnitDamageFormulaEvent();
                        unitDamageFormulaEvent.Init(_teamEnum, _position, _weaponbaseData, _ammoData, unit, _iTargetManagerGroupIndex, _iAddDamageValue, _bIgnoreTeam, _strAttackUnitName, _parentUnit);
                        Singleton<FormulaManager>.instance.AddEvent(unitDamageFormulaEvent);
                    }

                    if (_listSendTask != null && _listSendTask.Count > 0)
                    {
                        Singleton<FormulaManager>.instance.AddTask(new FormulaManager.TaskSender(_parentUnit, unit, _listSendTask));
                    }
                }
            }
        }

        public void OnTriggerEnter(WorldObject worldObj)
        {
            if (worldObj == null)
            {
                return;
            }

            bool bFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
            if (UnitManager.IsEnermy(_teamEnum, worldObj.teamEnum) || UnitManager.IsNeutral(_teamEnum, worldObj.teamEnum) || (bFriendlyFire))
            {
                // World objects are judged by camera distance alone, with no visibility or PVP
                // exception.
                float fCameraDistance = Vector3.Distance(_cachedCamTransform.position, worldObj.transform.position);
                if (fCameraDistance < GameManager.instance._fCullingIgnoreDistance)
                {
                    WorldObjDmgFormularEvent worldObjDmgFormularEvent = new WorldObjDmgFormularEvent();
                    worldObjDmgFormularEvent.Init(_teamEnum, _position, _weaponbaseData, _ammoData, worldObj, _iTargetManagerGroupIndex, _iAddDamageValue, _bIgnoreTeam, _strAttackUnitName, _parentUnit);
                    Singleton<FormulaManager>.instance.AddEvent(worldObjDmgFormularEvent);
                }
            }
        }
    }
}
