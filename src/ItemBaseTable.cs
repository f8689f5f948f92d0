/*
 * Loads item base rows from a JSON array text asset into a list and looks them up by item base
 * index. It also has a static mapping from map item effects to resource names. CreateDictionary
 * only forwards to LoadJson, and every row read is appended, so loading twice keeps both copies
 * and Find then returns the earlier one. A parse failure is logged and stops reading, but rows
 * already read stay in the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
	public class ItemBaseTable
	{
        private List<ItemBaseData> _listItemBaseData = new List<ItemBaseData>();

        /// <summary>
        /// Any effect without a case returns an empty string, so callers get no resource name
        /// instead of an exception.
        /// </summary>
        public static string GetMapItemResource(EMapItemEffect type)
        {
            string resource = string.Empty;
            switch (type)
            {
                case EMapItemEffect.AttackPowerUp: resource = "object_P"; break;
                case EMapItemEffect.HpRecovery: resource = "object_HP"; break;

                case EMapItemEffect.AddDollar_1: resource = "object_$_01"; break;
                case EMapItemEffect.AddDollar_2: resource = "object_$_02"; break;
                case EMapItemEffect.AddDollar_3: resource = "object_$_03"; break;
            }

            return resource;
        }

		public void CreateDictionary(string strFileName)
		{
			LoadJson(strFileName);
		}

        public void LoadJson(string strFileName)
        {
            TextAsset jsonText = ResourceManager.instance.LoadResource<TextAsset>(strFileName, false, true);

            // If there's no file by that name, just return.
            if (jsonText != null)
            {
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);

                    for (int i = 0; i < datas.Count; ++i)
                    {
                        // Each array element is serialized back to JSON and mapped to ItemBaseData
                        // on its own.
                        ItemBaseData tItemData = JsonMapper.ToObject<ItemBaseData>(datas[i].ToJson());
                        _listItemBaseData.Add(tItemData);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("ItemBaseData Exception caught: " + e.Message);
                }
            }
        }

        // Index로 검색
        public ItemBaseData Find(int itemBaseIndex)
        {
            // Linear scan that stops at the first match; it returns null when no row has the
            // index, so callers must check.
            ItemBaseData tItemBaseData = null;
            for (int i = 0; i < _listItemBaseData.Count; ++i)
            {
                if (_listItemBaseData[i].ItemBaseIndex == itemBaseIndex)
                {
                    tItemBaseData = _listItemBaseData[i];
                    break;
                }
            }

            return tItemBaseData;
        }
	}
}
