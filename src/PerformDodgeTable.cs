/*
 * Holds dodge behaviour parameters per Index and loads them from the "table_PerformDodge" JSON
 * array into a dictionary; Find returns the stored row or null. Only the prewarm times and
 * DodgeTime are rescaled during loading, so every other value is used as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformDodge // 회피
    {
        public PerformDodge()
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

        public float     HitDetectionRadius
        {
            get;
            set;
        } // 발사체에 대응할 수 있는 적 인식 범위

        public float     DodgeTime
        {
            get;
            set;
        } // 회피 수행 시간

        public float     DodgeDistance
        {
            get;
            set;
        } // 회피 수행 거리

        public int     RollCount
        {
            get;
            set;
        } // 회피 1회 시, 롤 반복 회수
    }

    public class PerformDodgeTable
    {
        /// <summary>
        /// Filled only by LoadJson; a repeated Index makes Add throw, which stops loading and
        /// leaves only the earlier rows.
        /// </summary>
        private readonly Dictionary<int, PerformDodge> _data = new Dictionary<int, PerformDodge>();

        public PerformDodgeTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformDodge", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerformDodge>(jdObject[i].ToJson());
					
					    // Divided by a thousand, e.g. a PrewarmTimeMin of 300 becomes 0.3;
					    // ExecutionPeriod, CoolTime, HitDetectionRadius and DodgeDistance are not
					    // scaled.
					    data.PrewarmTimeMin *= 0.001f;
					    data.PrewarmTimeMax *= 0.001f;
					    data.DodgeTime *= 0.001f;
					
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// The exception is printed and swallowed, so a partly loaded table is kept
					// without any error reaching the caller.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerformDodge Find(int index)
        {
            PerformDodge date;
            // Returns null for an unknown index; otherwise returns the shared stored instance.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
