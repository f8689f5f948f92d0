/*
 * Restores the unit's shield by the table's shield points: a broken shield goes through Recorvery
 * and an intact one through Regen. Units without a shield are left as they are, and the task
 * completes at once.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Players
{
    public class ShieldTask : Task
    {
        protected SkillEffectShieldData _tableData;
        protected Unit _unit;

        public ShieldTask(Unit unit, SkillEffectShieldData tableData)
        {
            _unit = unit;
            _tableData = tableData;
        }

        public override void Start()
        {
            if( _unit._UnitShield != null)
            {
                if( _unit._UnitShield.IsBroken() )
                {
                    _unit._UnitShield.Recorvery( _tableData.ShieldPoint );
                }
                else
                {
                    _unit._UnitShield.Regen(_tableData.ShieldPoint);
                }
            }

            _state = EState.Complete;
        }

    }
}
