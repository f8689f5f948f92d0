/*
 * Loads PvP rank rows from DataTable/ plus the given asset name and stores them by RankNum. Each
 * JSON row is mapped to PvPRankBaseJson. Its up/down set, combat award and revenge price strings
 * are turned into int lists by TableManager.ConvertStringToIntList before the row goes into
 * PvPRankBaseData.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PvPRankBaseTable
	{
		private Dictionary<int, PvPRankBaseData> _dicPvPRankBaseData = new Dictionary<int, PvPRankBaseData>();

		public PvPRankBaseTable()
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
						PvPRankBaseJson tableData = JsonMapper.ToObject<PvPRankBaseJson>(list[i].ToJson());
						PvPRankBaseData data = new PvPRankBaseData();
						data.RankNum = tableData.RankNum;
						data.UpDownSetIndexs = TableManager.ConvertStringToIntList(tableData.UpDownSetIndex);
						data.CombatAwardIndexs = TableManager.ConvertStringToIntList(tableData.CombatAwardIndex);
						data.RevengePriceIndexs = TableManager.ConvertStringToIntList(tableData.RevengePriceIndex);
						data.SeasonAwardIndex = tableData.SeasonAwardIndex;
						// A repeated RankNum throws and ends the loop; the message is logged and
						// earlier ranks stay.
						_dicPvPRankBaseData.Add(data.RankNum, data);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PvPRankBaseTable Exception caught: " + ex.Message);
				}
			}
		}
	}
}
