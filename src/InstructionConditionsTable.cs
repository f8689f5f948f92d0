/*
 * Loads instruction condition rows from a JSON resource and stores them in a dictionary keyed by
 * Index. Each raw InstructionConditionsJson becomes an InstructionConditionsData with a typed
 * condition and a parsed list of instruction numbers. FindData returns one row by key, and
 * GetEnumerator lets callers walk all rows. Both read only what LoadJson stored, so it must run
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Mirrors the JSON row; InstructionList is still a string here.
    /// </summary>
    public class InstructionConditionsJson
    {
        public InstructionConditionsJson()
        {
        }

        public int Index { get; set; }

        public int ConditionType { get; set; }

        public int Argument { get; set; }

        public string InstructionList { get; set; }
    }

    public class InstructionConditionsData
    {
        /// <summary>
        /// Starts as an empty list, but LoadJson replaces it with the list returned by
        /// TableManager.ConvertStringToIntList.
        /// </summary>
        public List<int> InstructionList = new List<int>();

        public InstructionConditionsData()
        {
        }

        public int Index { get; set; }

        public AllowInstruction.eConditionType eConditionType { get; set; }

        public int Argument { get; set; }
    }

    public class InstructionConditionsTable
    {
        private Dictionary<int, InstructionConditionsData> _Dictionary = new Dictionary<int, InstructionConditionsData>();

        public InstructionConditionsTable()
        {
        }

        public void LoadJson()
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_InstructionConditions", false, true);
            // Unity's bool conversion on an Object is false for null and for a destroyed object,
            // so a missing resource skips loading.
            if ((bool)(UnityEngine.Object)textAsset)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        InstructionConditionsJson conditionsJson = LitJson.JsonMapper.ToObject<InstructionConditionsJson>(jsonData[index].ToJson());
                        InstructionConditionsData conditionsData = new InstructionConditionsData();
                        conditionsData.Index = conditionsJson.Index;
                        // The stored int is cast straight to AllowInstruction.eConditionType; a
                        // number with no named member still casts without error.
                        conditionsData.eConditionType = (AllowInstruction.eConditionType)conditionsJson.ConditionType;
                        conditionsData.Argument = conditionsJson.Argument;
                        conditionsData.InstructionList = TableManager.ConvertStringToIntList(conditionsJson.InstructionList);
                        // A repeated Index throws; the catch logs it, and the rest of the rows are
                        // skipped.
                        this._Dictionary.Add(conditionsData.Index, conditionsData);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError((object)("SkillEffectEmp Exception caught: " + ex.Message));
                }
            }
        }

        /// <summary>
        /// Null when the index is absent.
        /// </summary>
        public InstructionConditionsData FindData(int index)
        {
            InstructionConditionsData conditionsData = (InstructionConditionsData)null;
            if (this._Dictionary.ContainsKey(index))
                conditionsData = this._Dictionary[index];
            return conditionsData;
        }

        /// <summary>
        /// Returns the dictionary's struct enumerator, which lets foreach walk the table directly;
        /// changing the dictionary during the walk makes the enumerator throw.
        /// </summary>
        public Dictionary<int, InstructionConditionsData>.Enumerator GetEnumerator()
        {
            return this._Dictionary.GetEnumerator();
        }
    }
}
