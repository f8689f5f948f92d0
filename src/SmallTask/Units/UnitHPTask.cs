/*
 * A value of zero makes the unit invincible for the task's time. Any other value heals the unit
 * once by a fraction of max HP, capped at max HP, and nothing is undone at expiry.
 */
namespace TELRATO.SmallTask.Units
{
    public class UnitHPTask : DefaultTask
    {


        public UnitHPTask(Unit unit, float value, float time)
            : base(unit, value, time)
        {
        }

        /// <summary>
        /// Task 시작
        /// </summary>
        public override void Start()
        {
            if( _value == 0 )
            {
                _unit.IsInvincible = true;
            }
            else
            {
                // Value is in hundredths of a percent: max HP 1000 and a value of 2500 add 250.
                _unit.hp += (int)(_unit.maxHP * _value * 0.0001f);
                if (_unit.hp > _unit.maxHP)
                {
                    _unit.hp = _unit.maxHP;
                }
            }
            _state = EState.Update;
        }

        /// <summary>
        /// 효과 취소(시간만료)
        /// </summary>
        protected override void UnApply()
        {

            // Only the invincibility case has anything to undo.
            if( _value == 0 )
            {
                _unit.IsInvincible = false;
            }
        }
    }
}
