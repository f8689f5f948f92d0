/*
 * Loads rows from the table_AiAgentActionEvaluator text asset into a dictionary keyed by Index and
 * serves lookups by that key. LoadJson must run before Find can return anything, and Find yields
 * null for unknown keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class AIAgentActionEvaluator
    {
        public int Index { get; set; }
        public float GlobalCoolTime { get; set; }
    }

    public class AIAgentActionEvaluatorTable
    {
        readonly Dictionary<int, AIAgentActionEvaluator> _data = new Dictionary<int, AIAgentActionEvaluator>();

        /// <summary>
        /// A missing asset leaves the table empty. A malformed row or a repeated Index throws
        /// inside the loop; the exception is logged and ends the load, and the rows read before it
        /// are kept.
        /// </summary>
        public void LoadJson()
        {
            var asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_AiAgentActionEvaluator", false);
            if (asset != null)
            {
                try
                {
                    var jsonData = JsonMapper.ToObject(asset.text);
                    for (int i = 0; i < jsonData.Count; ++i)
                    {
                        var d = JsonMapper.ToObject<AIAgentActionEvaluator>(jsonData[i].ToJson());
                        _data.Add(d.Index, d);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        public AIAgentActionEvaluator Find(int index)
        {
            AIAgentActionEvaluator table;
            return _data.TryGetValue(index, out table) ? table : null;
        }
    }
}
