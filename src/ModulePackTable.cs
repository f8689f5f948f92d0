/*
 * Loads module packs keyed by ModulePackIndex. Each JSON element is mapped to ModulePackJson, and
 * its draw value and module index columns are turned into integer lists. They are stored in a
 * ModulePackElem, which FindIndex returns by pack index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Raw row; PackDrawValue and ModuleIndex stay strings until LoadJson converts them.
    /// </summary>
    public class ModulePackJson
    {
        public int ModulePackIndex { get; set; }
        public string PackDrawValue { get; set; }
        public string ModuleIndex { get; set; }
    }

    /// <summary>
    /// PackDrawValues and ModuleIndexs are built from separate columns and their lengths are not
    /// checked against each other here.
    /// </summary>
    public class ModulePackElem
    {
        public int ModulePackIndex { get; set; }
        public List<int> PackDrawValues { get; set; }
        public List<int> ModuleIndexs { get; set; }
    }

    public class ModulePackTable
    {
        private Dictionary<int, ModulePackElem> _dictionary = new Dictionary<int, ModulePackElem>();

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
                        ModulePackJson sJson = JsonMapper.ToObject<ModulePackJson>(datas[i].ToJson());
                        ModulePackElem sElem = new ModulePackElem();

                        sElem.ModulePackIndex = sJson.ModulePackIndex;
                        sElem.PackDrawValues = TableManager.ConvertStringToIntList(sJson.PackDrawValue);
                        sElem.ModuleIndexs = TableManager.ConvertStringToIntList(sJson.ModuleIndex);

                        // A repeated ModulePackIndex makes Add throw and ends loading at that row.
                        _dictionary.Add(sElem.ModulePackIndex, sElem);
                    }
                }
                catch (Exception e)
                {
                    // The error goes to Console.WriteLine, not the Unity log, and earlier packs
                    // are kept.
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Null when the pack index is not loaded.
        /// </summary>
        public ModulePackElem FindIndex(int index)
        {
            ModulePackElem elem = null;

            if (_dictionary.ContainsKey(index))
            {
                elem = _dictionary[index];
            }

            return elem;
        }
    }
}
