/*
 * Loads win and lose points per combat type from DataTable/ plus the given asset name, copying
 * each JSON row into PvPNationRankScoreData keyed by CombatType. A missing asset leaves the
 * dictionary empty. A parse error or a repeated CombatType is logged and ends loading, with the
 * earlier rows kept.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PvPNationRankScoreTable
	{
		private Dictionary<int, PvPNationRankScoreData> _dicPvPNationRankScoreData = new Dictionary<int, PvPNationRankScoreData>();

		public PvPNationRankScoreTable()
		{
		}

		//LoadJson
		public void LoadJson(string strFileName)
		{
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
						PvPNationRankScoreJson tableData = JsonMapper.ToObject<PvPNationRankScoreJson>(list[i].ToJson());
						PvPNationRankScoreData data = new PvPNationRankScoreData();
						data.CombatType = tableData.CombatType;
						data.WinPoint = tableData.WinPoint;
						data.LosePoint = tableData.LosePoint;
						// CombatType is the key, so the table holds one score row per combat type.
						_dicPvPNationRankScoreData.Add(data.CombatType, data);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PvPNationRankScoreTable Exception caught: " + ex.Message);
				}
			}
		}
	}
}
