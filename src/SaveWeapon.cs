/*
 * Stores weapons in InventoryManager under EItemType.Weapon, each tagged with its owning unit and
 * weapon base group. Parse restores them from a local save, while ParseToServer clears all weapons
 * and rebuilds them from a server array of index, unitId and _id. Units list base groups rather
 * than weapons, so the server path resolves each weapon by walking every unit's base groups and
 * each group's weapon list. DataToJson writes the inventory's weapons back as a JSON array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Linq;

namespace TELRATO
{
	[Serializable]
	public class WeaponElem : ItemInfo
	{
		public int MyUnitIndex;
		public long MyUnitSN;
		public int WeaponBaseGroupIndex;
	}

	public class SaveWeapon : SaveDataBase
	{
		public override void Parse(JsonData jsonData)
		{
			Restore = Convert.ToBoolean(jsonData["Restore"].ToString());
			JsonData data = jsonData["Data"];

			for(int i=0; i<data.Count; i++)
			{
				JsonData forwardData = data[i];
				WeaponElem element = JsonUtility.FromJson<WeaponElem>(forwardData.ToJson());

				Singleton<InventoryManager>.instance.AddItem<WeaponElem>(EItemType.Weapon, element);
			}
		}

		public void ParseToServer(JsonData jsonData)
		{
			Singleton<InventoryManager>.instance.ClearOfItemType(EItemType.Weapon);

			for (int i = 0; i < jsonData.Count; i++)
			{
				WeaponElem element = new WeaponElem();

				int itemIndex = (int)jsonData[i]["index"];

				int baseGroupIndex = 0;
				int unitIndex = 0;
				bool found = false;

				// Three nested loops stop at the first unit and group whose weapons contain the
				// index, and found carries the break out of each level.
				foreach (var playerUnitTable in Singleton<TableManager>.instance.playerUnitTable.AllPlayerUnitTable)
				{
					foreach (var baseGroup in playerUnitTable.Value.WeaponBaseGroupIndexs)
					{
						WeaponBaseGroupData weaponBaseGroup = Singleton<TableManager>.instance.weaponBaseGroupTable.Find(baseGroup);
						// Group ids that the table cannot resolve are skipped.
						if (weaponBaseGroup == null)
						{
							continue;
						}
						foreach (var weapon in weaponBaseGroup.WeaponIndexs)
						{
							if (weapon == itemIndex)
							{
								unitIndex = playerUnitTable.Value.PlayerUnitIndex;
								baseGroupIndex = baseGroup;
								found = true;
								break;
							}
						}
						if (found)
						{
							break;
						}
					}
					if (found)
					{
						break;
					}
				}
				// With no match, MyUnitIndex and WeaponBaseGroupIndex both stay 0.
				element.MyUnitIndex = unitIndex;

				string unitID = jsonData[i]["unitId"].ToString();

				element.MyUnitSN = long.Parse(unitID);
				element.WeaponBaseGroupIndex = baseGroupIndex;
				element.ItemType = EItemType.Weapon;
				// Each server entry becomes one item with ItemValue 1.
				element.ItemValue = 1;
				string ItemSN = jsonData[i]["_id"].ToString();
				
				element.ItemSN = long.Parse(ItemSN);
				element.ItemIndex = itemIndex;

				Singleton<InventoryManager>.instance.AddItem<WeaponElem>(EItemType.Weapon, element);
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
			List<ItemContext> list = Singleton<InventoryManager>.instance.ItemList.Where(x => x.ItemInfo.ItemType == EItemType.Weapon).ToList();
			List<WeaponElem> tempList = new List<WeaponElem>();

			for (int i = 0; i < list.Count; i++)
			{
				tempList.Add(list[i].ItemInfo as WeaponElem);
			}

			JsonMapper.ToJson(tempList, writer);
		}
	}
}
