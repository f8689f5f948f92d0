/*
 * Raises a User's boost top speed, boost acceleration and boost deceleration for the task's time.
 * Each gets a Plus attribute unit sized from the engine's base value, and all three are kept in
 * one list that UnApply releases when the time runs out.
 */
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class BoostSpeedTask : DefaultTask
    {
        protected List<AttributeUnit> _listAttributeUnit = new List<AttributeUnit>();

        public BoostSpeedTask(Unit unit, float value, float time)
            : base(unit, value, time)
        { }

        public override void Start()
        {
            User user = _unit as User;
            if (user != null && user._engineMgr != null)
            {
                AttributeUnit attributeUnit = null;
                // Scale is in hundredths of a percent: a base top speed of 80 with a value of 250
                // adds 80 * 250 * 0.0001 = 2.
                attributeUnit = new AttributeUnit.Plus(user._engineMgr._engineData._fBoostMaxSpeed * _value * 0.0001f);
                user._engineMgr._BoostMaxSpeedData.AddUnit(attributeUnit);
                _listAttributeUnit.Add(attributeUnit);


                attributeUnit = new AttributeUnit.Plus(user._engineMgr._engineData._fBoostAccelerateSpeed * _value * 0.0001f);
                user._engineMgr._BoostAccSpeedData.AddUnit(attributeUnit);
                _listAttributeUnit.Add(attributeUnit);

                attributeUnit = new AttributeUnit.Plus(user._engineMgr._engineData._fBoostDeceletateSpeed * _value * 0.0001f);
                user._engineMgr._BoostDecSpeedData.AddUnit(attributeUnit);
                _listAttributeUnit.Add(attributeUnit);

            }
            // Without a User or engine manager the list stays empty, yet the timer still runs.
            _state = EState.Update;
        }

        protected override void UnApply()
        {
            for (int i = 0, n = _listAttributeUnit.Count; i < n; ++i)
            {
                if (_listAttributeUnit[i] != null)
                {
                    _listAttributeUnit[i].Release();
                }
            }
            _listAttributeUnit.Clear();
            // The list is cleared and dropped after release, and Task.Complete's guard keeps this
            // to one run per task.
            _listAttributeUnit = null;
        }
    }
}
