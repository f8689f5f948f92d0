/*
 * Describes a skill action: a skill type and effect index on top of the shared action settings,
 * reported as eSkill and copied with Clone.
 */
using System;

namespace TELRATO.AI
{
    /// <summary>
    /// Skill 액션의 프로퍼티 클래스입니다.
    /// </summary>
    [Serializable]
    public class PerformSkillProp : PerformAction, ICloneable
    {
        /// <summary>
        /// 스킬 타입.(0:ALL, 1:SPECIAL)입니다.
        /// </summary>
        [ShowOnly]
        public int SkillType;
        /// <summary>
        /// 스킬 인덱스입니다.
        /// </summary>
        [ShowOnly]
        public int SkillEffectIndex;

        /// <summary>
        /// 액션타입을 나타냅니다.
        /// </summary>
        public override EActionType actionType
        {
            // The value is fixed, so every instance reports eSkill regardless of its fields.
            get
            {
                return EActionType.eSkill;
            }
        }

        /// <summary>
        /// Builds a fresh instance and copies the seven base settings listed plus both skill
        /// fields; any base field not listed keeps the new instance's default.
        /// </summary>
        public object Clone()
        {
            var clone = new PerformSkillProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.SkillType = SkillType;
            clone.SkillEffectIndex = SkillEffectIndex;
            return clone;
        }
    }
}
