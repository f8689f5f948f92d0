/*
 * Loads camera effect rows from a JSON resource into a dictionary keyed by Index and returns a row
 * by that key. The values are stored as read, with no scaling. CreateDictionary is the public
 * entry point and must run before FindIndex can return anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class CameraEffectElem
    {
        public CameraEffectElem()
        {
        }

        public int Index { get; set; }

        public string Name { get; set; }

        public int ShakeId { get; set; }

        public int HandheldId { get; set; }

        public int ZoomId { get; set; }

        public int NoiseNScratchId { get; set; }

        public int Priority { get; set; }
    }

    public class CameraEffectManager
    {
        private Dictionary<int, CameraEffectElem> _CameraEffectDictionary = new Dictionary<int, CameraEffectElem>();

        public CameraEffectManager()
        {
        }

        /// <summary>
        /// Only wraps the private loader. A second call re-adds the same keys, so the first
        /// duplicate throws and is caught, and the earlier contents are left in place.
        /// </summary>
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
                        CameraEffectElem cameraEffectElem = LitJson.JsonMapper.ToObject<CameraEffectElem>(jsonData[index].ToJson());
                        // A repeated Index throws inside Add; the catch logs it and drops that row
                        // and every row after it.
                        this._CameraEffectDictionary.Add(cameraEffectElem.Index, cameraEffectElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Null means the index is unknown or nothing was loaded.
        /// </summary>
        public CameraEffectElem FindIndex(int index)
        {
            CameraEffectElem cameraEffectElem = (CameraEffectElem)null;
            if (this._CameraEffectDictionary.ContainsKey(index))
                cameraEffectElem = this._CameraEffectDictionary[index];
            return cameraEffectElem;
        }
    }
}
