/*
 * Holds spawn behaviour parameters per Index and loads them from the "table_PerformSpawn" JSON
 * array into a dictionary; Find returns the stored row or null. Only the two spawn period columns
 * are rescaled during loading, so ExecutionPeriod, CoolTime, the prewarm times and all counts keep
 * their stored values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformSpawn // 소환
    {
        public PerformSpawn()
        {
        }

        public int Index
        {
            get;
            set;
        } // 인덱스

        public int Priority
        {
            get;
            set;
        } // 우선순위

        public float ExecutionPeriod
        {
            get;
            set;
        } // 발동 주기

        public int ExcutionProbability
        {
            get;
            set;
        } // 발동 확률

        public float CoolTime
        {
            get;
            set;
        } // 쿨타임

        public float PrewarmTimeMin
        {
            get;
            set;
        } // 최소 예열 시간

        public float PrewarmTimeMax
        {
            get;
            set;
        } // 최대 예열 시간

        /// <summary>
        /// A plain int read as stored; nothing in this table checks that a matching non-player unit
        /// exists.
        /// </summary>
        public int UnitIndex
        {
            get;
            set;
        } // 비플레이어 유닛 인덱스

        public float UnitSpawnPeriod
        {
            get;
            set;
        } // 유닛 소환 간격

        public int UnitSpawnConditionCount
        {
            get;
            set;
        } // 유닛 소환 조건 - 인원 미만, 0 이면 조건 없음

        public int UnitSpawnSimultaneousCount
        {
            get;
            set;
        } // 유닛 소환 동시 출격 수

        public float SimultaneousSpawnPeriod
        {
            get;
            set;
        } // 유닛 소환 시점

        public int UnitSpawnLimit
        {
            get;
            set;
        } // 유닛 소환 최대 출격 수
    }

    public class PerformSpawnTable
    {
        /// <summary>
        /// Filled only by LoadJson; rows are keyed by Index, which must be unique.
        /// </summary>
        private readonly Dictionary<int, PerformSpawn> _data = new Dictionary<int, PerformSpawn>();

        public PerformSpawnTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformSpawn", false, true);
            if (LToast != null)
            {
                try
                {
                    JsonData jdObject = JsonMapper.ToObject(LToast.text);

                    for (int i = 0; i < jdObject.Count; ++i)
                    {
                        var data = JsonMapper.ToObject<PerformSpawn>(jdObject[i].ToJson());

                        // Both periods are divided by a thousand, e.g. a UnitSpawnPeriod of 1500
                        // becomes 1.5 and a SimultaneousSpawnPeriod of 200 becomes 0.2.
                        data.UnitSpawnPeriod *= 0.001f;
                        data.SimultaneousSpawnPeriod *= 0.001f;

                        // A repeated Index throws here, and the catch below ends loading with only
                        // the earlier rows kept.
                        _data.Add(data.Index, data);
                    }
                }
                catch (Exception e)
                {
                    // Printed and swallowed; callers get no signal that loading stopped early.
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        public PerformSpawn Find(int index)
        {
            PerformSpawn date;
            // Returns null for an unknown index; otherwise returns the shared stored instance,
            // whose changes later lookups also see.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
