/*
 * Loads revenge prices from DataTable/ plus the given asset name, copying each JSON row into
 * PvPRevengePriceData keyed by RevengePriceIndex. A missing asset leaves the table empty. A parse
 * error or a repeated index is logged and stops loading, keeping the earlier rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PvPRevengePriceTable
	{
		private Dictionary<int, PvPRevengePriceData> _dicPvPRevengePriceData = new Dictionary<int, PvPRevengePriceData>();

		public PvPRevengePriceTable()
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
						PvPRevengePriceJson tableData = JsonMapper.ToObject<PvPRevengePriceJson>(list[i].ToJson());
						PvPRevengePriceData data = new PvPRevengePriceData();
						data.RevengePriceIndex = tableData.RevengePriceIndex;
						data.PriceKind = tableData.PriceKind;
						data.PriceValue = tableData.PriceValue;
						// RevengePriceIndex is the key and Add rejects repeats, so each index maps
						// to exactly one price.
						_dicPvPRevengePriceData.Add(data.RevengePriceIndex, data);
					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PvPRevengePriceTable Exception caught: " + ex.Message);
				}
			}
		}
	}
}
