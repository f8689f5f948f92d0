/*
 * Loads camera zoom rows from a JSON resource into a dictionary keyed by Index and looks them up
 * by that key. Both duration fields are divided by 10000 on load, while TargetFov is kept as read.
 * FindIndex only sees rows loaded by an earlier CreateDictionary call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    public class CameraZoomElem
    {
        public int Index;
        public string Name;
        public float TargetFov;
        public float ChangeDurationSec;
        public float ReleaseDurationSec;
    }

    public class CameraZoomTable
    {
        private Dictionary<int, CameraZoomElem> _Dictionary = new Dictionary<int, CameraZoomElem>();

        public CameraZoomTable()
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
                        CameraZoomElem cameraZoomElem = LitJson.JsonMapper.ToObject<CameraZoomElem>(jsonData[index].ToJson());
                        // Dividing by 10000 puts these on the same scale as the 0.0001 factor used
                        // in the other tables: a stored 15000 becomes 1.5, and 2500 becomes 0.25.
                        cameraZoomElem.ChangeDurationSec /= 10000f;
                        cameraZoomElem.ReleaseDurationSec /= 10000f;
                        // A repeated Index throws and ends the load; the rows before it remain.
                        this._Dictionary.Add(cameraZoomElem.Index, cameraZoomElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Null for an index that was not loaded.
        /// </summary>
        public CameraZoomElem FindIndex(int index)
        {
            CameraZoomElem cameraZoomElem = (CameraZoomElem)null;
            if (this._Dictionary.ContainsKey(index))
                cameraZoomElem = this._Dictionary[index];
            return cameraZoomElem;
        }
    }
}
