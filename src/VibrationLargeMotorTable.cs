/*
 * Loads large-motor vibration rows into a dictionary keyed by VibrationMotorIndex, using the
 * VibrationMotorElem row type that the small-motor table also uses. Every rotation and time value
 * is scaled down on load, and FindIndex returns the row or null.
 */
using UnityEngine;
using System.Collections.Generic;
 
using LitJson;

namespace TELRATO
{
    public class VibrationLargeMotorTable  
    {
       private Dictionary<int, VibrationMotorElem> _Dictionary = new Dictionary<int, VibrationMotorElem>();
      
       public VibrationLargeMotorTable ()
       {
       }
      
       public void Load (string fileName)
       {            
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        VibrationMotorElem getJsonData = JsonMapper.ToObject<VibrationMotorElem>(load_data[a].ToJson());

                        // All eight values are stored multiplied by 1000. For example, a stored
                        // 1500 becomes 1.5. The index is left unscaled.
                        getJsonData.InitRotation *= 0.001f;
                        getJsonData.InitRotationTime *= 0.001f;
                        getJsonData.TransitionTimeToMid *= 0.001f;
                        getJsonData.MidRotation *= 0.001f;
                        getJsonData.MidRotationTime *= 0.001f;
                        getJsonData.TransitionTimeToFinal *= 0.001f;
                        getJsonData.FinalRotation *= 0.001f;
                        getJsonData.FinalRotationTime *= 0.001f;

                        // A repeated motor index makes Add throw. The catch prints the message and
                        // the remaining rows are not loaded.
                        _Dictionary.Add(getJsonData.VibrationMotorIndex, getJsonData);
                    }
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the index is absent.
        /// </summary>
        public VibrationMotorElem FindIndex(int index)
        {

            VibrationMotorElem getData = null;

            if (_Dictionary.ContainsKey(index))
            {
                getData = _Dictionary[index];
            }

            return getData;
        }
    }
}
