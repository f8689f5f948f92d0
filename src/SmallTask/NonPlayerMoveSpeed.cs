/*
 * Sets a fixed forward top speed on every listed enemy that has a NonPlayerUnit with an AI agent,
 * then completes at once. The values stay in force until Destroy releases the recorded attribute
 * units.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask
{
    public class NonPlayerMoveSpeed : NonplayerUnitsPropertyTask
    {
        public NonPlayerMoveSpeed(Unit unit, float value, List<Unit> enemyList)
            : base(unit, value, enemyList)
        {
        }

        public override void Start()
        {
            foreach (Unit target in _enemyList)
            {
                NonPlayerUnit npc = target.gameObject.GetComponent<NonPlayerUnit>();
                if (npc != null)
                {
                    // The unit is recorded, and so released later, only when an agent exists to
                    // take it.
                    AttributeUnit attribute = new AttributeUnit.Fixed(_value);
                    if (npc.agent != null)
                    {
                        npc.agent.AiBehaviourProperty._ForwardMaxSpeedData.AddUnit(attribute);
                        _listattributeUnit.Add(attribute);
                    }
                }
            }
            // Base Start marks the task complete right after the values are applied.
            base.Start();
        }
    }
}
