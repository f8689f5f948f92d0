/*
 * Restores and saves currency. Parse keeps none of the entries: it reads each Data entry as a
 * MoneyElem and passes its type and value to ItemManager.CreateMoney. DataToJson instead gathers
 * the Gold and Dollar items from InventoryManager and writes them out as MoneyElem entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
	public class SaveMoney : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for (int i = 0; i < data.Count; i++)
			{
				JsonData forwardData = data[i];
				MoneyElem element = JsonUtility.FromJson<MoneyElem>(forwardData.ToJson());
				Singleton<ItemManager>.instance.CreateMoney(element.ItemType, element.ItemValue);
			}
		}

		public override void DataToJsonRestore(JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("Restore");		JsonMapper.ToJson(Restore, writer);
			writer.WritePropertyName("Data");
			DataToJson(writer);
			writer.WriteObjectEnd();
		}
		public override void DataToJson(JsonWriter writer)
		{
			// Both currency types go into one array, in the order they appear in the inventory's
			// ItemList.
			List<ItemContext> list = Singleton<InventoryManager>.instance.ItemList.Where(x => (x.ItemInfo.ItemType == EItemType.Gold || x.ItemInfo.ItemType == EItemType.Dollar)).ToList();
			List<MoneyElem> tempList = new List<MoneyElem>();

			for (int i = 0; i < list.Count; i++)
			{
				tempList.Add(list[i].ItemInfo as MoneyElem);
			}

			JsonMapper.ToJson(tempList, writer);
		}
	}
}
