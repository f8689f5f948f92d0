using System;
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.AI
{
    /// <summary>
    /// Enemy 유닛 스폰 정보입니다.
    /// </summary>
    [Serializable]
    public class PerformSpawnProp : PerformAction, ICloneable
    {
        /// <summary>
        /// 스폰할 유닛 프리팹입니다.
        /// </summary>
        public GameObject Prefab;
        /// <summary>
        /// 스폰할 유닛 index입니다. (프리팹 아닌경우)
        /// </summary>
        public int UnitIndex;
        /// <summary>
        /// Spawn시 적용할 UnitTag입니다.
        /// </summary>
        public List<string> UnitTag = new List<string>();
        /// <summary>
        /// Enemy 유닛 스폰 지점 입니다.
        /// </summary>
        public GameObject SpawnPoint;
        /// <summary>
        /// 스폰되어 순찰할 범위 입니다.
        /// </summary>
        public GameObject PatrolPoint;
        /// <summary>
        /// 유닛 스폰 주기 시간 입니다.
        /// </summary>
        [ShowOnly]
        public float UnitSpawnPeriod;
        /// <summary>
        /// 몇마리 스폰했을 때 스폰하는지 체크하는 스폰 주기가 되는 기준이 되는 숫자 
        /// </summary>
        [ShowOnly]
        public int UnitSpawnConditionCount;
        /// <summary>
        /// 재스폰 주기 시간마다 스폰되는 유닛 수
        /// </summary>
        [ShowOnly]
        public int UnitSpawnSimultaneousCount;
        /// <summary>
        /// 유닛이 동시에 스폰되는 주기 시간 
        /// </summary>
        [ShowOnly]
        public float SimultaneousSpawnPeriod;
        /// <summary>
        /// 스폰 반복 기준 숫자
        /// </summary>
        [ShowOnly]
        public int UnitSpawnLimit;
        /// <summary>
        /// 유닛 스폰시 나오는 fx
        /// </summary>
        public GameObject UnitSpawnFX;

        /// <summary>
        /// 액션타입을 나타냅니다.
        /// </summary>
        public override EActionType actionType
        {
            get
            {
                return EActionType.eSpawn;
            }
        }

        public object Clone()
        {
            // The base action fields are copied too; the cool and period timers are the clone's
            // own.
            var clone = new PerformSpawnProp();
            clone.Index = Index;
            clone.Priority = Priority;
            clone.ExecutionPeriod = ExecutionPeriod;
            clone.ExecutionProbability = ExecutionProbability;
            clone.CoolTime = CoolTime;
            clone.PrewarmTimeMin = PrewarmTimeMin;
            clone.PrewarmTimeMax = PrewarmTimeMax;
            // Prefab, SpawnPoint, PatrolPoint and UnitSpawnFX are scene or asset references and
            // are shared, not duplicated.
            clone.Prefab = Prefab;
            clone.UnitIndex = UnitIndex;
            // The list is assigned by reference, so the clone and the source share one UnitTag
            // list. Adding a tag to either one changes both.
            clone.UnitTag = UnitTag;
            clone.SpawnPoint = SpawnPoint;
            clone.PatrolPoint = PatrolPoint;
            clone.UnitSpawnPeriod = UnitSpawnPeriod;
            clone.UnitSpawnConditionCount = UnitSpawnConditionCount;
            clone.UnitSpawnSimultaneousCount = UnitSpawnSimultaneousCount;
            clone.SimultaneousSpawnPeriod = SimultaneousSpawnPeriod;
            clone.UnitSpawnLimit = UnitSpawnLimit;
            clone.UnitSpawnFX = UnitSpawnFX;
            return clone;
        }
    }
}
