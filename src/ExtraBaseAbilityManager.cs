/*
 * Loads extra base ability rows from a JSON resource into a dictionary keyed by
 * ExtraBaseAbilityIndex and returns a row by that key. Every field is an int stored as read.
 * CreateDictionary wraps the private loader and must run before FindIndex can find anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Property names must match the JSON keys, since LitJson fills them by name.
    /// </summary>
    public class ExtraBaseAbilityElem
    {
        public ExtraBaseAbilityElem()
        {
        }

        public int ExtraBaseAbilityIndex { get; set; }

        public int ConditionType { get; set; }

        public int ConditionTarget { get; set; }

        public int ConditionValue { get; set; }

        public int ConditionValueRangeType { get; set; }

        public int AbilityType { get; set; }

        public int AbilityTarget { get; set; }

        public int AbilityValue { get; set; }

        public int AbilityCountLimit { get; set; }

        public int AbilityTime { get; set; }

        public int DescrtionStringIndex { get; set; }
    }

    public class ExtraBaseAbilityManager
    {
        private Dictionary<int, ExtraBaseAbilityElem> _Dictionary = new Dictionary<int, ExtraBaseAbilityElem>();

        public ExtraBaseAbilityManager()
        {
        }

        /// <summary>
        /// Does not clear earlier rows; a second call hits a duplicate key on the first row and
        /// loads nothing more.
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
                        ExtraBaseAbilityElem baseAbilityElem = LitJson.JsonMapper.ToObject<ExtraBaseAbilityElem>(jsonData[index].ToJson());
                        // A repeated ExtraBaseAbilityIndex throws inside Add; the catch logs it,
                        // and the remaining rows are not read.
                        this._Dictionary.Add(baseAbilityElem.ExtraBaseAbilityIndex, baseAbilityElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns null for an index that was not loaded.
        /// </summary>
        public ExtraBaseAbilityElem FindIndex(int index)
        {
            ExtraBaseAbilityElem extraBaseAbilityElem = (ExtraBaseAbilityElem)null;
            if (this._Dictionary.ContainsKey(index))
                extraBaseAbilityElem = this._Dictionary[index];
            return extraBaseAbilityElem;
        }
    }
}
