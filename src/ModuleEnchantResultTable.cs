/*
 * Maps each EnchantDrawValue to its enchant result row, loaded from a JSON array through
 * CreateDictionary, which is the only public entry since LoadJson is private. A repeated draw
 * value makes Dictionary.Add throw. The catch logs it and stops reading, keeping the rows already
 * added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class ModuleEnchantResultElem
    {
        public int EnchantDrawValue { get; set; }
        public int AddGradeValue { get; set; }
    }

    public class ModuleEnchantResultTable
    {
        /// <summary>
        /// Keyed by EnchantDrawValue; each key holds one row.
        /// </summary>
        private Dictionary<int, ModuleEnchantResultElem> _dictionary = new Dictionary<int, ModuleEnchantResultElem>();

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
                        ModuleEnchantResultElem sJson = JsonMapper.ToObject<ModuleEnchantResultElem>(datas[i].ToJson());
                        _dictionary.Add(sJson.EnchantDrawValue, sJson);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("StageBaseManager Exception caught: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Null when no row has this draw value.
        /// </summary>
        public ModuleEnchantResultElem FindIndex(int index)
        {
            ModuleEnchantResultElem elem = null;

            if (_dictionary.ContainsKey(index))
            {
                elem = _dictionary[index];
            }

            return elem;
        }

        /// <summary>
        /// Exposes the live dictionary, so callers can enumerate it and can also change the table.
        /// </summary>
        public Dictionary<int, ModuleEnchantResultElem> EnchantResultList
        {
            get { return _dictionary; }
        }
    }
}
