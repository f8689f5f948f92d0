/*
 * Reads map spawn item groups from a JSON array in two stages. Each element is first mapped to
 * ItemInMapJason as it appears in the file. It is then copied into ItemInMapData, with the two
 * list columns turned into integer lists by TableManager.ConvertStringToIntList. Only rows whose
 * item list and probability list have the same length are kept, and Find returns the first group
 * with the given index, or null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
	/// <summary>
	/// Raw shape of one row; the item and probability columns stay strings until LoadJson converts
	/// them.
	/// </summary>
	public class ItemInMapJason
	{
		public int MapitemGroupIndex;		//맵 스폰 아이템 그룹 인덱스
		public int DropQuantityMin;			//랜덤 스폰 갯수 min
		public int DropQuantityMax;			//랜덤 스폰 갯수 max
		public string ItemBaseIndexList;	//아이템의 그룹 리스트
		public string DropProbabilityList;	//아이템의 확률 리스트
		public int AlternativeDropItemBaseIndex;
	}

	/// <summary>
	/// Converted row; ItemBaseIndexList and DropProbabilityList are paired by position, and
	/// LoadJson only keeps rows where their counts match.
	/// </summary>
	public class ItemInMapData
	{
		public int MapitemGroupIndex;		//맵 스폰 아이템 그룹 인덱스
		public int DropQuantityMin;			//랜덤 스폰 갯수 min
		public int DropQuantityMax;			//랜덤 스폰 갯수 max
		public List<int> ItemBaseIndexList;		//아이템의 그룹 리스트
		public List<int> DropProbabilityList;	//아이템의 확률 리스트
		public int AlternativeDropItemBaseIndex;
    }

	public class ItemInMapTable
	{
        private List<ItemInMapData> _listItemInMapData = new List<ItemInMapData>();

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
                // An exception stops the remaining rows, but groups already added stay in the
                // list.
                try
                {
                    JsonData datas = JsonMapper.ToObject(jsonText.text);

                    for (int i = 0; i < datas.Count; ++i)
                    {
                        ItemInMapJason jsonData = JsonMapper.ToObject<ItemInMapJason>(datas[i].ToJson());

						ItemInMapData tItemData = new ItemInMapData();

                        // 형변환
						tItemData.MapitemGroupIndex = jsonData.MapitemGroupIndex;
						tItemData.DropQuantityMin = jsonData.DropQuantityMin;
                        tItemData.DropQuantityMax = jsonData.DropQuantityMax;
                        tItemData.ItemBaseIndexList = TableManager.ConvertStringToIntList(jsonData.ItemBaseIndexList);
                        tItemData.DropProbabilityList = TableManager.ConvertStringToIntList(jsonData.DropProbabilityList);
						tItemData.AlternativeDropItemBaseIndex = jsonData.AlternativeDropItemBaseIndex;

                        // 리스트 갯수 체크
                        if (tItemData.ItemBaseIndexList.Count != tItemData.DropProbabilityList.Count)
                        {
							// For example, a row with three item indexes but two probabilities is
							// logged and skipped with continue, and the following rows are still
							// read.
							Debug.LogError(tItemData.MapitemGroupIndex + "특수 아이템의 갯수와 출현 확률의 갯수가 동일하지 않습니다. ItemInMapTable 확인이 필요 합니다. ");
							continue;
                        }
						// Rows are appended without checking for duplicates, so a repeated group
						// index is shadowed by the earlier row in Find.
						_listItemInMapData.Add(tItemData);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("ItemInMap Exception caught: " + e.Message);
                }
            }
        }

        public ItemInMapData Find(int groupIndex)
        {
            // Stays null when no group matches groupIndex.
            ItemInMapData tItemData = null;
            for (int i = 0; i < _listItemInMapData.Count; ++i)
            {
                if (_listItemInMapData[i].MapitemGroupIndex == groupIndex)
                {
                    tItemData = _listItemInMapData[i];
                    break;
                }
            }

            return tItemData;
        }
	}
}
