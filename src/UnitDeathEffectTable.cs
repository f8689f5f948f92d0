using UnityEngine;
using System.Collections.Generic;

using LitJson;
 
#if(UNITY_METRO || UNITY_WSA_8_1 || UNITY_WSA_10_0) && !UNITY_EDITOR
#endif

namespace TELRATO
{
    public class UnitDeathEffectElem
    {
        public int UnitIndex {get; set;}
        public int UnitType {get; set;}
        public int XZMoveId {get; set;}
        public int YMoveId {get; set;}
        public int XRotatingId {get; set;}
        public int YRotatingId {get; set;}
        public int ZRotatingId {get; set;}
        public int BrightnessId { get; set; }
        public float LimitTime {get; set;}
    }

    public class UnitDeathEffect
    {
        private Dictionary<int, UnitDeathEffectElem> _Dictionary = new Dictionary<int, UnitDeathEffectElem>();

        public UnitDeathEffect ()
        {

        }

        public void LoadJson (string fileName)
        {
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        UnitDeathEffectElem getJsonData = JsonMapper.ToObject<UnitDeathEffectElem>(load_data[a].ToJson());

                        _Dictionary.Add(getJsonData.UnitIndex, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        public UnitDeathEffectElem FindIndex(int index)
        {
                       
            UnitDeathEffectElem getData = null;

            if(_Dictionary.ContainsKey(index))
		    {
                getData = _Dictionary[index];
            }
			
			return getData;
        }
    }
}
