/*
 * A turret binds to its agent, loads its weapon and ammo table rows, and locates its body, barrel
 * and muzzle transforms. It owns one weapon action per EWeaponActionType and sends Start, Stop and
 * the callback to the currently selected one, while Update drives all of them. Initialize must run
 * first, Start selects the action and the attack range, and Update refreshes the cached barrel
 * pose that IsInAngleToFire reads. LegacyAimTo turns the body on yaw and the barrel on pitch, with
 * the speed limited per frame.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRATO;
using TELRATO.AI;


namespace TELRATO
{
    public class AIWeaponBase
    {
        public AIAgent                  Owner;
        protected	int					_weaponIndex;
        protected	AmmoData		    _ammoData;
        protected	WeaponBaseData		_weaponBaseData;

        private EWeaponActionType	      _curWeaponType;
        /// <summary>
        /// Indexed by the EWeaponActionType value. _curWeaponType picks which entry receives Start,
        /// Stop and the callback.
        /// </summary>
        private AIWeapon[]		          _weaponAction 			    = new AIWeapon[3];
        	
        protected	bool				          _hasTargetInRange;

        public readonly AITurretMoveProperty  MoveProperty            = new AITurretMoveProperty();
        protected   Transform                 _meshObject;
        protected   Transform                 _weaponBody;
        protected   Transform                 _weaponBarrel;
        protected   Transform                 _meshWeapon;

        protected   Vector3                   _cachedMeshWeaponPos    = Vector3.zero;
        protected   Quaternion                _cachedMeshWeaponRot    = Quaternion.identity;
        protected   List<Transform>           _muzzleList             = new List<Transform>();

        /// <summary>
        /// An attack range of 0 makes IsInAngleToFire fail until Start sets a range.
        /// </summary>
        private     float                     _attackRange;
        //---------------------------------------------------------------------
        // Caching
        //  It decrease a little cpu spike(for target position, character transform position).
        //---------------------------------------------------------------------
        public Vector3 cachedMeshWeaponPos { get { return _cachedMeshWeaponPos; } }
        public Quaternion cachedMeshWeaponRot { get { return _cachedMeshWeaponRot; } }

        //---------------------------------------------------------------------
        // Accessors
        //---------------------------------------------------------------------
        public AIAgent                      agent { get { return Owner; } set { Owner = value; } }
        public int                      weaponIndex 			            { get { return _weaponIndex; } set { _weaponIndex = value; } }
        public AmmoData			  ammoData 				  { get { return _ammoData; } }
        public WeaponBaseData		weaponBaseData 		{ get { return _weaponBaseData; } }
        public bool			          hasTargetInRange 		{ get { return _hasTargetInRange; } }
        public Transform          weaponBarrel          { get { return _weaponBarrel; } }


        
        public Vector3 GetMuzzlePosition(int slotIndex)
        {
            if (slotIndex >= _muzzleList.Count)
            {
                return _meshWeapon.position;
            }
            return _muzzleList[slotIndex].position;
        }

        public Transform GetMuzzle(int slotIndex)
        {
            if (slotIndex >= _muzzleList.Count)
            {
                return _meshWeapon;
            }
            return _muzzleList[slotIndex];
        }

        public bool HasMuzzleSlot(int slotIndex)
        {
            if (slotIndex >= _muzzleList.Count)
            {
                return false;
            }
            return _muzzleList[slotIndex] != null;
        }

        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------
        public AIWeaponBase()
        {}

        //---------------------------------------------------------------------
        // Target
        //---------------------------------------------------------------------
        public Unit target
        {
            get
            {
                // This is read fresh from the agent on every access, so it can become null between
                // two calls in the same frame.
                return agent.GetEnemy();
            }
        }


        /// <summary>
        /// Returns false, without building any actions, if the agent has no weapon index list or
        /// the weapon or ammo row is missing. On success it preloads one pooled instance of the
        /// ammo prefab, creates the three actions and selects eNormal.
        /// </summary>
        public virtual bool Initialize(AIAgent aiAgent, int wpIndex, PerformAttackProp performAttack=null)
        {
            agent                 = aiAgent;
            weaponIndex           = wpIndex;

            // Only whether the list is empty is checked. The index actually used is wpIndex.
            if (agent.AiBehaviourProperty.WeaponIndexList == null || agent.AiBehaviourProperty.WeaponIndexList.Length == 0)
            {
                Debug.LogError("weapon index error.");
                return false;
            }            

            _weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponIndex);

            if (_weaponBaseData != null)
            {
                _ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(_weaponBaseData ._iAmmoSetIndex);
            }

            if (_weaponBaseData == null || _ammoData == null)
            {
                Debug.LogError("weapon base, ammo data error.");
                return false;
            }

            CreateTrackingNode(performAttack);
            _hasTargetInRange = false;
            
            Singleton<ResourceManager>.instance.PreloadResource(_ammoData._strResourcePath, 1, ResourceManager.EPoolType.Normal);


            _attackRange        = 0.0f;

            _weaponAction[(int)EWeaponActionType.eNormal]       = new NormalWeapon();
            _weaponAction[(int)EWeaponActionType.ePrearrange]        = new LaserWeapon();
            _weaponAction[(int)EWeaponActionType.ePrearrangeFixed]   = new FixedLaserWeapon();

            for (int i = 0; i < (int) EWeaponActionType.eMax; ++i)
            {
                _weaponAction[i].Initialize(this);
            }
            _curWeaponType = EWeaponActionType.eNormal;

            return true;
        }


        /// <summary>
        /// Zeroing the range stops firing through IsInAngleToFire until the next Start.
        /// </summary>
        public virtual void Reset()
        {
            _attackRange        = 0.0f;

            for (int i = 0; i < (int)EWeaponActionType.eMax; ++i)
            {
                _weaponAction[i].Reset();
            }
        }


        //---------------------------------------------------------------------
        // create a weapon and muzzle node.
        //---------------------------------------------------------------------
        public void CreateTrackingNode(TELRATO.AI.PerformAttackProp performAttack)
        {
            //함선의 _weaponBody와 혼동하지 말것.
            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");
            if (_meshObject == null)
            {
                _meshObject = agent.transform;
            }

            Transform weaponBody = null;
            // A weapon body given with the attack takes priority over searching for a node whose
            // name starts with the prefix.
            if (performAttack != null && performAttack.WeaponBody != null)
            {
                weaponBody = performAttack.WeaponBody;
            }
            else
            {
                weaponBody = Utility.SearchHierarchyForTransformByPrefix(_meshObject, "dum_WeaponBody_");
            }

            SetWeaponNode(weaponBody);
        }


        /// <summary>
        /// After this the muzzle list holds at least one entry, with the agent transform as the
        /// fallback, so Start always passes a slot count of 1 or more. If no body is found,
        /// _weaponBarrel keeps its previous value.
        /// </summary>
        public void SetWeaponNode(Transform weaponBody)
        {
            if (weaponBody == null)
            {
                weaponBody = Utility.SearchHierarchyForTransform(agent.transform, "soc_weapon_gun_01_L");
            }
            _weaponBody = weaponBody;

            if (_weaponBody != null)
            {
                _weaponBarrel = Utility.SearchHierarchyForTransformByPrefix(_weaponBody, "dum_WeaponBarrel_");
            }

            _muzzleList.Clear();
            if (_weaponBarrel != null)
            {
                TELRATO.Utility.SearchAllForTransformByPrefix(_muzzleList, _weaponBarrel, "eff_fire_");
            }
            if (_muzzleList.Count == 0)
            {
                _muzzleList.Add(agent.transform);
            }
        }



        //---------------------------------------------------------------------
        // Tracking properties
        //---------------------------------------------------------------------
        public void SetMoveProperties(AITurretMoveProperty prop)
        {
            // Values are copied one by one into the readonly MoveProperty, so later changes to
            // prop do not affect this turret.
            MoveProperty.HorizontalAngularVelocity      = prop.HorizontalAngularVelocity;
            MoveProperty.VerticalAngularVelocity        = prop.VerticalAngularVelocity;
            MoveProperty.MaxHorizontalAngle             = prop.MaxHorizontalAngle;
            MoveProperty.MaxPositiveVerticalAngle       = prop.MaxPositiveVerticalAngle;
            MoveProperty.MaxNegativeVerticalAngle       = prop.MaxNegativeVerticalAngle;
            MoveProperty.AngleOfAttack                  = prop.AngleOfAttack;
        }


        //---------------------------------------------------------------------
        // Attack method
        //---------------------------------------------------------------------
        public void Start(AttackProperty attkProp)
        {
            // The attack type picks the action, and its weapon body rebinds the nodes before the
            // muzzle count is passed on as the slot count.
            _curWeaponType  = attkProp.attkType;
            _attackRange    = attkProp.attackRange;
            SetWeaponNode(attkProp.weaponBody);
            _weaponAction[(int)_curWeaponType].Start(attkProp, _muzzleList.Count);
        }


        public void Stop()
        {
            // Only the current action is stopped. Actions left over from an earlier type keep
            // running.
            _weaponAction[(int)_curWeaponType].Stop();
        }


        public void Update()
        {
            // Caching has to come before the action updates, so their cone checks use this frame's
            // barrel pose.
            CachingTrasnform();

            for (int i = 0; i < (int)EWeaponActionType.eMax; ++i)
            {
                if (_weaponAction[i] != null)
                {
                    _weaponAction[i].Update();
                }
            }
        }


        //---------------------------------------------------------------------
        // Caching Function
        //---------------------------------------------------------------------
        private void CachingTrasnform()
        {
            // The barrel pose is used when there is one. Otherwise the mesh object stands in.
            if (_weaponBarrel != null)
            {
                _cachedMeshWeaponPos    = _weaponBarrel.position;
                _cachedMeshWeaponRot    = _weaponBarrel.rotation;
            }
            else
            { 
                _cachedMeshWeaponPos    = _meshObject.position;
                _cachedMeshWeaponRot    = _meshObject.rotation;
            }
        }


        //---------------------------------------------------------------------
        // Check function
        //---------------------------------------------------------------------

        public virtual bool IsInAngleToFire(Vector3 targetPos)
        {
            // Any range below 1, including the zero set by Reset, disables firing.
            if (_attackRange < 1)
            {
                return false;
            }

            Vector3 diff = targetPos - _cachedMeshWeaponPos;

            //Already there!
            if(diff.sqrMagnitude == 0f)
            { 
                return false;
            }
            
            // The cone test is in the barrel's own frame: the rotation that points at the target
            // is expressed relative to the cached barrel rotation. For example, with an
            // AngleOfAttack of 15, a target 10° off on yaw and 20° off on pitch fails on pitch.
            if (diff.magnitude > _attackRange)
            {
                return false;
            }

            Quaternion destRotation         = Quaternion.LookRotation(diff.normalized);
            Quaternion diffBtwctorAndWp     = Quaternion.Inverse(_cachedMeshWeaponRot) * destRotation;
            Vector3 localA2BByAngle         = Utility.GetPtoN180Angle(diffBtwctorAndWp.eulerAngles);

            if (Mathf.Abs(localA2BByAngle.x) > MoveProperty.AngleOfAttack || Mathf.Abs(localA2BByAngle.y) > MoveProperty.AngleOfAttack)
            {
                return false;
            }

            return true;
        }


        //---------------------------------------------------------------------
        // Aim function
        //  A horizontal axis is _weaponBody
        //  A vertical axis is _weaponBarrel
        //---------------------------------------------------------------------

        public void LegacyAimTo(Vector3 targetPos)
        {
            // Yaw is applied to _weaponBody and pitch to _weaponBarrel, so both must exist.
            if (_weaponBody == null || _weaponBarrel == null)
            {
                return; 
            }

            Vector3 dir = (targetPos - _weaponBarrel.position).normalized;
            if (dir.sqrMagnitude < 0.01f)
            {
                return; 
            }

            // --- Clamp ---
            Quaternion tgtRot               = Quaternion.Inverse(_meshObject.rotation) * Quaternion.LookRotation(dir);
            // Target angles are measured in the mesh object's frame. Because Unity's positive X
            // rotation pitches down, the lower bound of -MaxPositiveVerticalAngle limits upward
            // aim.
            Vector3 dstXYZAngles            = Utility.GetPtoN180Angle(tgtRot.eulerAngles);
            dstXYZAngles.y                  = Mathf.Clamp(dstXYZAngles.y, -MoveProperty.MaxHorizontalAngle, MoveProperty.MaxHorizontalAngle);
            dstXYZAngles.x                  = Mathf.Clamp(dstXYZAngles.x, -MoveProperty.MaxPositiveVerticalAngle, MoveProperty.MaxNegativeVerticalAngle);

            // --- Horizontal axis operation - _weaponBody --- 
            Quaternion bod                  = Quaternion.Inverse(_meshObject.rotation) * _weaponBody.rotation;
            float curYAngle                 = Utility.GetPtoN180Angle(bod.eulerAngles.y);
            // This gives the signed remaining yaw from the current angle to the target. For
            // example, a current angle of 10° and a target of 40° gives +30°.
            curYAngle                       = -Mathf.DeltaAngle(dstXYZAngles.y, curYAngle);
    
            float maxDelta                  = MoveProperty.HorizontalAngularVelocity * Time.deltaTime; 
            // The step is capped at the angular velocity times deltaTime. At 90°/s and 0.02 s that
            // is 1.8°, so a 30° turn takes several frames.
            curYAngle                       = Mathf.Min(Mathf.Abs(curYAngle), maxDelta) * Mathf.Sign(curYAngle);

            // --- Vertical axis operation - _weaponBarrel --- 
            Quaternion barrel               = Quaternion.Inverse(_weaponBody.rotation) * _weaponBarrel.rotation;
            Vector3 orgXYZRotation          = Utility.GetPtoN180Angle(barrel.eulerAngles);
            float curXAngle                 = dstXYZAngles.x - orgXYZRotation.x;
            
            maxDelta                        = MoveProperty.VerticalAngularVelocity * Time.deltaTime; 
            curXAngle                       = Mathf.Min(Mathf.Abs(curXAngle), maxDelta) * Mathf.Sign(curXAngle);
	
            // --- Execute --- 
            _weaponBody.rotation           *= Quaternion.Euler(new Vector3(0f, curYAngle, 0f));
            _weaponBarrel.rotation         *= Quaternion.Euler(new Vector3(curXAngle, 0f, 0f));
        }

     
        public void PlayMuzzleflash(int slotIndex)
        {
            // A weapon with no muzzle effect path plays no flash.
            if(_weaponBaseData._strEffect == null || _weaponBaseData._strEffect.Length < 1)
            {
                return;
            }

            Transform muzzle    = _muzzleList[slotIndex];

            Vector3 spawnPos    = _muzzleList[slotIndex].position;
            GameObject go       = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_weaponBaseData._strEffect, true, true);
            if (go != null)
            {
                // The flash is parented to the muzzle so it moves with the barrel, then handed to
                // the ParticleManager.
                go.transform.SetParent(muzzle);
                go.transform.position = spawnPos;
                Singleton<ParticleManager>.instance.Add(go, false, true, true);
            }
        }


        public Vector3 GetMuzzleForward(int slotIndex)
        {
            if (slotIndex >= _muzzleList.Count)
            {
                return _meshWeapon.forward;
            }
            return _muzzleList[slotIndex].forward;
        }

        /// <summary>
        /// The callback goes only to the action selected now, so it has to be registered again
        /// after Start changes the attack type.
        /// </summary>
        public void RegisterEventCallback(System.Action weaponSelect)
        {
            if(_weaponAction[(int)_curWeaponType] != null)
            {
                _weaponAction[(int)_curWeaponType].WeaponSelectCallback = weaponSelect;
            }
        }

        public AIWeapon CurrentWeaponAction
        {
            get
            {
                return _weaponAction[(int)_curWeaponType];
            }
        }
    }
}
