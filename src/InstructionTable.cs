/*
 * Loads instruction rows from a JSON resource and keeps them in a dictionary keyed by Index. Each
 * raw InstructionJson becomes an InstructionData with a parsed sub-data list and a cooldown
 * multiplied by 60. FindData and GetEnumerator read that dictionary, so LoadJson must run before
 * either returns data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Raw JSON row: the sub-data list is a string and the cooldown an int.
    /// </summary>
    public class InstructionJson
    {
        public InstructionJson()
        {
        }

        public int Index { get; set; }

        public int InstructionType { get; set; }

        public int Priority { get; set; }

        public string InstructionSubDataList { get; set; }

        public int InstructionCoolDownTime { get; set; }
    }

    public class InstructionData
    {
        public InstructionData()
        {
        }

        public int Index { get; set; }

        public int InstructionType { get; set; }

        public int Priority { get; set; }

        public List<int> InstructionSubDataList { get; set; }

        /// <summary>
        /// Holds the cooldown after LoadJson has multiplied it by 60.
        /// </summary>
        public float InstructionCoolDownTime { get; set; }
    }

    public class InstructionTable
    {
        /// <summary>
        /// Protected, so subclasses can read or fill the same dictionary.
        /// </summary>
        protected Dictionary<int, InstructionData> _Dictionary = new Dictionary<int, InstructionData>();

        public InstructionTable()
        {
        }

        public void LoadJson()
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_Instructions", false, true);
            if ((bool)(UnityEngine.Object)textAsset)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index = 0; index < jsonData.Count; ++index)
                    {
                        InstructionJson instructionJson = LitJson.JsonMapper.ToObject<InstructionJson>(jsonData[index].ToJson());
                        InstructionData data = new InstructionData();
                        data.Index = instructionJson.Index;
                        data.InstructionType = instructionJson.InstructionType;
                        data.Priority = instructionJson.Priority;
                        data.InstructionSubDataList = TableManager.ConvertStringToIntList(instructionJson.InstructionSubDataList);
                        // The int cooldown is widened to float and multiplied by 60: a stored 5
                        // becomes 300.0, and 0 stays 0.
                        data.InstructionCoolDownTime = (float)instructionJson.InstructionCoolDownTime * 60.0f;
                        // Keyed by the row's Index. A repeat throws, and the catch ends the load,
                        // keeping the rows added before it.
                        this._Dictionary.Add(data.Index, data);
                    }
                }
                catch (Exception ex)
                {
                    Debug.LogError((object)("SkillEffectEmp Exception caught: " + ex.Message));
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown index.
        /// </summary>
        public InstructionData FindData(int index)
        {
            InstructionData instructionData = (InstructionData)null;
            if (this._Dictionary.ContainsKey(index))
                instructionData = this._Dictionary[index];
            return instructionData;
        }

        /// <summary>
        /// Exposes the dictionary's enumerator so callers can foreach over every row; modifying the
        /// table during the walk makes it throw.
        /// </summary>
        public Dictionary<int, InstructionData>.Enumerator GetEnumerator()
        {
            return this._Dictionary.GetEnumerator();
        }
    }
}
