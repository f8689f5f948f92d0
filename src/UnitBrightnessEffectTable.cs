/*
 * Loads unit brightness effect rows from a fixed resource into a dictionary keyed by BrightnessId.
 * LoadJson parses each JSON element into UnitBrightnessEffectJson and converts it to
 * UnitBrightnessEffectData. FindData returns the stored row or null.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class UnitBrightnessEffectTable 
    {
        protected Dictionary<int, UnitBrightnessEffectData> _Dictionary = new Dictionary<int, UnitBrightnessEffectData>();

        public UnitBrightnessEffectTable ()
        { }

        public void LoadJson()
        {
            // Uses the fixed name table_UnitBrightnessEffect. If the asset does not load, the
            // table stays empty without logging.
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_UnitBrightnessEffect", false, true);
      
            if (getTableText)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for ( int a = 0; a < load_data.Count; ++a )
                    {
                        UnitBrightnessEffectJson getJsonData = JsonMapper.ToObject<UnitBrightnessEffectJson>(load_data[a].ToJson());
                        UnitBrightnessEffectData Data = new UnitBrightnessEffectData();

                        // Data Copy.
                        Data.BrightnessId    = getJsonData.BrightnessId;
                        // Both numeric fields are stored scaled by 10000. For example, 2500
                        // becomes 0.25 and 10000 becomes 1.0.
                        Data.DeathBrightness = (float)(getJsonData.DeathBrightness * 0.0001);
                        Data.BaseTime        = (float)(getJsonData.BaseTime * 0.0001);
                        // Only the exact value 1 maps to true. Any other value, such as 0 or 2,
                        // gives false.
                        Data.DeleteYn        = (getJsonData.DeleteYn == 1) ? true : false;

                        // A repeated BrightnessId makes Add throw. The catch logs it and stops
                        // loading, and rows added before that point stay in the dictionary.
                        _Dictionary.Add(getJsonData.BrightnessId, Data);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("NonPlayerUnit Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the index is not present.
        /// </summary>
        public UnitBrightnessEffectData FindData(int index)
        {                 
            UnitBrightnessEffectData getData = null;
      
            if (_Dictionary.ContainsKey(index))
            {
                getData = _Dictionary[index];
            }
             			
            return getData;
        }
    }
   
}
