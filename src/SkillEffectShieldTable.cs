/*
 * Loads shield skill settings from "table_SkillEffectShield" into a dictionary keyed by Index.
 * Each JSON row is read into the Json class and copied into a Data object. Duration is scaled by
 * 0.001 and ShieldRadius is widened to float. FindData returns the row, or null for an unknown
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    public class SkillEffectShieldJson
    {
        public int Index { get; set; }
        public int ShieldPoint { get; set; }
        public int Deduction { get; set; }
        public int Duration { get; set; }
        public int ShieldRadius { get; set; }
        public string ShieldFxPath { get; set; }
        public string ShieldEnableFxPath { get; set; }
        public string ShieldDiminishFxPath { get; set; }
    }

    public class SkillEffectShieldData
    {
        public int Index { get; set; }
        /// <summary>
        /// ShieldPoint and Deduction stay integers, copied exactly as in the JSON.
        /// </summary>
        public int ShieldPoint { get; set; }
        public int Deduction { get; set; }
        /// <summary>
        /// Duration holds the JSON value divided by a thousand. ShieldRadius holds the JSON value
        /// unchanged, as a float.
        /// </summary>
        public float Duration { get; set; }
        public float ShieldRadius { get; set; }
        public string ShieldFxPath { get; set; }
        public string ShieldEnableFxPath { get; set; }
        public string ShieldDiminishFxPath { get; set; }
    }

    public class SkillEffectShieldTable
    {
        protected Dictionary<int, SkillEffectShieldData> _dictionary = new Dictionary<int, SkillEffectShieldData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_SkillEffectShield");
            // A missing or destroyed asset skips loading without logging.
            if( fileAsset )
            {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );
                    for( int i=0; i<fileJsonData.Count; ++i )
                    {
                        SkillEffectShieldJson json = JsonMapper.ToObject<SkillEffectShieldJson>( fileJsonData[i].ToJson() );
                        SkillEffectShieldData data = new SkillEffectShieldData();

                        data.Index = json.Index;
                        data.ShieldPoint = json.ShieldPoint;
                        data.Deduction = json.Deduction;
                        // For example, 4000 becomes 4.0.
                        data.Duration = json.Duration*0.001f;
                        // The value is not scaled. For example, 5 becomes 5.0.
                        data.ShieldRadius = json.ShieldRadius;
                        data.ShieldFxPath = json.ShieldFxPath;
                        data.ShieldEnableFxPath = json.ShieldEnableFxPath;
                        data.ShieldDiminishFxPath = json.ShieldDiminishFxPath;

                        // A repeated Index makes Add throw. The catch ends the load, and the rows
                        // added earlier are kept.
                        _dictionary.Add( data.Index, data );
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("SkillEffectShield Exception caught: " + e.Message );
                }
            }
        }

        public SkillEffectShieldData FindData(int index)
        {
            SkillEffectShieldData data = null;
            if(_dictionary.ContainsKey(index))
            {
                data = _dictionary[index];
            }
            return data;
        }
    }
}
