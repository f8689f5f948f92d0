/*
 * Loads instruction caption rows from "table_InstructionSubData" into a dictionary keyed by Index.
 * Each JSON row is read into the Json class and copied into a Data object, with only
 * InstructionTime converted to a float scaled by 0.001. FindData returns one row or null.
 * GetEnumerator lets callers iterate every loaded row with foreach.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    // 자막 테이블 원본
    public class SubInstructionJson
    {
        public int Index { get; set; }
        public string ImagePath { get; set; }
        public int EmphasizeType { get; set; }
        public int CaptionIndex { get; set; }
        public int InstructionTime { get; set; }
        public int EmphasizeAppearDuration { get; set; }
        public int EmphasizeDisappearDuration { get; set; }
        public int EmphasizeTime { get; set; }
    }

    // 자막 테이블 Elem
    public class SubInstructionData
    {
        public int Index { get; set; }
        public string ImagePath { get; set; }
        public int EmphasizeType { get; set; }
        public int CaptionIndex { get; set; }
        /// <summary>
        /// InstructionTime is the only scaled field. The three Emphasize durations and
        /// EmphasizeTime stay raw integers.
        /// </summary>
        public float InstructionTime { get; set; }
        public int EmphasizeAppearDuration { get; set; }
        public int EmphasizeDisappearDuration { get; set; }
        public int EmphasizeTime { get; set; }
    }

    public class SubInstructionTable
    {
        // 자막 기준 정보 딕셔너리
        Dictionary<int, SubInstructionData> _Dictionary = new Dictionary<int, SubInstructionData>();

        public void LoadJson()
        {
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>("table_InstructionSubData");
            // Unity's bool conversion skips loading when the asset is null or destroyed.
            if( fileAsset ) {
                try
                {
                    JsonData fileJsonData = JsonMapper.ToObject( fileAsset.text );

                    for( int i=0; i<fileJsonData.Count; ++i )
                    {
                        SubInstructionJson json = JsonMapper.ToObject<SubInstructionJson>( fileJsonData[i].ToJson() );

                        SubInstructionData data = new SubInstructionData();
                        data.Index = json.Index;
                        data.ImagePath = json.ImagePath;
                        data.EmphasizeType = json.EmphasizeType;
                        data.CaptionIndex = json.CaptionIndex;
                        // For example, 2500 becomes 2.5.
                        data.InstructionTime = json.InstructionTime*0.001f;
                        // These values are copied as integers with no scaling.
                        data.EmphasizeAppearDuration = json.EmphasizeAppearDuration;
                        data.EmphasizeDisappearDuration = json.EmphasizeDisappearDuration;
                        data.EmphasizeTime = json.EmphasizeTime;

                        // A duplicate Index throws here. The catch below logs it, and the rest of
                        // the file is not loaded.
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
        /// Checks ContainsKey first, so a missing index returns null.
        /// </summary>
        public SubInstructionData FindData(int index)
        {
            SubInstructionData data = null;

            if( _Dictionary.ContainsKey( index ) )
            {
                data = _Dictionary[index];
            }
            return data;
        }

        /// <summary>
        /// Because this public method is named GetEnumerator, foreach can iterate the table
        /// directly, yielding KeyValuePair entries in no promised order. Adding rows through
        /// LoadJson during such a loop makes the enumerator throw InvalidOperationException.
        /// </summary>
        public Dictionary<int, SubInstructionData>.Enumerator GetEnumerator()
        {
            return _Dictionary.GetEnumerator();
        }
    }
}
