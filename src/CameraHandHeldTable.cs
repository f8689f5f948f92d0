/*
 * Reads handheld camera sway rows from a JSON resource into a dictionary keyed by Index and hands
 * back a row by that key. The JSON values map straight onto the public fields of
 * CameraHandHeldElem, unscaled. CreateDictionary loads and FindIndex reads, so lookups work only
 * after a load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// These are plain fields rather than properties; LitJson fills them by matching JSON keys to
    /// the field names.
    /// </summary>
    public class CameraHandHeldElem
    {
        public int Index;
        public string Name;
        public float SwayAmount;
        public float SwaySpeed;
    }

    public class CameraHandHeldTable
    {
        private Dictionary<int, CameraHandHeldElem> _Dictionary = new Dictionary<int, CameraHandHeldElem>();

        public CameraHandHeldTable()
        {
        }

        public void CreateDictionary(string fileName)
        {
            this.LoadJson(fileName);
        }

        private void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        CameraHandHeldElem cameraHandHeldElem = LitJson.JsonMapper.ToObject<CameraHandHeldElem>(jsonData[index].ToJson());
                        // A duplicate Index throws, and the catch ends the load with only the rows
                        // read so far.
                        this._Dictionary.Add(cameraHandHeldElem.Index, cameraHandHeldElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns null when the index is absent.
        /// </summary>
        public CameraHandHeldElem FindIndex(int index)
        {
            CameraHandHeldElem cameraHandHeldElem = (CameraHandHeldElem)null;
            if (this._Dictionary.ContainsKey(index))
                cameraHandHeldElem = this._Dictionary[index];
            return cameraHandHeldElem;
        }
    }
}
