/*
 * Sets a fixed sensor radius on living non-player enemies inside the radar radius of the task's
 * unit, which is cast to User to read that radius. Each attribute unit is recorded so Destroy can
 * release it, and the task completes as soon as Start finishes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask
{
    public class NonPlayerSensorRadius : NonplayerUnitsPropertyTask
    {
        public NonPlayerSensorRadius(Unit unit, float value, List<Unit> enemyList)
            :base(unit, value, enemyList)
        {
        }

        public override void Start()
        {
            float fRadarRadius = ((User)_unit)._radarMgr.RadarRadius;

            foreach (Unit target in _enemyList)
            {
                float distance = Vector3.Distance( target.transform.position, _unit.transform.position);

                // The test is inclusive: with a radar radius of 500, an enemy exactly 500 away is
                // affected.
                if ( (fRadarRadius) >= distance)
                {

                    NonPlayerUnit npc = target.gameObject.GetComponent<NonPlayerUnit>();
                    if (npc != null && !npc.death)
                    {
                        AttributeUnit attribute = new AttributeUnit.Fixed(_value);
                        if (npc.agent != null)
                        {
                            npc.agent._SensorRadiusData.AddUnit(attribute);
                            _listattributeUnit.Add(attribute);
                        }
                    }
                }
            }
            base.Start();
        }
    }
}
