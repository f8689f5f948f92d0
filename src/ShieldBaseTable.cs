/*
 * Loads shield definitions from a JSON array asset into a dictionary keyed by ShieldIndex. Each
 * element is mapped directly onto ShieldBaseElem, and its RegenCoolTime is then scaled down by a
 * thousand. FindData and IsExist read the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;

namespace TELRATO
{
    public class ShieldBaseElem
    {
        public int ShieldIndex { get; set; }
        public int InitSP { get; set; }
        public int MaxSP { get; set; }
        public int RegenType { get; set; }
        public int RegenCondition { get; set; }
        public float RegenCoolTime { get; set; }
        public float RegenSpeed { get; set; }
        public string ShieldFx { get; set; }
    }

    public class ShieldBaseTable
    {
        // 실드 기준 정보 딕셔너리
        Dictionary<int, ShieldBaseElem> _Dictionary = new Dictionary<int, ShieldBaseElem>();

        public void LoadJson(string fileName)
        {
            // The file name is passed through unchanged. There is no try/catch, so parse errors
            // and duplicate ShieldIndex values propagate to the caller.
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>(fileName);
            if (fileAsset != null)
            {
                JsonData fileJsonData = JsonMapper.ToObject(fileAsset.text);

                for( int i = 0; i < fileJsonData.Count; ++i )
                {
                    ShieldBaseElem data = JsonMapper.ToObject<ShieldBaseElem>( fileJsonData[i].ToJson() );

                    // The table stores this value in thousandths. For example, 2500 becomes 2.5.
                    data.RegenCoolTime *= 0.001f;

                    _Dictionary.Add( data.ShieldIndex, data );
                }
            }
        }

        public ShieldBaseElem FindData(int index)
        {
            ShieldBaseElem data = null;

            // Checks membership first, so a missing index returns null instead of throwing
            // KeyNotFoundException.
            if( IsExist( index ) )
            {
                data = _Dictionary[index];
            }
            return data;
        }

        public bool IsExist(int index)
        {
            return _Dictionary.ContainsKey(index);
        }
    }
}
