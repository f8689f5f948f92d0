using System;
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// Dodge 액션의 프로퍼티 클래스입니다.
    /// </summary>
    [Serializable]
    public class PerformDodgeProp : PerformAction, ICloneable
    {
        /// <summary>
        /// 피격 감지 반경(m)입니다.
        /// </summary>
        [ShowOnly]
        public float HitDetectionRadius;
        /// <summary>
        /// 회피 시간(초)입니다.
        /// </summary>
        [ShowOnly]
        public float DodgeTime;
        /// <summary>
        /// 회피 거리(m)입니다.
        /// </summary>
        [ShowOnly]
        public float DodgeDistance;
        /// <summary>
        /// 구르는 횟수(구르는 횟수를 조정하여 공중에 뜨는 높이를 조정할 수 있습니다)입니다.
        /// </summary>
        [ShowOnly]
        public int RollCount;
        /// <summary>
        /// 회피 대상입니다.
        /// </summary>
        public Transform Target;

        /// <summary>
        /// 액션타입을 나타냅니다.
        /// </summary>
        public override EActionType actionType
        {
            get
            {
                return EActionType.eDodge;
            }
        }

        public object Clone()
        {
            // Only the base action fields and the dodge tuning values are copied. Target is left
            // null, so each clone picks its own projectile in the dodge condition.
            var clone = new PerformDodgeProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.HitDetectionRadius = HitDetectionRadius;
            clone.DodgeTime = DodgeTime;
            clone.DodgeDistance = DodgeDistance;
            clone.RollCount = RollCount;
            return clone;
        }
    }
}
