/*
 * Saves owned units through InventoryManager under EItemType.Unit. UnitElem keeps its module slot
 * serials in a private list that neither serializer sees, so the list is flattened into the
 * semicolon-separated string moduleSlotArrayInfo before writing and rebuilt from it after reading.
 * Parse restores units from a local save and skips any whose index is already in the inventory.
 * ParseToServer clears all units and rebuilds them from server fields, and the remaining lookups
 * read units back from the inventory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Text;
using System.Linq;

namespace TELRATO
{
	[Serializable]
	public class UnitElem: ItemInfo
	{
		public int classId;
		public int MyUnitLevel;
		public int PlayerUnitExpValue;
		public int UpgradeIndex;
		public int ModuleSlotOpenCount;

		public string moduleSlotArrayInfo = string.Empty;
		private List<long> moduleSlotList = new List<long>();

		public void ConvertListToString()
		{
			StringBuilder sb = new StringBuilder();
			// For example, slots [5, 0, 12] become "5;0;12". An empty list leaves
			// moduleSlotArrayInfo as it was.
			for (int i = 0, length = moduleSlotList.Count; i< length; i++)
			{
				sb.Append(moduleSlotList[i].ToString());
				if (i < length - 1)
				{
					sb.Append(';');
				}
			}
			if(sb.Length > 0)
			{
				moduleSlotArrayInfo = sb.ToString();
			}
		}

		public void ConvertStringToList()
		{
			List<long> strList = new List<long>();

			if(string.IsNullOrEmpty(moduleSlotArrayInfo))
			{
				return;
			}

			// Every piece must parse as a long, so an empty piece from a trailing or doubled ';'
			// makes long.Parse throw.
			string[] data = moduleSlotArrayInfo.Split(';');
			for (int i = 0, length = data.Length; i< length; i++)
			{
				strList.Insert(strList.Count, long.Parse(data[i]));
			}
			moduleSlotList = strList;
		}
		public List<long> GetModuleSlotSNList()
		{
			return moduleSlotList;
		}
		/// <summary>
		/// Only an existing position is replaced; an index outside 0..Count-1 changes nothing and
		/// never grows the list.
		/// </summary>
		public void UpdateSlotID(int index, long id)
		{
			for (int i = 0 ; i < moduleSlotList.Count ; i++)
			{
				if(index == i)
				{
					moduleSlotList[i] = id;
				}
			}
		}
	}

	/// 보유 기체
	public class SaveUnit : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for (int i = 0 ; i < data.Count ; i++)
			{
				JsonData forwardData = data[i];
				UnitElem element = UnityEngine.JsonUtility.FromJson<UnitElem>(forwardData.ToJson());
				element.ConvertStringToList();

				// Duplicates are checked by ItemIndex, so a second saved unit with the same index
				// is dropped.
				if (Singleton<InventoryManager>.instance.FindItemOfIndex<UnitElem>(EItemType.Unit, element.ItemIndex) == null)
				{
					Singleton<InventoryManager>.instance.AddItem<UnitElem>(EItemType.Unit, element);
				}
			}
		}

		public void ParseToServer(JsonData jsonData)
		{
			Singleton<InventoryManager>.instance.ClearOfItemType(EItemType.Unit);

			for (int i = 0; i < jsonData.Count; i++)
			{
				// Units rebuilt here start with an empty module slot list and an empty
				// moduleSlotArrayInfo.
				UnitElem element = new UnitElem();
				element.classId = (int)jsonData[i]["classId"];
				element.MyUnitLevel = (int)jsonData[i]["level"];
				element.PlayerUnitExpValue = (int)jsonData[i]["exp"];
				element.ItemType = EItemType.Unit;
				element.ItemValue = 1;
				string UnitSN = jsonData[i]["_id"].ToString();
				element.ItemSN = long.Parse(UnitSN);
				element.ItemIndex = (int)jsonData[i]["index"];
				Singleton<InventoryManager>.instance.AddItem<UnitElem>(EItemType.Unit, element);
			}
		}

		public override void DataToJsonRestore(JsonWriter writer)
		{
			writer.WriteObjectStart();
			writer.WritePropertyName("Restore");        JsonMapper.ToJson(Restore, writer);
			writer.WritePropertyName("Data");
			DataToJson(writer);
			writer.WriteObjectEnd();
		}
		public override void DataToJson(JsonWriter writer)
		{
			List<ItemContext> list = Singleton<InventoryManager>.instance.ItemList.Where(x => x.ItemInfo.ItemType == EItemType.Unit).ToList();
			List<UnitElem> tempList = new List<UnitElem>();

			for (int i = 0; i < list.Count; i++)
			{
				UnitElem info = list[i].ItemInfo as UnitElem;
				// This must run before serialization so that the string field carries the current
				// slot list.
				info.ConvertListToString();
				tempList.Add(info);
			}

			JsonMapper.ToJson(tempList, writer);
		}

		public UnitElem Find(int unitIndex)
		{
			UnitElem unitElem = null;
			Singleton<InventoryManager>.instance.FindItem<UnitElem>(unitIndex, EItemType.Unit, ref unitElem);
			return unitElem;
		}

		public int GetLevel(int unitIndex)
		{
			return 0;
		}

		public bool GetUpgrade(int index)
		{
			return false;
		}

		public List<long> GetModuleSlotList(int unitIndex)
		{
			List<ItemContext> itemContext = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);
			foreach (ItemContext item in itemContext)
			{
				UnitElem info = item.ItemInfo as UnitElem;
				if(info.ItemIndex == unitIndex)
				{
					// Returns the unit's live list, so a caller that changes it changes that
					// unit's slots.
					return info.GetModuleSlotSNList();
				}
			}
			return null;
		}
	}
}
