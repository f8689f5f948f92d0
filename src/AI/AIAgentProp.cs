using UnityEngine;
using System.Reflection;
using System;

namespace TELRATO.AI
{
    /// <summary>
    /// 객체 복사 메서드 지원
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DeepCopier<T>
    {
        /// <summary>
        /// Copies through reflection every writable property and every field declared on dest's
        /// runtime type. Inherited members are skipped because of DeclaredOnly. Reference-typed
        /// values are assigned, not cloned. Exceptions from property copies are swallowed, but
        /// field copies are not guarded, so a source lacking a field can throw.
        /// </summary>
        public static void DeepCopy(T dest, T source)
        {
            //Copy all the object's properties
            Type type = dest.GetType();
            BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                                | BindingFlags.NonPublic;

            PropertyInfo[] infos = type.GetProperties(flags);
            foreach (PropertyInfo info in infos)
            {
                if (info.CanWrite)
                {
                    try
                    {
                        info.SetValue(dest, info.GetValue(source, null), null);
                    }
                    catch
                    { }
                }
            }

            //Copy all the object's fields
            FieldInfo[] infos2 = type.GetFields(flags);
            foreach (FieldInfo info in infos2)
            {
                info.SetValue(dest, info.GetValue(source));
            }
        }
    }

    /// <summary>
    /// 유닛 ai 게시 액션 프로퍼티 기초
    /// </summary>
    [Serializable]
    public class PerformAction
    {
        public enum EActionType
        {
            eNone = 0,
            eAttack = 1,
            eSkill = 2,
            eDodge = 3,
            eSpawn = 4,
            eSuideAttack = 5,
        };

        /// <summary> 프로퍼티 인덱스 </summary>
        public int Index;
        /// <summary> 액션 우선순위 </summary>
        [ShowOnly]
        public int Priority;
        /// <summary> 발동 제한 시간 </summary>
        [ShowOnly]
        public float ExecutionPeriod;
        /// <summary> 발동 확률 </summary>
        [ShowOnly]
        public int ExecutionProbability;
        /// <summary> 해당 액션 재실행 제한 시간(단위 ms) 쿨당 시작 시에서 시작됨 </summary>
        [ShowOnly]
        public float CoolTime;
        /// <summary> 예비 동작 최소 시간 </summary>
        [ShowOnly]
        public float PrewarmTimeMin;
        /// <summary> 예비 동작 최대 시간 </summary>
        [ShowOnly]
        public float PrewarmTimeMax;

        protected PerformCondition _performCondition;
        protected bool _reserveTerminate;
        protected StopWatchTimer _coolTimeCounter = new StopWatchTimer();
        protected StopWatchTimer _periodTimeCounter = new StopWatchTimer();

        public virtual PerformAction.EActionType actionType
        {
            get { return EActionType.eNone; }
        }

        public PerformCondition performCondition
        {
            get { return _performCondition; }
            set { _performCondition = value; }
        }

        public bool checkCoolTime
        {
            // True only while a started timer has not yet timed out. A timer that never started
            // counts as not cooling down.
            get { return _coolTimeCounter.IsStarted() && !_coolTimeCounter.IsTimedOut(); }
        }

        public bool checkPeriodTime
        {
            get { return _periodTimeCounter.IsStarted() && !_periodTimeCounter.IsTimedOut(); }
        }

        public bool reserveTerminate
        {
            get { return _reserveTerminate; }
            set { _reserveTerminate = value; }
        }

        public virtual void StartCoolTimer()
        {
            // CoolTime is in ms and the timer takes seconds, so 1500 ms starts a 1.5 s timer.
            _coolTimeCounter.Start(CoolTime * 0.001f);
        }

        public virtual void StartPeriodTimer()
        {
            // ExecutionPeriod is scaled the same way, so 3000 becomes 3 s.
            _periodTimeCounter.Start(ExecutionPeriod * 0.001f);
        }
    }       // PerformAction

    /// <summary>
    /// 유닛 ai 액션 에볼류에이션 프로퍼티
    /// </summary>
    [Serializable]
    public class ActionEvaluatorProp : System.ICloneable
    {
        /// <summary> 프로퍼티 인덱스 </summary>
        public int Index;
        /// <summary> 전역 쿨타임(단위 ms) 능력이 타입에 개시시간(actionStart)에서 시작됨 </summary>
        [ShowOnly]
        public float GlobalCoolTime;

        public object Clone()
        {
            return new ActionEvaluatorProp()
            {
                Index = Index,
                GlobalCoolTime = GlobalCoolTime
            };
        }
    }       // ActionEvaluatorProp

