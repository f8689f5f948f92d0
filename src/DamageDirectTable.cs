/*
 * Loads damage direction rows from a JSON resource into a dictionary keyed by each row's Index,
 * storing the values exactly as read with no scaling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    public class DamageDirectElem
    {
        public DamageDirectElem()
        {
        }

        public int Index { get; set; }

        public float Percent { get; set; }

        public float GrainMin { get; set; }

        public float GrainMax { get; set; }

        public float ScratchMin { get; set; }

        public float ScratchMax { get; set; }

        public float Intensity { get; set; }

        public float Decay { get; set; }

        public float MaxTime { get; set; }
    }

    public class DamageDirectTable
    {
        private Dictionary<int, DamageDirectElem> _Dictionary = new Dictionary<int, DamageDirectElem>();

        public DamageDirectTable()
        {
        }

        /// <summary>
        /// Does nothing when the resource is missing. A failed parse or a repeated Index is logged
        /// to the console, and the rows read before the failure stay loaded.
        /// </summary>
        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        DamageDirectElem damageDirectElem = LitJson.JsonMapper.ToObject<DamageDirectElem>(jsonData[index].ToJson());
                        // Keyed by the row's own Index field, not by its position in the array.
                        this._Dictionary.Add(damageDirectElem.Index, damageDirectElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }
    }
}
