/*
 * Loads purchasable item packs from a JSON array. Each element is mapped to ItemPackJson, and its
 * fields are copied into an ItemPackData. The item index and count columns are turned into integer
 * lists by TableManager.ConvertStringToIntList. Packs are appended to a list on every load, and
 * Find returns the first pack with a matching index, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    /// <summary>
    /// The setters are protected, so code outside this class and its subclasses can only read the
    /// mapped values.
    /// </summary>
    public class ItemPackJson // 상점에서 구매 가능한 아이템 묶음 JSON
    {
        public int ItemPackIndex { get; protected set; }
        public int ItemPackType { get; protected set; }
        public string ItemBaseIndex { get; protected set; }
        public string ItemCount { get; protected set; }
        public int PackNameStringIndex { get; protected set; }
        public int PackDesStringindex { get; protected set; }
        public int Pack_Icon { get; protected set; }
    }
    /// <summary>
    /// ItemBaseIndexs and ItemCounts come from separate columns and no length check is made when
    /// loading, so pairing them by position depends on the table data.
    /// </summary>
    public class ItemPackData // 상점에서 구매 가능한 아이템 묶음 Data
    {
        public int ItemPackIndex;
        public int ItemPackType;
        public List<int> ItemBaseIndexs;
        public List<int> ItemCounts;
        public int PackNameStringIndex;
        public int PackDesStringindex;
        public int Pack_Icon;
    }

	public class ItemPackTable
	{
        private List<ItemPackData> _listItemPackData = new List<ItemPackData>();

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

                    // iMax holds the element count once, so it is not read again on every pass.
                    for (int i = 0, iMax = datas.Count; i < iMax; ++i)
                    {
                        ItemPackData tItemData = new ItemPackData();                  
                        ItemPackJson sJson = JsonMapper.ToObject<ItemPackJson>(datas[i].ToJson());

                        tItemData.ItemPackIndex = sJson.ItemPackIndex;
                        tItemData.ItemPackType = sJson.ItemPackType;
                        tItemData.ItemBaseIndexs = TableManager.ConvertStringToIntList(sJson.ItemBaseIndex);
                        tItemData.ItemCounts = TableManager.ConvertStringToIntList(sJson.ItemCount);
                        tItemData.PackNameStringIndex = sJson.PackNameStringIndex;
                        tItemData.PackDesStringindex = sJson.PackDesStringindex;
                        tItemData.Pack_Icon = sJson.Pack_Icon;

						// An exception on any element stops the loop, leaving earlier packs in the
						// list.
						_listItemPackData.Add(tItemData);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("ItemPackData Exception caught: " + e.Message);
                }
            }
        }
        public ItemPackData Find(int packIndex)
        {
            // Null when no pack has packIndex; with duplicate indexes the first loaded pack wins.
            ItemPackData tItemPackData = null;
            for (int i = 0, iMax = _listItemPackData.Count; i < iMax; ++i)
            {
                if (_listItemPackData[i].ItemPackIndex == packIndex)
                {
                    tItemPackData = _listItemPackData[i];
                    break;
                }
            }

            return tItemPackData;
        }
    }
}