    /// <summary>
    /// 유닛 ai 용의자 검색 프로퍼티
    /// </summary>
    [Serializable]
    public class SeekEnemyProp : System.ICloneable
    {
        /// <summary> 프로퍼트 인덱스 </summary>
        public int Index;
        /// <summary> 주변 적 센싱 주기(단위 ms) </summary>
        [ShowOnly]
        public float SensorScanTime;
        /// <summary> 공격 대상 갱신 시간(단위 ms) </summary>
        [ShowOnly]
        public float AggroRefreshTime;

        public object Clone()
        {
            return new SeekEnemyProp()
            {
                Index = Index,
                SensorScanTime = SensorScanTime,
                AggroRefreshTime = AggroRefreshTime
            };
        }
    }       // SeekEnemyProp

    /// <summary>
    /// 유닛 ai 패트롤 게시 프로퍼티
    /// </summary>
    [Serializable]
    public class PerformPatrolProp : System.ICloneable
    {
        /// <summary> 패트롤 그룹 경로 이름 </summary>
        public string PatrolPathGroupName;
        /// <summary> 패트롤 점렬 </summary>
        public PatrolPointAttribution PatrolPath;
        /// <summary> 이동 형식 </summary>
        public EAIMoveType PatrolType;
        /// <summary> 전환 지연 시간 </summary>
        [ShowOnly]
        public float TransitionDelayTime;

        /// <summary>
        /// PatrolPath is not copied, so the clone's path is null until it is set.
        /// </summary>
        public object Clone()
        {
            return new PerformPatrolProp()
            {
                PatrolPathGroupName = PatrolPathGroupName,
                PatrolType = PatrolType,
                TransitionDelayTime = TransitionDelayTime
            };
        }
    }       // PerformPatrolProp

    /// <summary>
    /// 유닛 게시 공격 프로퍼티
    /// </summary>
    [Serializable]
    public class PerformAttackProp : PerformAction, System.ICloneable
    {
        /// <summary> 무브 그룹 경로 이름 </summary>
        public string MovePathGroupName;
        /// <summary> 이동 점렬</summary>
        public PatrolPointAttribution MovePath;
        /// <summary> 이동 형식 </summary>
        public EAIMoveType MoveType;
        /// <summary> 전환 지연 시간 </summary>
        [ShowOnly]
        public float TransitionDelayTime;
        /// <summary> 무기 번호(무기 타입과 일치해야 함) </summary>
        public int WeaponNo;
        /// <summary> 무기 지원 장치 </summary>
        public Transform WeaponBody;
        /// <summary> 공격가능 거리 </summary>
        [ShowOnly]
        public float AttackRange;
        /// <summary> 총 지속시간(단위 ms) </summary>
        [ShowOnly]
        public float Duration;
        /// <summary> 애니메이션 때 공격할지 여부 </summary>
        public bool IsAnimatedAttack;
        /// <summary> 무기 운용 방식(개인 개인무기, 개인 기본공격) </summary>
        public EWeaponActionType WeaponActionType;
        /// <summary> 무기 지정 위치 이펙트 동작 지속시간(단위 ms) </summary>
        public float PrearrangeActionDuration;
        /// <summary> 무기 지정 위치 이펙트 경로 </summary>
        public string PrearrangeActionEffect;
        /// <summary> 무기 지정 위치 이펙트 지원 장치 </summary>
        public Transform PrearrangeActionEffectSocket;

        public override PerformAction.EActionType actionType
        {
            get { return EActionType.eAttack; }
        }

        /// <summary>
        /// Copies only the data fields. The clone starts with no condition, unstarted timers,
        /// reserveTerminate false and a null MovePath. The Transform references are shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return new PerformAttackProp()
            {
                Index = Index,
                Priority = Priority,
                ExecutionPeriod = ExecutionPeriod,
                ExecutionProbability = ExecutionProbability,
                CoolTime = CoolTime,
                PrewarmTimeMin = PrewarmTimeMin,
                PrewarmTimeMax = PrewarmTimeMax,
                MovePathGroupName = MovePathGroupName,
                MoveType = MoveType,
                TransitionDelayTime = TransitionDelayTime,
                WeaponNo = WeaponNo,
                WeaponBody = WeaponBody,
                AttackRange = AttackRange,
                Duration = Duration,
                IsAnimatedAttack = IsAnimatedAttack,
                WeaponActionType = WeaponActionType,
                PrearrangeActionDuration = PrearrangeActionDuration,
                PrearrangeActionEffect = PrearrangeActionEffect,
                PrearrangeActionEffectSocket = PrearrangeActionEffectSocket
            };
        }
    }       // PerformAttackProp
}       // namespace TELRATO.AI
