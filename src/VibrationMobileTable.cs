/*
 * Loads mobile vibration rows from a JSON array into a dictionary keyed by VibrationIndex.
 * CreateDictionary starts the load, two of the float columns are scaled on the way in, and
 * FindIndex returns the stored row or null.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class VibrationMobileElem
    {
        public int VibrationIndex {get; set;}
        public string Name {get; set;}
        public float VibrationInterval {get; set;}
        public int VibrationCount {get; set;}
        public float AffectRadius {get; set;}
    }

    public class VibrationMobileTable
    {
        private Dictionary<int, VibrationMobileElem> _Dictionary = new Dictionary<int, VibrationMobileElem>();

        public VibrationMobileTable ()
        {

        }
        
        public void CreateDictionary (string fileName)
        {
            LoadJson(fileName);
        }
        
        private void LoadJson (string fileName)
        {
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        VibrationMobileElem getJsonData = JsonMapper.ToObject<VibrationMobileElem>(load_data[a].ToJson());

                        // Only the interval and radius are stored multiplied by 1000. For example,
                        // 250 becomes 0.25. Name and VibrationCount keep their read values.
                        getJsonData.VibrationInterval *= 0.001f;
                        getJsonData.AffectRadius *= 0.001f;

                        // A repeated VibrationIndex throws inside the try. The exception is
                        // printed, and every later row is dropped.
                        _Dictionary.Add(getJsonData.VibrationIndex, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }
    

        /// <summary>
        /// Gives null for an index with no row.
        /// </summary>
        public VibrationMobileElem FindIndex (int index)
        {
                       
            VibrationMobileElem getData = null;

            if(_Dictionary.ContainsKey(index))
		    {
                getData = _Dictionary[index];
            }
			
			return getData;
        }
    }
}
