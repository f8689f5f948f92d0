/*
 * Loads PvP combat award rows from a JSON text asset under the DataTable/ resource folder and
 * stores them by CombatAwardIndex. Each row is mapped to PvPCombatAwardJson and copied field by
 * field into PvPCombatAwardData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PvPCombatAwardTable
	{
		private Dictionary<int, PvPCombatAwardData> _dicPvPCombatAwardData = new Dictionary<int, PvPCombatAwardData>();

		public PvPCombatAwardTable()
		{
		}

		//LoadJson
		public void LoadJson(string strFileName)
		{
			// Prefixes the given name with DataTable/, so a name X loads the resource at
			// DataTable/X.
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder.Append("DataTable/");
			builder.Append(strFileName);
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(builder.ToString(), false, true);
			if (asset != null)
			{
				try
				{
					JsonData list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < list.Count; i++)
					{
						PvPCombatAwardJson tableData = JsonMapper.ToObject<PvPCombatAwardJson>(list[i].ToJson());
						PvPCombatAwardData data = new PvPCombatAwardData();
						data.CombatAwardIndex = tableData.CombatAwardIndex;
						data.NormalWinGoldValue = tableData.NormalWinGoldValue;
						data.NormalWinAwardGroupIndex = tableData.NormalWinAwardGroupIndex;
						data.NormalLoseGoldValue = tableData.NormalLoseGoldValue;
						data.NormalLoseAwardGroupIndex = tableData.NormalLoseAwardGroupIndex;
						data.RevengeWinGoldExtraValue = tableData.RevengeWinGoldExtraValue;
						data.RevengeWinAwardGroupIndex = tableData.RevengeWinAwardGroupIndex;
						data.RevengeLoseGoldExtraValue = tableData.RevengeLoseGoldExtraValue;
						data.RevengeLoseAwardGroupIndex = tableData.RevengeLoseAwardGroupIndex;
						// A repeated CombatAwardIndex throws; the catch logs it and the rows
						// loaded before it remain.
						_dicPvPCombatAwardData.Add(data.CombatAwardIndex, data);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PvPCombatAwardTable Exception caught: " + ex.Message);
				}
			}
		}
	}
}
