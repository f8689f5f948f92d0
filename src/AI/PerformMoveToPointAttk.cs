using System;
using UnityEngine;

namespace TELRATO.AI
{
    /// <summary>
    /// Holds per-run progress for a move-to-point attack: the current path index, whether the run
    /// is done, and whether it must be set up again. It is kept apart from the shared settings so
    /// clones carry no progress.
    /// </summary>
    public class PerformMoveToPointAttkInfo
    {
        public bool requireNewInit;
        public int arrayIndex;
        public bool isComplete;

        public EReInitiateType reInitiateType = EReInitiateType.eEveryThing;
    }

    /// <summary>
    /// PerformMoveToPointAttk Action 에 대한 정보입니다.
    /// </summary>
    [Serializable]
    public class PerformMoveToPointAttk : PerformAction, ICloneable
    {
        /// <summary>
        /// 강제 지정 이동경로 이름 입니다.
        /// </summary>
        public string ForcedMovePathName;
        /// <summary>
        /// 강제 지정 이동경로 입니다.
        /// </summary>
        public PatrolPointAttribution ForcedMovePath;
        /// <summary>
        /// AI 이동 타입 입니다.
        /// </summary>
        public EAIMoveType MoveType;
        /// <summary>
        /// 이동경로의 각 거점 사이에서 정지하는 시간 입니다.
        /// </summary>
        public float TransitionDelayTime;

        /// <summary>
        /// 공격 무기 번호입니다.
        /// </summary>
        public int WeaponNo;
        /// <summary>
        /// 공격 무기 입니다.
        /// </summary>
        public Transform WeaponBody;
        /// <summary>
        /// 공격 범위입니다.
        /// </summary>
        [ShowOnly]
        public float AttackRange;
        /// <summary>
        /// 공격 지속 시간(초)입니다.
        /// </summary>
        [ShowOnly]
        public float Duration;
        /// <summary>
        /// 무기 애니메이션 입니다.
        /// </summary>
        [ShowOnly]
        public string WeaponAnimation;
        /// <summary>
        /// 무기 공격 액션 타입 입니다.(베기,찌르기 등)
        /// </summary>
        public EWeaponActionType WeaponActionType;

        /// <summary>
        /// 사전동작 지속시간 입니다.
        /// </summary>
        public float PrearrangeActionDuration;
        /// <summary>
        /// 사전동작 이펙트 입니다.
        /// </summary>
        public string PrearrangeActionEffect;
        /// <summary>
        /// 이펙트 소켓.
        /// </summary>
        public Transform PrearrangeActionEffectSocket;

        public object Clone()
        {
            // ForcedMovePath is not copied; only its name is, so each clone starts with a null
            // path. WeaponBody and PrearrangeActionEffectSocket are Transform references, and the
            // clone shares the same scene objects.
            var clone = new PerformMoveToPointAttk();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            clone.ForcedMovePathName = ForcedMovePathName;
            clone.MoveType = MoveType;
            clone.TransitionDelayTime = TransitionDelayTime;
            clone.WeaponNo = WeaponNo;
            clone.WeaponBody = WeaponBody;
            clone.AttackRange = AttackRange;
            clone.Duration = Duration;
            clone.WeaponAnimation = WeaponAnimation;
            clone.WeaponActionType = WeaponActionType;
            clone.PrearrangeActionDuration = PrearrangeActionDuration;
            clone.PrearrangeActionEffect = PrearrangeActionEffect;
            clone.PrearrangeActionEffectSocket = PrearrangeActionEffectSocket;
            return clone;
        }
    }
}
