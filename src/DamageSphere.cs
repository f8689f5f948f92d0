/*
 * A short-lived pooled trigger volume that turns whatever it overlaps into damage events. Awake
 * caches the SphereCollider, and Init then sets its radius from the ammo's damage range. The
 * optional SetEmp, SetSendTask and SetCheckLayer calls must come after Init, because Init resets
 * the EMP flag and the check layer. OnTriggerEnter filters each touched Unit or WorldObject by
 * team, the friendly-fire option and camera distance or visibility. It then queues a formula event
 * and an optional task sender with FormulaManager. Update returns the object to the pool once more
 * than 0.02 seconds of unpaused time has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRATO.SmallTask;

namespace TELRATO
{
    public class DamageSphere : MonoBehaviour
    {
        public string _strAttackUnitName = string.Empty;
        public ETeam _teamEnum = ETeam.Team1;
        public Unit _parentUnit = null;
        public SphereCollider _sphereCollider = null;
        public WeaponBaseData _weaponbaseData = null;
        public AmmoData _ammoData = null;
        public int _iTargetManagerGroupIndex = -1;
        public int _iAddDamageValue = 0;
        public bool _bIgnoreTeam = false;
        public bool _bEmp = false;
        /// <summary>
        /// Lifetime accumulated in Update; Init zeroes it so a reused pooled object starts a fresh
        /// lifetime.
        /// </summary>
        float _fTime = 0.0f;
        protected List<Task> _listSendTask = null;
        /// <summary>
        /// Layer index for the parent-Unit lookup in OnTriggerEnter; the lookup needs a value above
        /// zero, so -1 (set by Init) or 0 turns it off.
        /// </summary>
        protected int _checkLayer = -1;

        private void Awake()
        {
            _sphereCollider = GetComponent<SphereCollider>();
        }

        /// <summary>
        /// Resets every field a pooled instance may still hold from its last use; the radius comes
        /// from ammoData._fDamageRange, so ammoData must not be null and Awake must already have
        /// run.
        /// </summary>
        public void Init(ETeam team, WeaponBaseData weaponbaseData, AmmoData ammoData, int iTargetManagerGroupIndex, int iAddDamageValue, bool ignoreTeam = false, string strAttackUnitName = "", Unit parentUnit = null)
        {
            _strAttackUnitName = strAttackUnitName;
            _teamEnum = team;
            _sphereCollider.radius = ammoData._fDamageRange;
            _weaponbaseData = weaponbaseData;
            _ammoData = ammoData;
            _iTargetManagerGroupIndex = iTargetManagerGroupIndex;
            _bIgnoreTeam = ignoreTeam;
            _iAddDamageValue = iAddDamageValue;
            _fTime = 0.0f;
            _parentUnit = parentUnit;
            _bEmp = false;
            _checkLayer = -1;
        }

        public void SetEmp(bool bEmp)
        {
            _bEmp = bEmp;
        }

        public void SetSendTask(List<Task> listSendTask)
        {
            _listSendTask = listSendTask;
        }

        public void SetCheckLayer(int checkLayer)
        {
            _checkLayer = checkLayer;
        }

        void Update()
        {
            // Paused time is not counted, so the sphere stays alive for the whole pause.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }
            _fTime += Time.deltaTime;
            // Lifetime is only checked once per Update, so the sphere lives through the frame that
            // crosses 0.02 s; at frames of about 0.0167 s it is returned on the second frame, when
            // the total is about 0.033.
            if (_fTime > 0.02f)
            {
                ResourceManager.ReturnObject(gameObject);
            }
        }

        void OnTriggerEnter(Collider other)
        {
            // Both branches measure distance from Camera.main, so every hit is dropped while there
            // is no main camera.
            if (Camera.main == null)
            {
                return;
            }

            Unit unit = other.gameObject.GetComponent<Unit>();
            // A collider without its own Unit is traced up its parents only when it sits on the
            // configured check layer, such as a child collider of a larger unit.
            if (unit == null && _checkLayer > 0 && other.gameObject.layer == _checkLayer)
            {
                unit = other.gameObject.GetComponentInParent<Unit>();
            }

            if (unit != null)
            {
                bool bFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
                // Enemy and neutral teams always pass; allies pass only when the stage enables
                // friendly fire.
                if (UnitManager.IsEnermy(_teamEnum, unit.teamEnum) || UnitManager.IsNeutral(_teamEnum, unit.teamEnum) || (bFriendlyFire))
                {
                    float fCameraDistance = Vector3.Distance(Camera.main.transform.position, unit.transform.position);
                    // A unit is damaged when it is near the camera, rendered visible, or the stage
                    // is PVP; otherwise the hit is silently dropped.
                    if (fCameraDistance < GameManager.instance._fCullingIgnoreDistance || unit.RenderVisible || Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
                    {
                        // EMP suppresses only the damage event; queued send tasks still go out
                        // below.
                        if (!_bEmp)
                        {
                            UnitDamageFormulaEvent unitDamageFormulaEvent = new UnitDamageFormulaEvent();
                            unitDamageFormulaEvent.Init(_teamEnum, transform.position, _weaponbaseData, _ammoData, unit, _iTargetManagerGroupIndex, _iAddDamageValue, _bIgnoreTeam, _strAttackUnitName, _parentUnit);
                            Singleton<FormulaManager>.instance.AddEvent(unitDamageFormulaEvent);
                        }

                        if (_listSendTask != null && _listSendTask.Count > 0)
                        {
                            Singleton<FormulaManager>.instance.AddTask(new FormulaManager.TaskSender(_parentUnit, unit, _listSendTask));
                        }
                    }
                }
            }
            else
            {
                // World objects get no visibility or PVP exception; only the camera-distance test
                // applies.
                WorldObject worldObj = other.gameObject.GetComponentInParent<WorldObject>();
                if (worldObj != null)
                {
                    bool bFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;

                    if (UnitManager.IsEnermy(_teamEnum, worldObj.teamEnum) || UnitManager.IsNeutral(_teamEnum, worldObj.teamEnum) || (bFriendlyFire))
                    {
                        float fCameraDistance = Vector3.Distance(Camera.main.transform.position, worldObj.transform.position);
                        if (fCameraDistance < GameManager.instance._fCullingIgnoreDistance)
                        {
                            WorldObjDmgFormularEvent worldObjDmgFormularEvent = new WorldObjDmgFormularEvent();
                            worldObjDmgFormularEvent.Init(_teamEnum, transform.position, _weaponbaseData, _ammoData, worldObj, _iTargetManagerGroupIndex, _iAddDamageValue, _bIgnoreTeam, _strAttackUnitName, _parentUnit);
                            Singleton<FormulaManager>.instance.AddEvent(worldObjDmgFormularEvent);
                        }
                    }
                }
            }
        }
    }
}
