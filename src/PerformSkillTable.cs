/*
 * Holds skill behaviour parameters per Index and loads them into a dictionary from a text resource
 * at "DataTable/PerformSkill", a path style that differs from the "table_" names the other Perform
 * tables pass to the same loader. LoadJson must run before Find. No column is rescaled, so
 * ExecutionPeriod, CoolTime and the prewarm times keep their stored values.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

namespace TELRATO
{
    public class PerformSkill //스킬
    {
        public PerformSkill()
        {
        }

        public int       Index
        {
            get;
            set;
        } // 인덱스

        public int       Priority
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

        /// <summary>
        /// SkillType and SkillEffectIndex are plain ints copied as read; nothing here checks them.
        /// </summary>
        public int SkillType
        {
            get;
            set;
        } // 스킬 타입

        public int  SkillEffectIndex
        {
            get;
            set;
        } // 스킬 이펙트 인덱스
    }

    public class PerformSkillTable
    {
        private readonly Dictionary<int, PerformSkill> _data = new Dictionary<int, PerformSkill>();

        public PerformSkillTable()
        {
        }

        public void LoadJson()
        {
            // The builder holds only one fixed segment, so the resulting path is just
            // "DataTable/PerformSkill".
            var resourcePath = new StringBuilder();
            resourcePath.Append("DataTable/PerformSkill");

            var LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(resourcePath.ToString(), false, true);
            if (LToast != null)
            {
                try
                {
                    JsonData jdObject = JsonMapper.ToObject(LToast.text);

                    for (int i = 0; i < jdObject.Count; ++i)
                    {
                        var data = JsonMapper.ToObject<PerformSkill>(jdObject[i].ToJson());

                        // A repeated Index throws here, ending the loop with earlier rows kept.
                        _data.Add(data.Index, data);
                    }
                }
                catch (Exception e)
                {
                    // Failures are printed, not rethrown; a missing resource gives an empty table
                    // with no message at all.
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        public PerformSkill Find(int index)
        {
            PerformSkill date;
            // Returns the stored instance, or null for an index not loaded.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
