using System;

namespace TELRATO.AI
{
    /// <summary>
    /// Suicide 공격 정보입니다.
    /// </summary>
    [Serializable]
    public class PerformSuicideAttackProp : PerformAction, ICloneable
    {
        /// <summary> 
        /// 폭파 카운트 다운(초)입니다. 주의) 이 값은 폭파 애니메이션 시간(초)보다 길어야합니다.
        /// </summary>
        [ShowOnly]
        public float ExplosionCountDown;
        /// <summary>
        /// 폭백 거리(m)입니다.
        /// </summary>
        [ShowOnly]
        public float ExplosionTriggerRange;
        /// <summary>
        /// 자살 공격 유지 시간(초)입니다.
        /// </summary>
        [ShowOnly]
        public float AttackLifeSpan;
        /// <summary>
        /// 폭발 FX 경로입니다.
        /// </summary>
        [ShowOnly]
        public string ExplosionFxPath = string.Empty;
        /// <summary>
        /// 이동 SFX 경로입니다.
        /// </summary>
        [ShowOnly]
        public string SoundPathMove = string.Empty;

        /// <summary>
        /// 액션타입을 나타냅니다.
        /// </summary>
        public override EActionType actionType
        {
            // The action type returned here is eSuideAttack, which is the name the enum member
            // actually has.
            get
            {
                return EActionType.eSuideAttack;
            }
        }

        public object Clone()
        {
            // The clone gets the base action fields, the countdown, trigger range and life span,
            // and both paths. The path strings are immutable, so sharing them is harmless.
            var clone = new PerformSuicideAttackProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.ExplosionCountDown = ExplosionCountDown;
            clone.ExplosionTriggerRange = ExplosionTriggerRange;
            clone.AttackLifeSpan = AttackLifeSpan;
            clone.ExplosionFxPath = ExplosionFxPath;
            clone.SoundPathMove = SoundPathMove;
            return clone;
        }
    }
}
