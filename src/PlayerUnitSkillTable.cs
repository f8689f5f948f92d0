/*
 * Loads the table_PlayerUnitSkill asset and converts each JSON row into PlayerUnitSkillData keyed
 * by Index; FindData returns that row or null. Rows exist only after LoadJson has run, and a
 * missing or destroyed asset leaves the table empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;
 

namespace TELRATO
{
	public class PlayerUnitSkillTable
	{
		protected Dictionary<int, PlayerUnitSkillData> _dictionary = new Dictionary<int, PlayerUnitSkillData>();

		public PlayerUnitSkillTable()
		{
		}

		//LoadJson
		public void LoadJson()
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PlayerUnitSkill", false, true);
			if (asset)
			{
				try
				{
					JsonData _list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < _list.Count; i++)
					{
						PlayerUnitSkillJson tableData = JsonMapper.ToObject<PlayerUnitSkillJson>(_list[i].ToJson());
						PlayerUnitSkillData data = new PlayerUnitSkillData();

						data.Index = tableData.Index;
						data.SkillType = tableData.SkillType;
						data.SkillIndex = tableData.SkillIndex;
						data.AbilitypointQuantity = tableData.AbilityPointQuantity;
						data.InitAbilityPointQuantity = tableData.InitAbilityPointQuantity;
						data.AbilityPointConsumption = tableData.AbilityPointConsumption;
						data.RechargeType = tableData.RechargeType;
						data.PerformRestrictionType = tableData.PerformRestrictionType;
						// Scales the whole-number table value by 0.001, so 2500 becomes 2.5 and 0
						// stays 0.
						data.RechargePeriod = (float)(tableData.RechargePeriod) * 0.001f;
						data.RechargeAmount = tableData.RechargeAmount;
						data.RechargeCount = tableData.RechargeCount;
						data.CumsumptionPolicy = tableData.CumsumptionPolicy;
						data.TitleCaptionIndex = tableData.TitleCaptionIndex;
						data.ProfileStringIndex = tableData.ProfileStringIndex;
						data.DescCaptionIndex = tableData.DescCaptionIndex;
						data.Icon = tableData.Icon;
						data.SystemPopUpStringIndex = tableData.SystemPopUpStringIndex;

						// Add throws on a repeated Index; the catch below logs it and stops
						// loading, keeping the rows added so far.
						_dictionary.Add(tableData.Index, data);

					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PlayerUnitSkill Exception caught: " + ex.Message);
				}
			}
		}

		public PlayerUnitSkillData FindData(int index)
		{
			PlayerUnitSkillData data = null;
			if (_dictionary.ContainsKey(index))
			{
				data = _dictionary[index];
			}

			return data;
		}
	}
}
