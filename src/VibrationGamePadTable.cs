/*
 * Loads gamepad vibration rows, each naming a large and a small motor index, from a JSON array
 * into a dictionary keyed by VibrationIndex. CreateDictionary is the public entry point, and
 * FindIndex looks rows up.
 */
using UnityEngine;
using System.Collections.Generic;

using LitJson;

namespace TELRATO
{
    public class VibrationGamePadElem
    {
        public int VibrationIndex {get; set;}
        public int LargeMotorIndex {get; set;}
        public int SmallMotorIndex {get; set;}
    }

    public class VibrationGamePadTable
    {
        private Dictionary<int, VibrationGamePadElem> _Dictionary = new Dictionary<int, VibrationGamePadElem>();

        public VibrationGamePadTable()
        {

        }

        /// <summary>
        /// The only public way to fill the table. It passes straight to LoadJson.
        /// </summary>
        public void CreateDictionary(string fileName)
        {
            LoadJson(fileName);
        }

        private void LoadJson(string fileName)
        {
            var getTableText = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);

            if (getTableText != null)
            {
                try
                {
                    JsonData load_data = JsonMapper.ToObject(getTableText.text);

                    for (int a = 0; a < load_data.Count; ++a)
                    {
                        VibrationGamePadElem getJsonData = JsonMapper.ToObject<VibrationGamePadElem>(load_data[a].ToJson());

                        // A repeated VibrationIndex makes Add throw. The message goes to
                        // System.Console.WriteLine, and later rows are skipped.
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
        /// Returns null for an index that was not loaded.
        /// </summary>
        public VibrationGamePadElem FindIndex(int index)
        {

            VibrationGamePadElem getData = null;

            if (_Dictionary.ContainsKey(index))
            {
                getData = _Dictionary[index];
            }

            return getData;
        }
    }
}
