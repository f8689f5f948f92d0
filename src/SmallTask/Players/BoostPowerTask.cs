/*
 * Raises a User's maximum boost power for the task's time by adding one Plus attribute unit, and
 * releases that unit when the time runs out.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Players
{
    public class BoostPowerTask : DefaultTask
    {
        protected AttributeUnit _aUnit;

        public BoostPowerTask(Unit unit, float value, float time)
            : base(unit, value , time)
        { }

        public override void Start()
        {
            User user = _unit as User;
            if (user != null && user._engineMgr != null)
            {
                // _value is in hundredths of a percent: a max of 200 and a value of 500 give 200 *
                // 500 * 0.0001 = 10.
                _aUnit = new AttributeUnit.Plus(user._engineMgr._engineData._fBoostPowerMax * _value * 0.0001f);
                user._engineMgr._BoostPowerMaxData.AddUnit(_aUnit);
            }
            // The timer runs even when no unit was added, and UnApply's null check covers that
            // case.
            _state = EState.Update;
        }

        protected override void UnApply()
        {
            if( _aUnit != null)
            {
                _aUnit.Release();
                _aUnit = null;
            }
        }
    }
}
