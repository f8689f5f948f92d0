/*
 * Spawns one drone beside a unit and gives it a target. Start loads the drone prefab and places it
 * at an offset relative to the unit, mirrored if a Shield-tagged collider on the enemy layer lies
 * in the way. It then picks a target with FindEnemy, records it in a caller-supplied list of
 * targeted instance IDs, and plays a sound and a spawn effect. Because that list is passed in and
 * appended to, tasks that share it steer later drones toward enemies not yet chosen. The task
 * completes within Start.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class DroneSpawnTask : Task
    {
        private const int MAX_FIND_ENEMY = 3;
        private const float SERCH_DISTANCE = 1000.0f;
        protected Unit _unit;
        protected Vector3 _relativePosition = Vector3.zero;
        protected string _spawnFxPath = string.Empty;
        private int _index;
        /// <summary>
        /// Instance IDs already targeted; the caller owns this list and it is appended to here.
        /// </summary>
        private List<int> _TargetedList;
        private int _layerMask;
        /// <summary>
        /// Fixed buffer for the non-allocating raycast, so at most 20 hits are seen.
        /// </summary>
        private RaycastHit[] _hits = new RaycastHit[20];

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="relativePosition">플레이어 기준에서 상대적인 위치</param>
        public DroneSpawnTask(Unit unit, Vector3 relativePosition, string spawnFxPath, List<int> targetedList, int index)
        {
            _unit = unit;
            _relativePosition = relativePosition;
            _spawnFxPath = spawnFxPath;
            _index = index;
            _TargetedList = targetedList;
            // NameToLayer gives a layer index, and shifting 1 by it makes the one-bit mask the
            // raycast filters on.
            _layerMask = 1 << LayerMask.NameToLayer("UnitEnemy");
        }

        public override void Start()
        {
            if (_unit != null)
            {
                GameObject _prefabGO = Singleton<ResourceManager>.instance.LoadResource<GameObject>("munit_Air_Drone_Ally", true, true);

                if (_prefabGO != null)
                {
                    AIAgent drone = _prefabGO.gameObject.GetComponent<AIAgent>();
                    // TransformPoint turns the offset into world space, so it follows the unit's
                    // rotation: an offset of (5, 0, 0) lands 5 units to the unit's right.
                    Vector3 position = _unit.transform.TransformPoint(_relativePosition);
                    bool isHit = false;
                    // Casts from the unit toward the spawn point and stops at its distance, so
                    // only colliders between the two count.
                    int hitCount = Physics.RaycastNonAlloc(_unit.transform.position, (position - _unit.transform.position).normalized, _hits, Vector3.Distance(_unit.transform.position, position), _layerMask);

                    for(int i = 0; i < hitCount; ++i)
                    {
                        if( _hits[i].collider.tag == "Shield")
                        {
                            isHit = true;
                            break;
                        }
                    }
                    if(isHit)
                    {
                        // Negating the offset puts the drone on the opposite side: (5, 0, 0)
                        // becomes (-5, 0, 0) in the unit's space.
                        position = _unit.transform.TransformPoint(-_relativePosition);
                    }

                    if (drone != null)
                    {
                        drone.Owner.Initialize();
                        drone.Owner.ParentUnit = _unit;
                        Unit specialTarget = FindEnemy(drone);
                        // The target is stored through ParentUnit, which was set to the spawning
                        // unit above, and it may be null when nothing is found.
                        drone.Owner.ParentUnit.SpecialTarget = specialTarget;
                        drone.transform.position = position;
                        drone.transform.rotation = _unit.transform.rotation;
                        if (specialTarget != null)
                        {
                            AddTargedUnit(specialTarget.cachedInstanceID);
                        }
                        // Reset runs only after the owner, target, position and rotation are set.
                        drone.Reset();
                    }
                    // The sound plays even if the prefab has no AIAgent.
                    Singleton<SoundManager>.instance.Play("sound_weapon_drone_fire", EAudioGroup.PlayerWeaponFire, false, true, position);

                    GameObject spawnGO = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_spawnFxPath, true, true);
                    if (spawnGO != null)
                    {
                        spawnGO.transform.position = position;
                        ParticleController particleController = spawnGO.GetComponent<ParticleController>();
                        particleController.SetLifeTime(1.0f);
                        particleController.Play();
                    }
                    
                }
            }
            _state = EState.Complete;
        }
        /// <summary>
        /// Keeps the list free of duplicates so the modulo fallback in FindEnemy cycles through
        /// distinct units.
        /// </summary>
        private void AddTargedUnit(int instanceID)
        {
            if( IsTargetedUnit(instanceID))
            {
                return;
            }
            _TargetedList.Add(instanceID);
        }

        private bool IsTargetedUnit(int instanceID)
        {
            int iCount = _TargetedList.Count;
            for (int i = 0; i < iCount; ++i)
            {
                if( _TargetedList[i] == instanceID )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Picks, from the enemy list for the drone's team, the live, detectable, rendered unit
        /// whose direction from the player makes the smallest angle with the camera's forward.
        /// Units behind the view and units already targeted are skipped. Angles are measured from
        /// GameManager.Player and the camera, not from _unit.
        /// </summary>
        public Unit FindEnemy(AIAgent drone)
        {
            Unit closest = null;
            List<Unit> listEnemy = Singleton<UnitManager>.instance.GetEnemyList(drone.Owner.teamEnum);
            Vector3 playerPostion = GameManager.Player.transform.position;
            Vector3 playerForward = CameraManager._Instance._Camera.transform.forward;
            // Despite its name, this holds the smallest angle found so far, in degrees.
            float distance = float.MaxValue;
            Unit unit = null;
            
            for ( int i = 0; i < listEnemy.Count; ++i)
            {
                unit = listEnemy[i];

                if ( unit == null || !unit.isActiveAndEnabled)
                {
                    continue;
                }

                if( unit.death || !unit.IsDetectable)
                {
                    continue;
                }

                if ( !unit.RenderVisible )
                {
                    continue;
                }

                Vector3 direction = (unit.transform.position - playerPostion).normalized;
                float dot = Vector3.Dot(playerForward , direction);

                // A negative dot means the enemy is more than 90 degrees off the view direction.
                if (dot < 0)
                {
                    continue;
                }

                if (IsTargetedUnit(unit.cachedInstanceID))
                {
                    continue;
                }

                // Example: enemies at 10 and 25 degrees off the camera's forward leave the
                // 10-degree one chosen.
                float angle = Vector3.Angle(playerForward, direction);
                if (distance > angle)
                {
                    distance = angle;
                    closest = unit;
                }
            }

            // With no fresh target, an already targeted unit is reused and chosen by this drone's
            // index: index 4 with 3 entries picks entry 1.
            if( closest == null && _TargetedList.Count > 0)
            {
                int i = _index % _TargetedList.Count;
                closest = Singleton<UnitManager>.instance.GetUnitInstanceID( _TargetedList[i] );
            }



            return closest;
        }
    }
}
