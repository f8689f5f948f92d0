/*
 * Loads extra passive ability rows from a JSON resource into a dictionary keyed by
 * ExtraPassiveAbilityIndex and returns a row by that key. All fields are ints copied as read, with
 * no scaling. Loading happens only through CreateDictionary, so FindIndex returns null until it
 * has run, and also for any index absent from the resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Property names must match the JSON keys, since LitJson fills them by name.
    /// </summary>
    public class ExtraPassiveAbilityElem
    {
        public ExtraPassiveAbilityElem()
        {
        }

        public int ExtraPassiveAbilityIndex { get; set; }

        public int PassiveAbilityNum { get; set; }

        public int ConditionType { get; set; }

        public int ConditionTarget { get; set; }

        public int ConditionValue { get; set; }

        public int ConditionValueRangeType { get; set; }

        public int PassiveAbilityType { get; set; }

        public int PassiveAbilityTarget { get; set; }

        public int PassiveAbilityValue { get; set; }

        public int PassiveAbilityKind { get; set; }

        public int PassiveAbilityCountLimit { get; set; }

        public int PassiveAbilityTime { get; set; }

        public int PassiveAbilityDrawValue { get; set; }

        public int DescriptionStringIndex { get; set; }
    }

    public class ExtraPassiveAbilityManager
    {
        private Dictionary<int, ExtraPassiveAbilityElem> _Dictionary = new Dictionary<int, ExtraPassiveAbilityElem>();

        public ExtraPassiveAbilityManager()
        {
        }

        /// <summary>
        /// A missing resource leaves the dictionary empty without any message.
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
                        ExtraPassiveAbilityElem passiveAbilityElem = LitJson.JsonMapper.ToObject<ExtraPassiveAbilityElem>(jsonData[index].ToJson());
                        // The key is the row's ExtraPassiveAbilityIndex. A repeated key throws,
                        // and the catch logs it and stops, keeping only the rows before it.
                        this._Dictionary.Add(passiveAbilityElem.ExtraPassiveAbilityIndex, passiveAbilityElem);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("  Exception caught: {0}", (object)ex.Message);
                }
            }
        }

        /// <summary>
        /// Lookup goes through ContainsKey and then the indexer, so an absent key yields null
        /// rather than an exception.
        /// </summary>
        public ExtraPassiveAbilityElem FindIndex(int index)
        {
            ExtraPassiveAbilityElem passiveAbilityElem = (ExtraPassiveAbilityElem)null;
            if (this._Dictionary.ContainsKey(index))
                passiveAbilityElem = this._Dictionary[index];
            return passiveAbilityElem;
        }
    }
}
