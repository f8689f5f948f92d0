using System;

namespace TELRATO.AI
{
    /// <summary>
    /// PerformCubanEightManeuver 액션 정보입니다.
    /// </summary>
    [Serializable]
    public class PerformCubanEightManeuverProp : PerformAttack, ICloneable
    {
        /// <summary>
        /// 쿠반8의 정상 궤도로 돌아가기 위한 허용 오차입니다.
        /// </summary>
        [ShowOnly]
        public float MaxDistanceToReturn;
        /// <summary>
        /// 쿠반8 패턴에서 2차 발사 모드로 들어가기까지의 정상 궤도에서 벗어나는 최소 거리입니다.
        /// </summary>
        [ShowOnly]
        public float MinDistanceToRetreat;
        /// <summary>
        /// 대기 타입에서 대기할 패트롤 포인트를 검색할 최대 거리입니다.
        /// </summary>
        [ShowOnly]
        public float RetreatPatrolPointMaxDistance;
        /// <summary>
        /// 대기 타입에서 대기할 패트롤 포인트를 검색할 최소 거리입니다.
        /// </summary>
        [ShowOnly]
        public float RetreatPatrolPointMinDistance;
        /// <summary>
        /// 대기 타입에서 대기할 패트롤 포인트를 검색할 원뿔 각도입니다.
        /// </summary>
        [ShowOnly]
        public float RetreatSearchConeAngle;
        /// <summary>
        /// 행동 유지 시간(초)입니다.
        /// </summary>
        [ShowOnly]
        public float Duration;
        /// <summary>
        /// 이동경로의 포인트 Attribute 입니다.
        /// </summary>
        public PatrolPointAttribution MovePath;

        public EAIMoveType MoveType;

        /// <summary>
        /// Cuban-eight settings report eCubanAttack, which sets them apart from the other
        /// PerformAttack subclasses.
        /// </summary>
        public override EPvPAttackType attackType
        {
            get
            {
                return EPvPAttackType.eCubanAttack;
            }
        }

        public object Clone()
        {
            // MovePath is not copied, so the clone starts with a null path. The distance, cone and
            // duration values and MoveType are copied.
            var clone = new PerformCubanEightManeuverProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.MaxDistanceToReturn = MaxDistanceToReturn;
            clone.MinDistanceToRetreat = MinDistanceToRetreat;
            clone.RetreatPatrolPointMaxDistance = RetreatPatrolPointMaxDistance;
            clone.RetreatPatrolPointMinDistance = RetreatPatrolPointMinDistance;
            clone.RetreatSearchConeAngle = RetreatSearchConeAngle;
            clone.Duration = Duration;
            clone.MoveType = MoveType;
            return clone;
        }
    }
}
