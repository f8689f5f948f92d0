/*
 * Heals the unit once by a percentage of its max HP, capped at max HP, and completes at once.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Units
{
    public class UnitHPTypeB : Task
    {
        protected Unit _unit = null;
        protected int _value = 0;
        public UnitHPTypeB(Unit unit, int value)
        {
            _unit = unit;
            _value = value;
        }

        public override void Start()
        {
            // Max HP 800 and a value of 25 add 200; fractions are truncated toward zero.
            int hp = (int)( (float)_unit.maxHP * (float)_value * 0.01f);
            _unit.hp += hp;
            if(_unit.hp > _unit.maxHP)
            {
                _unit.hp = _unit.maxHP;
            }
            _state = EState.Complete;
        }
        
    }
}
