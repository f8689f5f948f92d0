/*
 * Loads EMP skill settings from "table_SkillEffectEMP" into a dictionary keyed by Index. Each JSON
 * row is converted into a Data object. The affected-unit string becomes an int list through
 * TableManager.ConvertStringToIntList, and InputTimeRequirement is scaled by 0.001. FindData
 * returns the stored object, or null.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    // EMP테이블 원본
    public class SkillEffectEMPJson
    {
        public int Index { get; set; }
        public int InputTimeRequirement { get; set; }
        public int AmmoSetIndex { get; set; }
        public string AffectUnitTypeList { get; set; }
        public int EffectRadius { get; set; }
        public int EffectTime { get; set; }
        public int EffectType { get; set; }
        public int ShieldAttackPower { get; set; }
        public string FxPath { get; set; }
    }

    // EMP테이블 Elem
    public class SkillEffectEMPData
    {
        public int Index { get; set; }
        public float InputTimeRequirement { get; set; }
        public int AmmoSetIndex { get; set; }
        /// <summary>
        /// Holds the values parsed from the JSON string, in the order ConvertStringToIntList
        /// returns them.
        /// </summary>
        public List<int> AffectUnitTypeList { get; set; }
        public float EffectRadius { get; set; }
        public float EffectTime { get; set; }
        public int EffectType { get; set; }
        public float ShieldAttackPower { get; set; }
        public string FxPath { get; set; }
    }

    public class SkillEffectEMPTable
    {
        // 스킬 기준 정보 딕셔너리
        protected Dictionary<int, SkillEffectEMPData> _Dictionary = new Dictionary<int, SkillEffectEMPData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_SkillEffectEMP");
            // A null or destroyed asset makes this false, and the table stays empty.
            if( fileAsset )
            {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );
                    for( int i=0; i<fileJsonData.Count; ++i )
                    {
                        SkillEffectEMPJson json = JsonMapper.ToObject<SkillEffectEMPJson>( fileJsonData[i].ToJson() );
                        SkillEffectEMPData data = new SkillEffectEMPData();

                        data.Index = json.Index;
                        // For example, 1200 becomes 1.2.
                        data.InputTimeRequirement = json.InputTimeRequirement * 0.001f;
                        data.AmmoSetIndex = json.AmmoSetIndex;
                        data.AffectUnitTypeList = TableManager.ConvertStringToIntList( json.AffectUnitTypeList );
                        // EffectRadius, EffectTime and ShieldAttackPower are widened to float
                        // without scaling. For example, an EffectTime of 2000 stays 2000.0.
                        data.EffectRadius = json.EffectRadius;
                        data.EffectTime = json.EffectTime;
                        data.EffectType = json.EffectType;
                        data.ShieldAttackPower = json.ShieldAttackPower;
                        data.FxPath = json.FxPath;

                        // A repeated Index makes Add throw. The catch logs the message, and rows
                        // after it are not loaded.
                        _Dictionary.Add( data.Index, data );
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("SkillEffectEmp Exception caught: " + e.Message );
                }
            }
        }

        /// <summary>
        /// Checks with ContainsKey before indexing, so an unknown index yields null rather than an
        /// exception.
        /// </summary>
        public SkillEffectEMPData FindData( int index )
        {
            SkillEffectEMPData data = null;

            if( _Dictionary.ContainsKey( index ) )
            {
                data = _Dictionary[index];
            }
            return data;
        }
    }
}
