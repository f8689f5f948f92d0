/*
 * Batches DamageSphereChecker instances queued since the last physics step and resolves them by
 * distance tests instead of physics triggers. Each FixedUpdate with a non-empty queue tests every
 * active unit, then every active world object, against every queued checker. It then empties the
 * queue, so a checker acts in one step only.
 */
using System.Collections.Generic;
using UnityEngine;
using TELRATO.SmallTask;

namespace TELRATO
{
    public class DamageSphereProcessor : Singleton<DamageSphereProcessor>
    {
        /// <summary>
        /// Checkers waiting for the next FixedUpdate; emptied after each processing pass.
        /// </summary>
        List<DamageSphereChecker> _damageSphereList = new List<DamageSphereChecker>();

        protected DamageSphereProcessor()
        {

        }

        public void Initialize()
        {

        }

        public override void Release()
        {
            _damageSphereList.Clear();
            base.Release();
        }

        public void AddDamageSphere(DamageSphereChecker sphere)
        {
            // Null checkers are dropped so the loops below need no null test.
            if(sphere == null)
            {
                return;
            }

            _damageSphereList.Add(sphere);
        }

        private void Start()
        {
            _damageSphereList.Clear();
        }

        private void FixedUpdate()
        {
            int count = _damageSphereList.Count;
            if(count > 0)
            {
                CheckUnit();
                CheckWorldObj();

                // Cleared only after both passes, so a checker reaches units and world objects in
                // the same step and never again.
                _damageSphereList.Clear();
            }
        }

        private void CheckUnit()
        {
            Dictionary<int, Unit>.Enumerator em = Singleton<UnitManager>.instance.allUnitDicionary.GetEnumerator();
            while (em.MoveNext())
            {
                Unit unit = em.Current.Value;
                // Destroyed entries left in the dictionary and disabled units are skipped.
                if (unit == null || unit.transform == null)
                {
                    continue;
                }
                if (unit.isActiveAndEnabled == false)
                {
                    continue;
                }
            
                for (int i = 0; i < _damageSphereList.Count; ++i)
                {
                    float dist = Vector3.Distance(_damageSphereList[i]._position, unit.transform.position);
                    // Trains replace pivot distance with distance to their bounds center.
                    if (unit.UnitType == EUnitType.Train)
                    {
                        dist = Vector3.Distance(_damageSphereList[i]._position, unit.BoundWorldCenterPos);
                    }

                    // The target's bound radius is subtracted, so any overlap counts: distance 12,
                    // boundradius 3, range 10 gives 9 < 10, a hit. One target can be hit by
                    // several checkers in the same step.
                    if (dist - unit.boundradius < _damageSphereList[i]._damageRange)
                    {
                        _damageSphereList[i].OnTriggerEnter(unit);
                    }
                }
            }
        }

        private void CheckWorldObj()
        {
            Dictionary<int, WorldObject>.Enumerator em = Singleton<WorldObjectManager>.instance.WorldObjests.GetEnumerator();
            while (em.MoveNext())
            {
                WorldObject worldObj = em.Current.Value;
                if (worldObj == null || worldObj.transform == null)
                {
                    continue;
                }
                if (worldObj.isActiveAndEnabled == false)
                {
                    continue;
                }

                for (int i = 0; i < _damageSphereList.Count; ++i)
                {
                    float dist = Vector3.Distance(_damageSphereList[i]._position, worldObj.transform.position);
                    // World objects use the same overlap rule, always measured from their
                    // transform position.
                    if (dist - worldObj.boundradius < _damageSphereList[i]._damageRange)
                    {
                        _damageSphereList[i].OnTriggerEnter(worldObj);
                    }
                }
            }
        }
    }
}
