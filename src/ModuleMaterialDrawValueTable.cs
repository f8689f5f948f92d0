/*
 * Loads material draw value rows keyed by target card grade. Each JSON element is mapped to
 * ModuleMaterialDrawValueJson, and its two string columns are turned into integer lists by
 * TableManager.ConvertStringToIntList. The result is stored as a ModuleMaterialDrawValueElem, and
 * FindIndex then looks elements up by grade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Raw row as read from JSON; GradeDifference and AddDrawValue are still strings here.
    /// </summary>
    public class ModuleMaterialDrawValueJson
    {
        public int TargetCardGrade { get; set; }
        public string GradeDifference { get; set; }
        public string AddDrawValue { get; set; }
    }

    /// <summary>
    /// Converted row; GradeDifferences and AddDrawValues are separate lists, and their lengths are
    /// not compared when loading.
    /// </summary>
    public class ModuleMaterialDrawValueElem
    {
        public int TargetCardGrade { get; set; }
        public List<int> GradeDifferences { get; set; }
        public List<int> AddDrawValues { get; set; }
    }

    public class ModuleMaterialDrawValueTable
    {
        private Dictionary<int, ModuleMaterialDrawValueElem> _dictionary = new Dictionary<int, ModuleMaterialDrawValueElem>();

        public void CreateDictionary(string fileName)
        {
            LoadJson(fileName);
        }

        private void LoadJson(string fileName)
        {
            TextAsset jsonText = ResourceManager.instance.LoadResource<TextAsset>(fileName, false, true);

            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);

                    for (int i = 0; i < datas.Count; ++i)
                    {
                        ModuleMaterialDrawValueJson sJson = JsonMapper.ToObject<ModuleMaterialDrawValueJson>(datas[i].ToJson());
                        ModuleMaterialDrawValueElem sMaterialDrawValue = new ModuleMaterialDrawValueElem();

                        sMaterialDrawValue.TargetCardGrade = sJson.TargetCardGrade;
                        sMaterialDrawValue.GradeDifferences = TableManager.ConvertStringToIntList(sJson.GradeDifference);
                        sMaterialDrawValue.AddDrawValues = TableManager.ConvertStringToIntList(sJson.AddDrawValue);

                        // A second row with the same TargetCardGrade makes Add throw; the catch
                        // logs it and the remaining rows are not read.
                        _dictionary.Add(sMaterialDrawValue.TargetCardGrade, sMaterialDrawValue);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("StageBaseManager Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// The argument is a TargetCardGrade; the result is null when that grade has no row.
        /// </summary>
        public ModuleMaterialDrawValueElem FindIndex(int grade)
        {
            ModuleMaterialDrawValueElem elem = null;

            if (_dictionary.ContainsKey(grade))
            {
                elem = _dictionary[grade];
            }

            return elem;
        }
    }
}
