/*
 * Loads flare-decoy skill settings from "table_SkillEffectFlare" into a dictionary keyed by Index.
 * Rows are read into the Json class and then copied into a Data object. Seven integer fields are
 * scaled by 0.001 during the copy, and the other numbers are only widened to float. FindData
 * returns the stored row, or null.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    public class SkillEffectFlareJson
    {
        public int Index { get; set; }
        public int DecoySearchRadius { get; set; }
        public int DecoyAmount { get; set; }
        public int DecoySpawnInterval { get; set; }
        public int DecoyLifeSpan { get; set; }
        public int DecoyLaunchSpeed { get; set; }
        public int DecoySlowDownVelocity { get; set; }
        public int LaunchYAngleMin { get; set; }
        public int LaunchYAngleMax { get; set; }
        public int LaunchXAngleMin { get; set; }
        public int LaunchXAngleMax { get; set; }
        public int TemporaryHomingAddition { get; set; }
        public string FlareDecoyFxPath { get; set; }
        /// <summary>
        /// This value is already a float in the JSON, unlike the other numeric fields.
        /// </summary>
        public float DecoyExplosionRadius { get; set; }
        public string FlareExplosionFxPath { get; set; }
    }

    public class SkillEffectFlareData
    {
        public int Index { get; set; }
        public float DecoySearchRadius { get; set; }
        public int DecoyAmount { get; set; }
        /// <summary>
        /// The seven fields from DecoySpawnInterval through LaunchXAngleMax hold the JSON value
        /// divided by a thousand.
        /// </summary>
        public float DecoySpawnInterval { get; set; }
        public float DecoyLifeSpan { get; set; }
        public float DecoyLaunchSpeed { get; set; }
        public float DecoySlowDownVelocity { get; set; }
        public float LaunchYAngleMin { get; set; }
        public float LaunchYAngleMax { get; set; }
        public float LaunchXAngleMin { get; set; }
        public float LaunchXAngleMax { get; set; }
        public float TemporaryHomingAddition { get; set; }
        public string FlareDecoyFxPath { get; set; }
        public float DecoyExplosionRadius { get; set; }
        public string FlareExplosionFxPath { get; set; }
    }

    public class SkillEffectFlareTable
    {
        protected Dictionary<int, SkillEffectFlareData> _dictionary = new Dictionary<int, SkillEffectFlareData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_SkillEffectFlare");
            if( fileAsset )
            {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );
                    for( int i=0; i<fileJsonData.Count; ++i )
                    {
                        SkillEffectFlareJson json = JsonMapper.ToObject<SkillEffectFlareJson>( fileJsonData[i].ToJson() );
                        SkillEffectFlareData data = new SkillEffectFlareData();

                        data.Index = json.Index;
                        data.DecoySearchRadius = json.DecoySearchRadius;
                        data.DecoyAmount = json.DecoyAmount;
                        // For example, a DecoySpawnInterval of 250 becomes 0.25.
                        data.DecoySpawnInterval = json.DecoySpawnInterval*0.001f;
                        data.DecoyLifeSpan = json.DecoyLifeSpan*0.001f;
                        // Speeds and angles are scaled the same way as the timings. For example, a
                        // LaunchYAngleMax of 45000 becomes 45.0.
                        data.DecoyLaunchSpeed = json.DecoyLaunchSpeed*0.001f;
                        data.DecoySlowDownVelocity = json.DecoySlowDownVelocity*0.001f;
                        data.LaunchYAngleMin = json.LaunchYAngleMin*0.001f;
                        data.LaunchYAngleMax = json.LaunchYAngleMax*0.001f;
                        data.LaunchXAngleMin = json.LaunchXAngleMin*0.001f;
                        data.LaunchXAngleMax = json.LaunchXAngleMax*0.001f;
                        // TemporaryHomingAddition and DecoySearchRadius are not scaled. For
                        // example, 3 stays 3.0.
                        data.TemporaryHomingAddition = json.TemporaryHomingAddition;
                        data.FlareDecoyFxPath = json.FlareDecoyFxPath;
                        // This is copied float to float with no scaling.
                        data.DecoyExplosionRadius = json.DecoyExplosionRadius;
                        data.FlareExplosionFxPath = json.FlareExplosionFxPath;

                        // A duplicate Index throws here. The catch below logs it, and any later
                        // rows are skipped.
                        _dictionary.Add( data.Index, data );
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("SkillEffectFlare Exception caught: " + e.Message );
                }
            }
        }

        public SkillEffectFlareData FindData(int index)
        {
            SkillEffectFlareData data = null;
            if(_dictionary.ContainsKey(index))
            {
                data = _dictionary[index];
            }
            return data;
        }
    }
}
