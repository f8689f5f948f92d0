/*
 * Loads drone-spawn skill settings from "table_SkillEffectDroneSpawn" into a dictionary keyed by
 * Index. Each row's five position strings are turned into Vector3 values through
 * TableManager.ConvertStringToIntList. Its duration and spawn interval are scaled by 0.001.
 * FindData returns the converted row, or null when the index is absent.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    public class SkillEffectDroneSpawnJson
    {
        public int Index { get; set; }
        public int SpawnAmount { get; set; }
        public int Duration { get; set; }
        /// <summary>
        /// Each position string must yield at least three integers. They become x, y and z, in that
        /// order.
        /// </summary>
        public string DroneSpawnPosition1 { get; set; }
        public string DroneSpawnPosition2 { get; set; }
        public string DroneSpawnPosition3 { get; set; }
        public string DroneSpawnPosition4 { get; set; }
        public string DroneSpawnPosition5 { get; set; }
        public int SpawnInterval { get; set; }
        public string SpawnFxPath { get; set; }
        public int DamageValue { get; set; }
        public int DamageRange { get; set; }
    }

    public class SkillEffectDroneSpawnData
    {
        public int Index { get; set; }
        public int SpawnAmount { get; set; }
        public float Duration { get; set; }
        /// <summary>
        /// Positions hold whole-number coordinates because they come from int lists. For example, a
        /// list of 1, 2, 3 becomes (1, 2, 3).
        /// </summary>
        public Vector3 DroneSpawnPosition1 { get; set; }
        public Vector3 DroneSpawnPosition2 { get; set; }
        public Vector3 DroneSpawnPosition3 { get; set; }
        public Vector3 DroneSpawnPosition4 { get; set; }
        public Vector3 DroneSpawnPosition5 { get; set; }
        public float SpawnInterval { get; set; }
        public string SpawnFxPath { get; set; }
        public int DamageValue { get; set; }
        public int DamageRange { get; set; }
    }

    public class SkillEffectDroneSpawnTable
    {
        protected Dictionary<int, SkillEffectDroneSpawnData> _dictionary = new Dictionary<int, SkillEffectDroneSpawnData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_SkillEffectDroneSpawn");
            if( fileAsset )
            {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );
                    for( int i = 0; i < fileJsonData.Count; ++i )
                    {
                        SkillEffectDroneSpawnJson json = JsonMapper.ToObject<SkillEffectDroneSpawnJson>( fileJsonData[i].ToJson() );
                        SkillEffectDroneSpawnData data = new SkillEffectDroneSpawnData();

                        data.Index = json.Index;
                        data.SpawnAmount = json.SpawnAmount;
                        // For example, 3000 becomes 3.0.
                        data.Duration = json.Duration*0.001f;
                        // The same list variable is reused for all five positions. Only its first
                        // three elements are read, so any extra values are ignored.
                        List<int> v3Pos = null;
                        v3Pos = TableManager.ConvertStringToIntList( json.DroneSpawnPosition1 );
                        // A list with fewer than three elements makes the indexer throw
                        // ArgumentOutOfRangeException. The catch then ends the load, keeping only
                        // earlier rows.
                        data.DroneSpawnPosition1 = new Vector3( v3Pos[0], v3Pos[1], v3Pos[2] );
                        v3Pos = TableManager.ConvertStringToIntList( json.DroneSpawnPosition2 );
                        data.DroneSpawnPosition2 = new Vector3( v3Pos[0], v3Pos[1], v3Pos[2] );
                        v3Pos = TableManager.ConvertStringToIntList( json.DroneSpawnPosition3 );
                        data.DroneSpawnPosition3 = new Vector3( v3Pos[0], v3Pos[1], v3Pos[2] );
                        v3Pos = TableManager.ConvertStringToIntList( json.DroneSpawnPosition4 );
                        data.DroneSpawnPosition4 = new Vector3( v3Pos[0], v3Pos[1], v3Pos[2] );
                        v3Pos = TableManager.ConvertStringToIntList( json.DroneSpawnPosition5 );
                        data.DroneSpawnPosition5 = new Vector3( v3Pos[0], v3Pos[1], v3Pos[2] );

                        // For example, 500 becomes 0.5.
                        data.SpawnInterval = json.SpawnInterval * 0.001f;
                        data.SpawnFxPath = json.SpawnFxPath;
                        data.DamageValue = json.DamageValue;
                        // DamageValue and DamageRange are copied as integers with no scaling.
                        data.DamageRange = json.DamageRange;

                        // A duplicate Index throws here. This is caught and logged like any other
                        // row error.
                        _dictionary.Add( data.Index, data );
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("SkillEffectDroneSpawn Exception caught: " + e.Message );
                }
            }
        }

        public SkillEffectDroneSpawnData FindData(int index)
        {
            SkillEffectDroneSpawnData data = null;
            if(_dictionary.ContainsKey(index))
            {
                data = _dictionary[index];
            }
            return data;
        }
    }
}
