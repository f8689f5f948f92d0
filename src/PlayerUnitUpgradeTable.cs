/*
 * Loads upgrade rows from a named JSON text asset into a list. Find returns the first row whose
 * PlayerUnitUpgradeIndex matches, or null. PlayerUnitData calls Find through TableManager's
 * unitUpgradeTable to work out upgraded HP and armor.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitUpgradeTable
	{
 
        
		private List<PlayerUnitUpgradeData> _listPlayerUnitUpgradeData = new List<PlayerUnitUpgradeData>();

		public PlayerUnitUpgradeTable()
		{
		}

		//CreateDictionary
		public void CreateDictionary(string strFileName)
		{
			LoadJson(strFileName);
		}

		//LoadJson
		public void LoadJson(string strFileName)
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
			if (asset != null)
			{
				try
				{
					JsonData _list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < _list.Count; i++)
					{
						PlayerUnitUpgradeData data = JsonMapper.ToObject<PlayerUnitUpgradeData>(_list[i].ToJson());
						_listPlayerUnitUpgradeData.Add(data);
					}

				}
				catch (Exception ex)
				{
					Debug.LogError("PlayerUnitUpgradeTable Exception caught: " + ex.Message);
				}
			}
		}

		//findupgradedata
		public PlayerUnitUpgradeData Find(int index)
		{
			// Each call searches all rows in order, so duplicate indexes resolve to the first
			// loaded row.
			int count = _listPlayerUnitUpgradeData.Count;

			for (int i = 0; i < count; i++)
			{
				if (_listPlayerUnitUpgradeData[i].PlayerUnitUpgradeIndex == index)
				{
					return _listPlayerUnitUpgradeData[i];
				}
			}
 
			return null;
		}
	}
}
