/*
 * Describes a strafe attack with a duration in seconds on top of the shared action settings; it
 * reports eStrafeAttack and is copied by Clone.
 */
using System;

namespace TELRATO.AI
{
    /// <summary>
    /// PerformStrafeManeuver 액션 정보입니다.
    /// </summary>
    [Serializable]
    public class PerformStrafeManeuverProp : PerformAttack, ICloneable
    {
        /// <summary>
        /// 행동 유지 시간(초)입니다.
        /// </summary>
        [ShowOnly]
        public float Duration;

        public override EPvPAttackType attackType
        {
            get
            {
                return EPvPAttackType.eStrafeAttack;
            }
        }

        /// <summary>
        /// Copies the seven base settings listed and Duration into a new instance; base fields not
        /// listed keep their defaults.
        /// </summary>
        public object Clone()
        {
            var clone = new PerformStrafeManeuverProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.Duration = Duration;
            return clone;
        }
    }
}
