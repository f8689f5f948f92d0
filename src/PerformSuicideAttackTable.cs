/*
 * Holds suicide-attack behaviour parameters per Index, loaded from the
 * "table_PerformSuicideAttack" JSON array into a dictionary and read back through Find. CoolTime,
 * ExplosionCountDown and AttackLifeSpan are rescaled while loading. ExecutionPeriod, the prewarm
 * times, ExplosionTriggerRange and both string paths keep their stored values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

namespace TELRATO
{
    public class PerformSuicideAttack // 자폭
    {
        public PerformSuicideAttack()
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

        public float ExplosionCountDown
        {
            get;
            set;
        } // 폭발 카운트 다운

        public float ExplosionTriggerRange
        {
            get;
            set;
        } // 폭발 트리거 발생 범위

        public float AttackLifeSpan
        {
            get;
            set;
        } // 공격 수명

        /// <summary>
        /// Both path strings are copied as read; nothing here loads or checks them.
        /// </summary>
        public string ExplosionFxPath
        {
            get;
            set;
        } // 폭발 VFX 경로

        public string SoundPathMove
        {
            get;
            set;
        } // 이동 프리 사운드
    }

    public class PerformSuicideAttackTable
    {
        /// <summary>
        /// Keyed by Index; filled only by LoadJson and never cleared.
        /// </summary>
        private readonly Dictionary<int, PerformSuicideAttack> _data = new Dictionary<int, PerformSuicideAttack>();

        public PerformSuicideAttackTable()
        {
        }

        public void LoadJson()
        {
            TextAsset LToast = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PerformSuicideAttack", false, true);
			if (LToast != null)
			{
				try
				{
					JsonData jdObject = JsonMapper.ToObject(LToast.text);

					for (int i = 0; i < jdObject.Count; ++i)
					{
					    var data = JsonMapper.ToObject<PerformSuicideAttack>(jdObject[i].ToJson());
						
					    // Divided by a thousand, e.g. an ExplosionCountDown of 3000 becomes 3 and
					    // a CoolTime of 1500 becomes 1.5.
					    data.CoolTime *= 0.001f;
					    data.ExplosionCountDown *= 0.001f;
					    data.AttackLifeSpan *= 0.001f;
					
					    // A repeated Index throws here, so loading stops with only the earlier
					    // rows kept.
					    _data.Add(data.Index, data);
					}
				}
				catch (Exception e)
				{
					// The exception is printed and swallowed, never reaching the caller.
					Console.WriteLine("  Exception caught: {0}", e.Message);
				}
			}
        }

        public PerformSuicideAttack Find(int index)
        {
            PerformSuicideAttack date;
            // Returns the stored instance, or null for an index not loaded.
            if (_data.TryGetValue(index, out date))
            {
                return date;
            }
            return null;
        }
    }
}
