/*
 * Defines the parameters of an attack behaviour and a table that loads them from the
 * "table_PerformAttack" JSON array into a dictionary keyed by Index. LoadJson must run before
 * Find. No value is rescaled, so ExecutionPeriod, CoolTime, the prewarm times and Duration are
 * used exactly as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformAttack // 공격
    {
        public PerformAttack()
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

        public float     AttackRange
        {
            get;
            set;
        } // 적 공격 범위

        public float   Duration
        {
            get;
            set;
        } // 시간
    }

    public class PerformAttackTable
    {
        /// <summary>
        /// Filled only by LoadJson; a second call throws on the first repeated Index, is caught,
        /// and adds nothing.
        /// </summary>
        private readonly Dictionary<int, PerformAttack> _data = new Dictionary<int, PerformAttack>();

        public PerformAttackTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformAttack", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerformAttack>(jdObject[i].ToJson());
					    
					    // A duplicate Index makes Add throw, which ends the loop; rows added
					    // earlier remain.
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// Errors are printed with Console.WriteLine and not rethrown.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerformAttack Find(int index)
        {
            PerformAttack date;
            // Returns the stored instance itself, or null for an unknown index; changes a caller
            // makes to it are seen by later Find calls.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
