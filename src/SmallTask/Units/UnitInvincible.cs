/*
 * Makes the unit invincible for the given time and clears the flag when the time runs out; the
 * base value is fixed at zero.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Units
{
    public class UnitInvincible : DefaultTask
    {
        public UnitInvincible(Unit unit, float time)
            : base(unit, 0, time)
        {
        }

        /// <summary>
        /// Task 시작
        /// </summary>
        public override void Start()
        {
            _unit.IsInvincible = true;

            _state = EState.Update;
        }

        /// <summary>
        /// 효과 취소(시간만료)
        /// </summary>
        protected override void UnApply()
        {
            _unit.IsInvincible = false;
        }
    }
}
