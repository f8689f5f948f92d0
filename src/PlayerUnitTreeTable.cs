/*
 * Loads the table_PlayerUnitTree asset, maps each JSON row straight onto PlayerUnitTreeData and
 * stores it by UnitTreeSlotIndex. GetData returns one slot or null, and GunshipTreeList hands out
 * the whole live dictionary. CreateTable must run before either finds anything.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitTreeTable
	{
		private Dictionary<int, PlayerUnitTreeData> _dicPlayerUnitTreeTable = new Dictionary<int, PlayerUnitTreeData>();

		public PlayerUnitTreeTable()
		{
		}

		public void CreateTable()
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PlayerUnitTree", false, true);
			if (asset != null)
			{
				try
				{
					JsonData list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < list.Count; i++)
					{
						PlayerUnitTreeData data = JsonMapper.ToObject<PlayerUnitTreeData>(list[i].ToJson());
						// A repeated slot index throws here and stops loading; the error is logged
						// and rows already added remain.
						_dicPlayerUnitTreeTable.Add(data.UnitTreeSlotIndex, data);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError("StageBaseManager Exception caught: " + ex.Message);
				}
			}
		}

		public PlayerUnitTreeData GetData(int index)
		{
			PlayerUnitTreeData outData = null;
			if (_dicPlayerUnitTreeTable.ContainsKey(index))
			{
				outData = _dicPlayerUnitTreeTable[index];
			}

			return outData;
		}
        
        public Dictionary<int, PlayerUnitTreeData> GunshipTreeList
        {
            get {   return _dicPlayerUnitTreeTable; }
        }
	}
}
