/*
 * Maps module rows by ModuleIndex, with each JSON element mapped directly onto ModuleElem through
 * CreateDictionary and the private LoadJson. A repeated index or a mapping failure is written to
 * Console.WriteLine and ends the load. Rows read before that stay available, and FindIndex returns
 * null for any index that was not loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// Flat row of integer columns; every field comes straight from the JSON element with the same
    /// name.
    /// </summary>
    public class ModuleElem
    {
        public int ModuleIndex { get; set; }						
        public int ModuleType { get; set; }						
        public int NameStringIndex { get; set; }						
        public int ExtraBaseAbilityIndex { get; set; }					
        public int ExtraBaseAbilityStringIndex { get; set; }						
        public int Icon1 { get; set; }						
        public int Icon2 { get; set; }						
        public int AddEnchantEXP { get; set; }						
        public int MaxEnchantEXP { get; set; }						
        public int SaveCostKind { get; set; }						
        public int SaveCostValue { get; set; }						
        public int EnchantCostKind { get; set; }						
        public int EnchantCostValue { get; set; }								
        public int DescriptionStringIndex { get; set; }						
    }
    
    public class ModuleTable
    {
        /// <summary>
        /// Keyed by ModuleIndex; each module index holds one row.
        /// </summary>
        private Dictionary<int, ModuleElem> _dictionary = new Dictionary<int, ModuleElem>();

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
                        ModuleElem elem = JsonMapper.ToObject<ModuleElem>(datas[i].ToJson());
                        // The element's own ModuleIndex is the key, so two rows with the same
                        // index cannot both be stored.
                        _dictionary.Add(elem.ModuleIndex, elem);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Null when the module index has no row.
        /// </summary>
        public ModuleElem FindIndex(int index)
        {
            ModuleElem elem = null;

            if (_dictionary.ContainsKey(index))
            {
                elem = _dictionary[index];
            }

            return elem;
        }
    }
}
