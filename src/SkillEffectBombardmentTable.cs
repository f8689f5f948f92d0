/*
 * Loads bombardment skill settings from "table_SkillEffectBombardment" into a dictionary keyed by
 * Index. Each JSON row is read into the all-integer Json class. A Data object is then built with
 * most values widened to float and the two timing values scaled by 0.001. FindData returns the
 * converted object, or null for an unknown index.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    // 폭격 테이블 원본
    public class SkillEffectBombardmentJson
    {
        public int Index { get; set; }
        public int InputTimeRequirement { get; set; }
        public int BombardmentRadius { get; set; }
        public int MinimumPositionBetweenEachBomb { get; set; }
        public int BombardmentAmount { get; set; }
        public int SpawnDistance { get; set; }
        public int SpawnHeight { get; set; }
        public int BomberSpeed { get; set; }
        public int BomberDisappearTime { get; set; }
        public int BombSpawnHeight { get; set; }
        public int BombDownwardSpeed { get; set; }
        public int AmmoSetIndex { get; set; }
    }

    // 폭격 테이블 Elem
    public class SkillEffectBombardmentData
    {
        /// <summary>
        /// Counts and indexes stay int. Every other value becomes float, so later code can use
        /// fractional values.
        /// </summary>
        public int Index { get; set; }
        public float InputTimeRequirement { get; set; }
        public float BombardmentRadius { get; set; }
        public float MinimumPositionBetweenEachBomb { get; set; }
        public int BombardmentAmount { get; set; }
        public float SpawnDistance { get; set; }
        public float SpawnHeight { get; set; }
        public float BomberSpeed { get; set; }
        public float BomberDisappearTime { get; set; }
        public float BombSpawnHeight { get; set; }
        public float BombDownwardSpeed { get; set; }
        public int AmmoSetIndex { get; set; }
    }

    public class SkillEffectBombardmentTable
    {
        // 스킬 기준 정보 딕셔너리
        protected Dictionary<int, SkillEffectBombardmentData> _Dictionary = new Dictionary<int, SkillEffectBombardmentData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_SkillEffectBombardment");
            // Unity's Object bool conversion is false for a null or destroyed asset, so loading is
            // skipped in that case.
            if (fileAsset)
            {
                // The whole text is parsed before the try block, so malformed JSON propagates to
                // the caller. Only per-row mapping errors and duplicate keys are caught below.
                JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );

                try
                {
                    for( int i=0; i<fileJsonData.Count; ++i )
                    {
                        SkillEffectBombardmentJson json = JsonMapper.ToObject<SkillEffectBombardmentJson>( fileJsonData[i].ToJson() );
                        
                        SkillEffectBombardmentData data = new SkillEffectBombardmentData();
                        data.Index = json.Index;
                        // The value is stored in thousandths. For example, 1500 becomes 1.5.
                        data.InputTimeRequirement = json.InputTimeRequirement * 0.001f;
                        // Copied unscaled: a radius of 30 becomes 30.0.
                        data.BombardmentRadius = json.BombardmentRadius;
                        data.MinimumPositionBetweenEachBomb = json.MinimumPositionBetweenEachBomb;
                        data.BombardmentAmount = json.BombardmentAmount;
                        data.SpawnDistance = json.SpawnDistance;
                        data.SpawnHeight = json.SpawnHeight;
                        data.BomberSpeed = json.BomberSpeed;
                        // Scaled the same way as InputTimeRequirement. For example, 2000 becomes
                        // 2.0.
                        data.BomberDisappearTime = json.BomberDisappearTime * 0.001f;
                        data.BombSpawnHeight = json.BombSpawnHeight;
                        data.BombDownwardSpeed = json.BombDownwardSpeed;
                        data.AmmoSetIndex = json.AmmoSetIndex;

                        // A repeated Index makes Add throw. The catch logs it and stops loading
                        // the remaining rows.
                        _Dictionary.Add( data.Index, data );
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("SkillEffectBomb Exception caught: " + e.Message );
                }
            }
        }

        public SkillEffectBombardmentData FindData( int index )
        {
            SkillEffectBombardmentData data = null;

            if( _Dictionary.ContainsKey( index ) )
            {
                data = _Dictionary[index];
            }
            return data;
        }
    }
}
