/*
 * Holds strafe behaviour parameters in the PerfromStrafe class per Index, loaded from the
 * "table_PerformStrafe" JSON array into a dictionary and read back through Find. ExecutionPeriod
 * and Duration are rescaled while loading; CoolTime and the prewarm times are kept as stored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerfromStrafe // 공전
    {
        public PerfromStrafe()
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

    public class PerformStrafeTable
    {
        /// <summary>
        /// Keyed by Index and filled only by LoadJson; a second LoadJson call throws on the first
        /// existing key and adds nothing.
        /// </summary>
        private readonly Dictionary<int, PerfromStrafe> _data = new Dictionary<int, PerfromStrafe>();

        public PerformStrafeTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformStrafe", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerfromStrafe>(jdObject[i].ToJson());
					
					    // Divided by a thousand, e.g. an ExecutionPeriod of 500 becomes 0.5.
					    data.ExecutionPeriod *= 0.001f;
					    data.Duration *= 0.001f;
					
					    // Add throws on a repeated Index, ending the loop.
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// Printed and swallowed; rows added before the failure remain.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerfromStrafe Find(int index)
        {
            PerfromStrafe date;
            // Returns null for an unknown index; otherwise returns the shared stored instance.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
