/*
 * Base for timed effects on one unit. A subclass applies its change in Start and sets the state to
 * Update. Update counts the time down by each frame's delta, and at zero the task completes, which
 * runs UnApply through the completion action.
 */
using UnityEngine;

namespace TELRATO.SmallTask
{
    public class DefaultTask : Task
    {
        protected Unit _unit;
        protected float _value;
        protected float _time;

        /// <summary>
        /// 생성자
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <param name="time"></param>
        public DefaultTask(Unit unit, float value, float time)
        {
            _unit = unit;
            _value = value;
            _time = time;

            // Wiring UnApply as the completion action lets Task.Complete undo the effect exactly
            // once.
            _completeAction = UnApply;
        }

        /// <summary>
        /// Task Update
        /// </summary>
        protected override void Update()
        {
            // A time of zero or less is never counted down, so the state stays as it is.
            if (_time > 0)
            {
                _time -= Time.deltaTime;
                if (_time <= 0)
                {
                    _state = EState.Complete;
                }
            }
        }

        /// <summary>
        /// 효과 취소(시간만료)
        /// </summary>
        protected virtual void UnApply()
        {
        }

    }
}
