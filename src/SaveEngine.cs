/*
 * Stores engine items in the shared InventoryManager under EItemType.Engine, each tagged with the
 * unit it belongs to. Parse restores them from a local save in the Restore and Data envelope.
 * ParseToServer rebuilds them from a server array, clearing the previous engines first and finding
 * each engine's unit by searching the player unit table. DataToJson writes the inventory's engines
 * back out, and GetEquipEngine finds the engine on a unit by converting the unit index to its
 * serial number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
	[Serializable]
	public class EngineElem : ItemInfo
	{
		public int MyUnitIndex;
		public long MyUnitSN;
	}

	public class SaveEngine : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for(int i=0; i<data.Count; i++)
			{
				JsonData forwardData = data[i];
				EngineElem element = JsonUtility.FromJson<EngineElem>(forwardData.ToJson());
				Singleton<InventoryManager>.instance.AddItem<EngineElem>(EItemType.Engine, element);
			}
		}

		/// <summary>
		/// Expects an array of objects carrying index, unitId and _id; unitId and _id are read as
		/// strings and parsed as long, so non-numeric text throws.
		/// </summary>
		public void ParseToServer(JsonData jsonData)
		{
			Singleton<InventoryManager>.instance.ClearOfItemType(EItemType.Engine);

			for (int i = 0; i < jsonData.Count; i++)
			{
				EngineElem element = new EngineElem();

				int itemIndex = (int)jsonData[i]["index"];

				int unitIndex = 0;
				bool found = false;

				// This is a linear search for the first unit whose EngineIndexs contains this item
				// index, and the found flag lets the inner break also end the outer loop.
				foreach (var unit in Singleton<TableManager>.instance.playerUnitTable.AllPlayerUnitTable)
				{
					foreach (var item in unit.Value.EngineIndexs)
					{
						if (item == itemIndex)
						{
							unitIndex = unit.Value.PlayerUnitIndex;
							found = true;
							break;
						}
					}
					if (found)
					{
						break;
					}
				}
				// If no unit lists the index, MyUnitIndex stays 0.
				element.MyUnitIndex = unitIndex;
				string unitID = jsonData[i]["unitId"].ToString();
				element.MyUnitSN = long.Parse(unitID);

				element.ItemType = EItemType.Engine;
				element.ItemValue = 1;
				string ItemSN = jsonData[i]["_id"].ToString();

				element.ItemSN = long.Parse(ItemSN);
				element.ItemIndex = itemIndex;

				Singleton<InventoryManager>.instance.AddItem<EngineElem>(EItemType.Engine, element);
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
			List<ItemContext> list = Singleton<InventoryManager>.instance.ItemList.Where(x => x.ItemInfo.ItemType == EItemType.Engine).ToList();
			List<EngineElem> tempList = new List<EngineElem>();

			for (int i = 0; i < list.Count; i++)
			{
				tempList.Add(list[i].ItemInfo as EngineElem);
			}

			JsonMapper.ToJson(tempList, writer);
		}
		
		public EngineElem GetEquipEngine(int iUnitIndex)
		{
			// The unit index is first turned into that unit's serial number, and the engine
			// equipped on that serial is then looked up.
			return Singleton<InventoryManager>.instance.FindItemOfEquipUnitSN(EItemType.Engine, Singleton<InventoryManager>.instance.GetSN(EItemType.Unit, iUnitIndex)) as EngineElem;
		}
	}
}
