/*
 * Loads player unit level rows from a named JSON text asset into a list and finds one by its group
 * index. CreateDictionary only calls LoadJson, and loading appends, so loading twice keeps both
 * copies of every row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitLevelTable
	{
 
		public PlayerUnitLevelTable()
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
						PlayerUnitLevelData data = JsonMapper.ToObject<PlayerUnitLevelData>(_list[i].ToJson());
						_listPlayerUnitLevelData.Add(data);
					}

				}
				catch (Exception ex)
				{
					// A parse failure is only logged; rows read before it stay in the list.
					Debug.LogError("PlayerUnitLevelTable Exception caught: " + ex.Message);
				}
			}
		}

		//GetLevelData
		public PlayerUnitLevelData GetLevelData(int index)
		{

			// Linear search over all rows: with duplicate group indexes the first loaded row wins,
			// and null means no row matched.
			for (int i = 0; i < _listPlayerUnitLevelData.Count; i++)
			{
				if (_listPlayerUnitLevelData[i].PlayerUnitLevelGroupIndex == index)
				{
					return _listPlayerUnitLevelData[i];
				}
			}

			return null;
		}

		private List<PlayerUnitLevelData> _listPlayerUnitLevelData = new List<PlayerUnitLevelData>();
	}
}
