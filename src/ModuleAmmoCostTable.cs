/*
 * Loads ammo cost rows per mode into a list and resolves a mode index to its cost. A mode with no
 * row resolves to 0. Load errors go to Console.WriteLine instead of Unity's Debug log, and an
 * exception stops the remaining rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class ModeAmmoCostBaseElem
    {
        public int ModeIndex { get; set; }
        public int AmmoCostValue { get; set; }
    }
    
    public class ModeAmmoCostBaseTable
    {
        /// <summary>
        /// Rows are appended on every LoadJson call with no duplicate check.
        /// </summary>
        private List<ModeAmmoCostBaseElem> _listModeAmmoCostBase = new List<ModeAmmoCostBaseElem>();

        public void LoadJson(string fileName)
        {
            TextAsset jsonText = ResourceManager.instance.LoadResource<TextAsset>(fileName, false, true);

            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);
                    for(int i = 0; i < datas.Count; ++i)
                    {
                        ModeAmmoCostBaseElem elem = JsonMapper.ToObject<ModeAmmoCostBaseElem>(datas[i].ToJson());
                        _listModeAmmoCostBase.Add(elem);
                    }
                }
                catch(Exception e)
                {
                    Console.WriteLine("  Exception caught: {0}", e.Message);
                }
            }
        }

        public ModeAmmoCostBaseElem Find(int modeIndex)
        {
            ModeAmmoCostBaseElem elem = null;
            // There is no break, so the whole list is always scanned, and a repeated ModeIndex
            // resolves to the last matching row.
            for (int i = 0, count = _listModeAmmoCostBase.Count; i < count; ++i)
            {
                if (_listModeAmmoCostBase[i].ModeIndex == modeIndex)
                {
                    elem = _listModeAmmoCostBase[i];
                }
            }
            return elem;
        }

        public int DataToAmmoCostValue(int modeIndex)
        {
            ModeAmmoCostBaseElem elem = Find(modeIndex);
            // A mode without a row gives 0, the same as a row whose cost is 0, so callers cannot
            // tell the two apart from this value.
            return elem != null ? elem.AmmoCostValue : 0;
        }
    }
}
