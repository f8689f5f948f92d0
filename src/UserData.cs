/*
 * Holds the player's save sections as one singleton and drives loading and saving through
 * SaveDataHandler. Initialize runs once and starts a coroutine that loads the save. If the
 * inventory has no unit, it seeds starting data, saves and reloads, then picks the input device
 * from the stored controller mode. OnSave is refused until that first load finishes. The sections
 * can be written to one nested JSON object, and online JSON is parsed back into them from two
 * blocks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TELRATO.Input.Device;

namespace TELRATO
{
public class UserData : Singleton<UserData>
{
	public int curSelectGunship;
	private bool _initialized;
	public string strResourceName = "SaveData.json";
	public int BaseDollarValue = 1000;

	public SaveDataHandler SaveHandler = new SaveDataHandler();
	public SaveFileInfo FileInfo = new SaveFileInfo();
	public SaveUser User = new SaveUser();
	public SaveStage Stage = new SaveStage();
	public SaveUnit Unit = new SaveUnit();
	public SaveModule Module = new SaveModule();
	public SaveRadar Radar = new SaveRadar();
	public SaveEngine Engine = new SaveEngine();
	public SaveWeapon Weapon = new SaveWeapon();
	public SaveDefender Defender = new SaveDefender();
	public SaveDataItem Item = new SaveDataItem();
	public SaveMoney money = new SaveMoney();

	private bool IsLoading = true;

	protected UserData() {}
	
	public void Initialize()
	{
		// Guards against starting the load coroutine twice.
		if (_initialized) {
			return;
		}
		_initialized = true;

		OnScreenLog.Add("---- LoadAndSave -----");
		IsLoading = true;
		StartCoroutine(LoadAndSave());
	}

	private IEnumerator LoadAndSave()
	{
		if(OnLoad() == false)
		{
			Client_Serial_Key = 0;
		}

		// An inventory with no unit items is treated as a fresh save. Base data is seeded,
		// written, then loaded again, so the sections reflect what was saved.
		if(Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit).Count == 0)
		{
			OnScreenLog.Add("Unity Empty ");
			AddBaseData ();

			SaveHandler.OnSave();
			SaveHandler.OnLoad(false);
		}

		// From here OnSave is allowed to write.
		IsLoading = false;

		// A stored controller mode of 0 means none was chosen, so Daydream_v2 is used. Any other
		// value is cast straight to EType.
		if(User.Data.controllerMode != 0)
		{
			InputManager.instance.SetInputDevice((EType)User.Data.controllerMode);
		} else {
			InputManager.instance.SetInputDevice(EType.Daydream_v2);
		}

		yield return null;
	}

	private void Update()
	{
	}

	/// <summary>
	/// Builds one JSON member text. String values are appended as they are, with no quoting, and
	/// other values go through LitJson. Example: key "a" with 3 gives a newline, then "a" : 3
	/// followed by a comma, and the comma is left out when end is true.
	/// </summary>
	private static string ToJsonString(string key, object obj, bool end = false)
	{
		string ret = string.Format("\n \"{0}\" : ", key);
		if(obj.GetType() == typeof(string))
		{
			ret += obj;	
		}
		else
		{
			ret += LitJson.JsonMapper.ToJson(obj);
		}
		
		if(end == false)
		{
			ret += ",";
		}
		return ret;
	}

	public bool OnLoad(bool useDialogs = false)
	{
		SaveHandler.OnLoad (useDialogs);
		return true;
	}

	/// <summary>
	/// Finds weapons that share unit index, weapon group and item index, keeps one of each group
	/// and removes the others from the inventory. The one kept is the first whose MyUnitSN finds a
	/// unit in the inventory. Failing that, it is the first with MyUnitSN 0, and failing that, the
	/// first in the group.
	/// </summary>
	public void ArrangeParts()
	{
		// ToList takes a snapshot, so inventory removals below do not change this loop's list.
		List<ItemContext> itemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon).ToList();
		for(int i = 0, iCount = itemList.Count; i < iCount; ++i)
		{
			// Nulled entries were already removed as duplicates in an earlier pass.
			if(itemList[i] == null) continue;
			WeaponElem weElem = (WeaponElem)(itemList[i].ItemInfo);

			List<WeaponElem> sameItemList = new List<WeaponElem>();
			foreach(var j in itemList)
			{
				if(j == null) continue;
				WeaponElem refElem = (WeaponElem)(j.ItemInfo);
				if(weElem.MyUnitIndex == refElem.MyUnitIndex && weElem.WeaponBaseGroupIndex == refElem.WeaponBaseGroupIndex && weElem.ItemIndex == refElem.ItemIndex)
				{
					sameItemList.Add(refElem);
				}
			}
			
			// The group includes the current weapon itself, so a count of 2 means at least one
			// duplicate.
			if(sameItemList.Count >= 2)
			{
				bool isCompleteFind = false;
				for(int k = 0, kCount = sameItemList.Count; k < kCount; ++k)
				{
					if(Singleton<InventoryManager>.instance.FindItemOfSerialNumber(EItemType.Unit, sameItemList[k].MyUnitSN) != null)
					{
						// Removing from sameItemList marks the kept weapon, since everything left
						// in that list is deleted.
						sameItemList.RemoveAt(k);
						isCompleteFind = true;
						break;
					}
				}
				
				if(!isCompleteFind)
				{
					for(int k = 0, kCount = sameItemList.Count; k < kCount; ++k)
					{
						if(sameItemList[k].MyUnitSN == 0L)
						{
							sameItemList.RemoveAt(k);
							isCompleteFind = true;
							break;
						}
					}
				}
				
				if(!isCompleteFind)
				{
					Debug.LogError("error situation");
					sameItemList.RemoveAt(0);
				}
				
				for(int k = 0, kCount = sameItemList.Count; k < kCount; ++k)
				{
					Singleton<InventoryManager>.instance.RemoveItem<WeaponElem>(EItemType.Weapon, sameItemList[k]);
					// Removed entries are cleared from the snapshot so later passes skip them.
					int removedIndex = itemList.FindIndex(x => x != null && object.ReferenceEquals(x.ItemInfo, sameItemList[k]));
					if(removedIndex >= 0) itemList[removedIndex] = null;
				}
			}
		}
	}

	public long Client_Serial_Key
	{
		get;
		set;
	}

	public bool Online
	{
		get;
		set;
	}

	public void OnSave()
	{
		// Saves requested while the first load runs are dropped, not queued.
		if(IsLoading) return;

		SaveHandler.OnSave();
	}

	public void OnReset()
	{
		SaveHandler.OnReset ();
	}

	/// <summary>
	/// Seeds a new save: file timestamps, 5000 in dollars, one unit item with id 11002001, which is
	/// also made the selected gunship.
	/// </summary>
	public void AddBaseData()
	{
		FileInfo.UpdateCreateData();
		FileInfo.UpdateLateData();

		Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, 5000);
		Singleton<ItemManager>.instance.CreateItem(EItemType.Unit, 1, 2L, 11002001, 0, 0);
		
		curSelectGunship = 11002001;
	}

	public void Clear()
	{
		FileInfo.Clear();
		User.Clear();
		Stage.Clear();
		Unit.Clear();
		Module.Clear();
		Radar.Clear();
		Engine.Clear();
		Weapon.Clear();
		Item.Clear();
		Defender.Clear();
		money.Clear();
	}

	/// <summary>
	/// Produces an object with one "data" member holding every section in a fixed order, from
	/// fileinfo to money. FileInfo's late data is refreshed just before writing.
	/// </summary>
	public string OfflineDataToJson()
	{
		LitJson.JsonWriter writer = new LitJson.JsonWriter ();
		writer.PrettyPrint = true;

		writer.WriteObjectStart ();
		writer.WritePropertyName ("data");
		writer.WriteObjectStart ();
		FileInfo.UpdateLateData ();

		DataToJson (writer, FileInfo, "fileinfo", true);
		DataToJson (writer, User, "user", true);
		DataToJson (writer, Stage, "stage", true);
		DataToJson (writer, Unit, "unit", true);
		DataToJson (writer, Module, "module", true);
		DataToJson (writer, Radar, "radar", true);
		DataToJson (writer, Engine, "engine", true);
		DataToJson (writer, Weapon, "weapon", true);
		DataToJson (writer, Defender, "defender", true);
		DataToJson (writer, Item, "item", true);
		DataToJson (writer, money, "money", true);
		
		writer.WriteObjectEnd ();
		writer.WriteObjectEnd ();

		return writer.ToString ();
	}

	/// <summary>
	/// With hasRestore, a section writes through DataToJsonRestore; otherwise it writes through
	/// DataToJson.
	/// </summary>
	private void DataToJson(LitJson.JsonWriter writer, SaveDataBase savedata, string key, bool hasRestore = true)
	{
		writer.WritePropertyName (key);
		if (hasRestore) {
			savedata.DataToJsonRestore (writer);
		} else {
			savedata.DataToJson (writer);
		}
	}

	/// <summary>
	/// Reads two saved blocks. save1 supplies user, stage and defender, and save2 supplies user and
	/// the parts, item and money sections. Sections are only read when "user" is present in the
	/// same block. Each block has its own try, so a failure in save1 is logged and save2 is still
	/// read.
	/// </summary>
	public void OnlineJsonToData(LitJson.JsonData jsonData)
	{
		LitJson.JsonData saveJsonData = jsonData ["save1"];
		try {
			if(Utility.JsonDataContainsKey (saveJsonData, "data") == true)
			{
				LitJson.JsonData jsonDataData = saveJsonData["data"];
				
				if(Utility.JsonDataContainsKey (jsonDataData, "user") == true)
				{
					Singleton<UserData>.instance.User.Parse( jsonDataData["user"]);
					
					if(Utility.JsonDataContainsKey (jsonDataData, "stage") == true)
					{
						Singleton<UserData>.instance.Stage.Parse( jsonDataData["stage"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "defender") == true)
					{
						Singleton<UserData>.instance.Defender.Parse( jsonDataData["defender"]);
					}
				}
			}
		} catch (Exception ex) {
			Debug.LogError("OnlineJsonToData Error Save1 ");
			Debug.LogError(ex.ToString());
		}
		
		LitJson.JsonData saveJsonData2 = jsonData ["save2"];
		try {
			if(Utility.JsonDataContainsKey (saveJsonData2, "data") == true)
			{
				LitJson.JsonData jsonDataData = saveJsonData2["data"];
				if(Utility.JsonDataContainsKey (jsonDataData, "user") == true)
				{
					// User is parsed again here, so save2's user data is applied after save1's.
					Singleton<UserData>.instance.User.Parse( jsonDataData["user"]);
					
					if(Utility.JsonDataContainsKey (jsonDataData, "unit" ) == true)
					{
						Singleton<UserData>.instance.Unit.Parse( jsonDataData["unit"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "module" ) == true)
					{
						Singleton<UserData>.instance.Module.Parse (jsonDataData ["module"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "radar" ) == true)
					{
						Singleton<UserData>.instance.Radar.Parse (jsonDataData ["radar"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "engine" ) == true)
					{
						Singleton<UserData>.instance.Engine.Parse( jsonDataData["engine"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "weapon" ) == true)
					{
						Singleton<UserData>.instance.Weapon.Parse( jsonDataData["weapon"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "item" ) == true)
					{
						Singleton<UserData>.instance.Item.Parse( jsonDataData["item"]);
					}
					
					if(Utility.JsonDataContainsKey (jsonDataData, "money" ) == true)
					{
						Singleton<UserData>.instance.money.Parse( jsonDataData["money"]);
					}
				}
			}
		} catch (Exception ex) {
			Debug.LogError("OnlineJsonToData Error Save2 ");
			Debug.LogError(ex.ToString());
		}

	}

	/// <summary>
	/// Only sets the Restore flag on the module section.
	/// </summary>
	public void UpdateModule()
	{
		Module.Restore = true;
	}
}
}
