/*
 * Groups shop item rows by ItemShopKind into lists and sorts each list in ascending ItemShopIndex
 * after every load. GetListItemShop hands out the list for one kind. GetListItemKind returns all
 * kinds in ascending order. The sort pass runs even when the asset is missing or parsing fails, so
 * it always covers whatever the dictionary holds, including rows merged from earlier loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

namespace TELRATO
{
    public class ItemShopData   // 상점에서 구매 가능한 아이템 데이터
    {
        public int ItemShopIndex { get; protected set; }	// 상점등록번호
        public int ItemShopKind { get; protected set; }     // 상점종류
        public int ItemPackIndex { get; protected set; }    // 아이템 판매 보상 인덱스
        public int PriceKind { get; protected set; }      // 가격종류
        public int PriceValue { get; protected set; }   // 가격값
    }

	public class ItemShopTable
	{
        /// <summary>
        /// Key is ItemShopKind; after LoadJson each list is ordered by ItemShopIndex.
        /// </summary>
        protected Dictionary<int, List<ItemShopData>> _dicItemShopData = new Dictionary<int, List<ItemShopData>>();

        /// <summary>
		/// JSON 형식의 데이터 테이블 생성 ( 매니저 내부에서 사용 )
		/// </summary>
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

                    for (int i = 0, iMax = datas.Count; i < iMax; ++i)
                    {
                        ItemShopData tItemData = JsonMapper.ToObject<ItemShopData>(datas[i].ToJson());

                        // A list is created the first time a kind appears; for example, rows with
                        // kinds 2, 1, 2 produce keys 2 and 1, with two rows under 2.
                        if(!_dicItemShopData.ContainsKey(tItemData.ItemShopKind))
                        {
                            _dicItemShopData.Add(tItemData.ItemShopKind, new List<ItemShopData>());
                        }

                        _dicItemShopData[tItemData.ItemShopKind].Add(tItemData);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("ItemShopData Exception caught: " + e.Message);
                }
            }

            // Sorting happens after grouping, so shop indexes read as 30, 10, 20 for one kind end
            // up as 10, 20, 30.
            Dictionary<int, List<ItemShopData>>.Enumerator enumerator = _dicItemShopData.GetEnumerator();
            while(enumerator.MoveNext())
            {
                enumerator.Current.Value.Sort(new IndexComparer());
            }
        }
        /// <summary>
        /// Returns the list stored in the dictionary itself, so changes made by a caller change the
        /// table; an unknown kind gives null.
        /// </summary>
        public List<ItemShopData> GetListItemShop(int shopKind)
        {
            List<ItemShopData> tData = null;

            if(_dicItemShopData.ContainsKey(shopKind))
            {
                tData = _dicItemShopData[shopKind];
            }

            return tData;
        }
        /// <summary>
        /// Builds a new list on each call; keys {2, 1} come back as [1, 2].
        /// </summary>
        public List<int> GetListItemKind()
        {
            List<int> tKindList = new List<int>();
            Dictionary<int, List<ItemShopData>>.KeyCollection.Enumerator Enumerator = _dicItemShopData.Keys.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                tKindList.Add(Enumerator.Current);
            }
            tKindList.Sort(new KeyComparer());
            return tKindList;
        }

        /// <summary>
        /// Plain ascending integer comparison, used to order the shop kinds.
        /// </summary>
        private class KeyComparer : IComparer<int>
        {
            public KeyComparer() { }

            public int Compare(int x, int y)
            {
                if (x > y) return 1;
                else if (x < y) return -1;
                else return 0;
            }
        }
        /// <summary>
        /// Rows with equal ItemShopIndex compare as 0, and List.Sort is not stable, so their
        /// relative order may change.
        /// </summary>
        private class IndexComparer : IComparer<ItemShopData>
        {
            public IndexComparer() { }

            public int Compare(ItemShopData x, ItemShopData y)
            {
                if (x.ItemShopIndex > y.ItemShopIndex)
                    return 1;
                else if (x.ItemShopIndex < y.ItemShopIndex)
                    return -1;
                else
                    return 0;
            }
        }
    }
}
