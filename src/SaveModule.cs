/*
 * Defines ModuleItemElem, a module item carrying an owning unit serial and module experience.
 * SaveModule saves module items through InventoryManager under EItemType.Module. Parse feeds each
 * Data entry to Unity's JsonUtility and adds it to the inventory. DataToJson collects the module
 * items back into a JSON array for the Restore and Data envelope.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
	[Serializable]
	public class ModuleItemElem : ItemInfo
	{
		/// <summary>
		/// JsonUtility reads the public fields unitId and moduleExp, and the properties UnitSN and
		/// ModuleEXP get and set those same fields.
		/// </summary>
		public long unitId;

		public long UnitSN
		{
			get { return unitId; }
			set { unitId = value; }
		}

		public int moduleExp;

		public int ModuleEXP
		{
			get { return moduleExp; }
			set { moduleExp = value; }
		}
	}
	public class SaveModule : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for (int i = 0 ; i < data.Count ; i++)
			{
				JsonData forwardData = data[i];
				ModuleItemElem element = JsonUtility.FromJson<ModuleItemElem>(forwardData.ToJson());
				Singleton<InventoryManager>.instance.AddItem<ModuleItemElem>(EItemType.Module, element);
			}
		}

		public override void DataToJsonRestore(JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("Restore");
			JsonMapper.ToJson(Restore, writer);
			writer.WritePropertyName("Data");
			DataToJson(writer);
			writer.WriteObjectEnd();
		}
		public override void DataToJson(JsonWriter writer)
		{
			List<ItemContext> list = Singleton<InventoryManager>.instance.ItemList.Where(x => x.ItemInfo.ItemType == EItemType.Module).ToList();
			List<ModuleItemElem> tempList = new List<ModuleItemElem>();

			for (int i = 0; i < list.Count; i++)
			{
				tempList.Add(list[i].ItemInfo as ModuleItemElem);
			}

			JsonMapper.ToJson(tempList, writer);
			
		}
	}
}
