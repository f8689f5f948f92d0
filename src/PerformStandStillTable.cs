/*
 * Holds stand-still behaviour parameters per Index, loaded from the "table_PerformStandStill" JSON
 * array into a dictionary and read back through Find. ExecutionPeriod and Duration are rescaled
 * while loading; CoolTime and the prewarm times are kept as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformStandStill // 대기
    {
        public PerformStandStill()
        {
        }

        public int Index
        {
            get;
            set;
        } // 인덱스

        public int        Priority
        {
            get;
            set;
        } // 우선순위

        public float     ExecutionPeriod
        {
            get;
            set;
        } // 발동 주기

        public int       ExcutionProbability
        {
            get;
            set;
        } // 발동 확률

        public float     CoolTime
        {
            get;
            set;
        } // 쿨타임

        public float     PrewarmTimeMin
        {
            get;
            set;
        } // 최소 예열 시간

        public float     PrewarmTimeMax
        {
            get;
            set;
        } // 최대 예열 시간

        public float   Duration
        {
            get;
            set;
        } // 시간
    }

    public class PerformStandStillTable
    {
        /// <summary>
        /// Keyed by Index and filled only by LoadJson, so Find returns null for every index until
        /// LoadJson has run.
        /// </summary>
        private readonly Dictionary<int, PerformStandStill> _data = new Dictionary<int, PerformStandStill>();

        public PerformStandStillTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformStandStill", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerformStandStill>(jdObject[i].ToJson());
					
					    // Divided by a thousand, e.g. a Duration of 3000 becomes 3.
					    data.ExecutionPeriod *= 0.001f;
					    data.Duration *= 0.001f;

					    // A repeated Index throws and ends loading; earlier rows stay.
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// The message is printed and the exception swallowed.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerformStandStill Find(int index)
        {
            PerformStandStill date;
            // Returns the stored instance, or null when the index was not loaded.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
