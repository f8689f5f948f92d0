/*
 * Defines the parameters for PerformCubanEight and a table that loads them from the
 * "table_PerformCubanEight" JSON array, keyed by Index. LoadJson rescales most float columns as it
 * reads each row. Find then returns the stored, already-scaled instance, or null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformCubanEight //원우회
    {
        public PerformCubanEight()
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

        public float     MaxDistanceToReturn
        {
            get;
            set;
        } // 최대 회귀 거리

        public float MinDistanceToRetreat
        {
            get;
            set;
        } // 후퇴 거리

        public float     RetreatPatrolPointMaxDistance
        {
            get;
            set;
        } // 후퇴 순찰 지점 최대 거리 값

        public float     RetreatPatrolPointMinDistance
        {
            get;
            set;
        } // 후퇴 순찰 지점 최소 거리 값

        public float     RetreatSearchConeAngle
        {
            get;
            set;
        } // 후퇴 탐색 Cone 각도

        public float Duration {
            get;
            set;
        } // 시간
    }

    public class PerformCubanEightTable
    {
        /// <summary>
        /// Filled only by LoadJson and never cleared; a repeated Index in the data, or a second
        /// LoadJson call, makes Add throw and stops loading at that row.
        /// </summary>
        private readonly Dictionary<int, PerformCubanEight> _data = new Dictionary<int, PerformCubanEight>();

        public PerformCubanEightTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformCubanEight", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerformCubanEight>(jdObject[i].ToJson());
					
					    // Eight floats are divided by a thousand, e.g. a stored 2500 becomes 2.5;
					    // PrewarmTimeMin and PrewarmTimeMax are left exactly as read.
					    data.ExecutionPeriod *= 0.001f;
					    data.CoolTime *= 0.001f;
					    data.MaxDistanceToReturn *= 0.001f;
					    data.MinDistanceToRetreat *= 0.001f;
					    data.RetreatPatrolPointMaxDistance *= 0.001f;
					    data.RetreatPatrolPointMinDistance *= 0.001f;
					    // The cone angle is scaled like the others, so a stored 45000 becomes 45.
					    data.RetreatSearchConeAngle *= 0.001f;
					    data.Duration *= 0.001f;
					
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// Any exception is only printed; rows added before it stay in the table.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerformCubanEight Find(int index)
        {
            PerformCubanEight date;
            // Unknown indexes return null; the returned object is the shared stored instance, so
            // changes to it show in later lookups.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
