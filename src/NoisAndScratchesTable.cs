/*
 * Loads noise and scratch settings from a JSON resource, rescales most float fields and stores
 * each row in a dictionary keyed by Index. FindIndex returns a row by that key after LoadJson has
 * run. GrainSize and the two texture names are kept exactly as read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    public class NoiseAndScratchElem
    {
        public NoiseAndScratchElem()
        {
        }

        public int Index { get; set; }

        public float GrainIntenMin { get; set; }

        public float GrainIntenMax { get; set; }

        public int GrainSize { get; set; }

        public string GrainTexture { get; set; }

        public float ScratchIntenMin { get; set; }

        public float ScratchIntenMax { get; set; }

        public float FPS { get; set; }

        public float Jitter { get; set; }

        public string ScratchTexture { get; set; }

        public float Time { get; set; }
    }

    public class NoiseAndScratchesTable
    {
        private Dictionary<int, NoiseAndScratchElem> _Dictionary = new Dictionary<int, NoiseAndScratchElem>();

        public NoiseAndScratchesTable()
        {
        }

        /// <summary>
        /// Takes the resource name from the caller and does nothing if the resource is not found.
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
                        NoiseAndScratchElem noiseAndScratchElem = LitJson.JsonMapper.ToObject<NoiseAndScratchElem>(jsonData[index].ToJson());
                        // Seven fields are scaled by 0.0001, so a stored 5000 becomes 0.5 and
                        // 300000 becomes 30.0; GrainSize, an int, and the texture strings are left
                        // alone.
                        noiseAndScratchElem.GrainIntenMin *= 0.0001f;
                        noiseAndScratchElem.GrainIntenMax *= 0.0001f;
                        noiseAndScratchElem.Time *= 0.0001f;
                        noiseAndScratchElem.ScratchIntenMin *= 0.0001f;
                        noiseAndScratchElem.ScratchIntenMax *= 0.0001f;
                        noiseAndScratchElem.FPS *= 0.0001f;
                        noiseAndScratchElem.Jitter *= 0.0001f;
                        // A repeated Index throws; the catch logs it, and the rows after it are
                        // not loaded.
                        this._Dictionary.Add(noiseAndScratchElem.Index, noiseAndScratchElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Null when the index is absent; otherwise this is the stored instance, so a caller's
        /// edits persist.
        /// </summary>
        public NoiseAndScratchElem FindIndex(int index)
        {
            NoiseAndScratchElem andScratchElem = (NoiseAndScratchElem)null;
            if (this._Dictionary.ContainsKey(index))
                andScratchElem = this._Dictionary[index];
            return andScratchElem;
        }
    }
}
