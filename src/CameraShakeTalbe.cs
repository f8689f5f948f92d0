/*
 * Loads camera shake rows from a JSON resource, rescales five of their float fields and stores
 * them in a dictionary keyed by ShakeIndex for lookup. Type and Cycle are kept as read.
 * CreateDictionary must be called before FindIndex, which returns null for anything not loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class CameraShakeElem
    {
        public CameraShakeElem()
        {
        }

        public int ShakeIndex { get; set; }

        public float Decay { get; set; }

        public float Intensity { get; set; }

        public float IntensityRot { get; set; }

        public float Time { get; set; }

        public float Maxtime { get; set; }

        public int Type { get; set; }

        public int Cycle { get; set; }
    }

    public class CameraShakeTalbe
    {
        private Dictionary<int, CameraShakeElem> _CameraShakeDictionary = new Dictionary<int, CameraShakeElem>();

        public CameraShakeTalbe()
        {
        }

        /// <summary>
        /// Loads into the existing dictionary without clearing it.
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
                        CameraShakeElem cameraShakeElem = LitJson.JsonMapper.ToObject<CameraShakeElem>(jsonData[index].ToJson());
                        // Decay, Intensity, IntensityRot, Time and Maxtime arrive as whole numbers
                        // ten thousand times the value kept: 5000 becomes 0.5, and 20000 becomes
                        // 2.0.
                        cameraShakeElem.Decay *= 0.0001f;
                        cameraShakeElem.Intensity *= 0.0001f;
                        cameraShakeElem.IntensityRot *= 0.0001f;
                        cameraShakeElem.Time *= 0.0001f;
                        cameraShakeElem.Maxtime *= 0.0001f;
                        // Keyed by ShakeIndex, not by position in the array. A repeated ShakeIndex
                        // throws, and the catch stops the load there while keeping earlier rows.
                        this._CameraShakeDictionary.Add(cameraShakeElem.ShakeIndex, cameraShakeElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Hands out the stored instance itself, so a caller that changes its fields changes them
        /// for every later lookup.
        /// </summary>
        public CameraShakeElem FindIndex(int index)
        {
            CameraShakeElem cameraShakeElem = (CameraShakeElem)null;
            if (this._CameraShakeDictionary.ContainsKey(index))
                cameraShakeElem = this._CameraShakeDictionary[index];
            return cameraShakeElem;
        }
    }
}
