/*
 * Saves and restores equipment items through the shared InventoryManager rather than a local list.
 * Parse deserializes each Data entry as an ItemElem and adds it to the inventory under
 * EItemType.EquipItem. DataToJson filters the inventory back to that type and writes those items
 * as a JSON array, which DataToJsonRestore wraps together with the Restore flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
	
	public class SaveDataItem : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for (int i = 0 ; i < data.Count ; i++)
			{
				JsonData forwardData = data[i];
				ItemElem element = JsonUtility.FromJson<ItemElem>(forwardData.ToJson());
				Singleton<InventoryManager>.instance.AddItem<ItemElem>(EItemType.EquipItem, element);
			}
		}

		public override void Clear()
		{
			base.Clear();
			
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

			List<ItemContext> temp = Singleton<InventoryManager>.instance.ItemList.Where(x => x.ItemInfo.ItemType == EItemType.EquipItem).ToList();
			List<ItemElem> tempList = new List<ItemElem>();

			for (int i = 0; i < temp.Count; i++)
			{
				// Entries are collected as ItemElem so that the mapper writes the fields of that
				// type.
				var tempItemElem = temp[i].ItemInfo as ItemElem;
				tempList.Add(tempItemElem);
			}

			JsonMapper.ToJson(tempList, writer);
		}

	}
}
