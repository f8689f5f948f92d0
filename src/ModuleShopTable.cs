/*
 * Maps module shop entries by ModuleShopIndex, with each JSON element mapped directly onto
 * ModuleShopElem. FindIndex returns one entry or null, and the List property exposes the whole
 * dictionary.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class ModuleShopElem // 모듈 상점
    {
        public int ModuleShopIndex { get; set; }
        public int ModulePackIndex { get; set; }   // 팩 인덱스

        public int PriceKind { get; set; }       // 재화 종류
        public int PriceValue { get; set; }      // 가격

        public int Icon { get; set; }    // UI 아이콘
        public int DescriptionStringIndex { get; set; }
    }

    public class ModuleShopTable
    {
        private Dictionary<int, ModuleShopElem> _Dictionary = new Dictionary<int, ModuleShopElem>();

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
                        ModuleShopElem sElem = JsonMapper.ToObject<ModuleShopElem>(datas[i].ToJson());
                        
                        // A repeated ModuleShopIndex makes Add throw, and the catch stops the
                        // remaining rows.
                        _Dictionary.Add(sElem.ModuleShopIndex, sElem);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Returns null early for an unknown index instead of letting the indexer throw.
        /// </summary>
        public ModuleShopElem FindIndex(int index)
        {
            if (!_Dictionary.ContainsKey(index)) return null;

            return _Dictionary[index];
        }

        /// <summary>
        /// Despite its name this returns the live dictionary, so changes made by callers alter the
        /// table.
        /// </summary>
        public Dictionary<int, ModuleShopElem> List
        {
            get { return _Dictionary; }
        }
    }
}
