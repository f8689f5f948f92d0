/*
 * Raises a User's forward and backward top speed for the task's time. It adds a Plus attribute
 * unit to each, sized from the current base speed, and releases both when the time runs out.
 */
using System.Collections.Generic;

namespace TELRATO.SmallTask.Players
{
    public class PlayerMoveSpeedTask : DefaultTask
    {
        protected List<AttributeUnit> _listAttributeUnit = new List<AttributeUnit>();

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value">이동 속도 증가량</param>
        /// <param name="time">유효 시간</param>
        public PlayerMoveSpeedTask(Unit unit, float value, float time)
            : base(unit, value , time)
        {

        }

        /// <summary>
        /// Task 시작
        /// </summary>
        public override void Start()
        {
            User user = _unit as User;
            if (user != null && user.movement != null)
            {
                AttributeUnit attribute = null;
                // Scale is in hundredths of a percent: a forward base of 40 and a value of 1000
                // add 40 * 1000 * 0.0001 = 4.
                attribute = new AttributeUnit.Plus(user.movement._Property._fForwardMaxSpeed * _value * 0.0001f);
                user.movement._Property._ForwardMaxSpeedData.AddUnit(attribute);
                _listAttributeUnit.Add(attribute);

                attribute = new AttributeUnit.Plus(user.movement._Property._fBackwardMaxSpeed * _value * 0.0001f);
                user.movement._Property._BackwardMaxSpeedData.AddUnit(attribute);
                // Both units go into one list so UnApply can release them together.
                _listAttributeUnit.Add(attribute);
            }

            // Without a User or movement component the list stays empty and the timer still runs.
            _state = EState.Update;
        }

        /// <summary>
        /// 효과 취소(시간만료)
        /// </summary>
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
            // Task.Complete's guard keeps this to one run per task.
            _listAttributeUnit = null;
        }

    }
}
