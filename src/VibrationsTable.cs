/*
 * Loads the general vibration rows (name, type and priority) from a JSON array into a dictionary
 * keyed by VibrationIndex, through CreateDictionary. Unlike the other vibration tables, errors are
 * logged with Debug.LogError. The class also defines the EVibrationType values.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class VibrationsElem
    {
        public int VibrationIndex { get; set; }        
        public string Name { get; set; }
        public int  VibrationType { get; set; }
        public int Priority {get; set;}
    }

    public class Vibrations
    {
        private Dictionary<int, VibrationsElem> _Dictionary = new Dictionary<int, VibrationsElem>();

        public Vibrations ()
        {

        }

        public void CreateDictionary(string fileName)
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
                        VibrationsElem getJsonData = JsonMapper.ToObject<VibrationsElem>(load_data[a].ToJson());

                        // A repeated VibrationIndex makes Add throw. The catch logs it and stops
                        // the loop, keeping the earlier rows.
                        _Dictionary.Add(getJsonData.VibrationIndex, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("Vibrations Exception caught: " + e.Message);
                }
            }
        }

        public VibrationsElem FindIndex (int index)
        {
                         
            VibrationsElem getData = null;

            if(_Dictionary.ContainsKey(index))
		    {
                getData = _Dictionary[index];
            }
			
			return getData;
        }

        /// <summary>
        /// Each member has an explicit, non-consecutive value, so reordering names does not change
        /// any value. An int cast to this enum matches a name only when it equals one of these
        /// numbers.
        /// </summary>
        public enum EVibrationType
        {
            AutoCannonShoot         = 111,
            RocketShoot = 112,
            MissileShoot = 113,

            BeingHit = 102,
            PlayerDestroyed = 103,

            LargeUnitDestroyed = 301,
            TriggerVibration = 501,
            
        }
    }
}
