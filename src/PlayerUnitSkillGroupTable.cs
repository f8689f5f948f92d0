/*
 * Loads the table_PlayerUnitSkillGroup asset into a dictionary keyed by group Index and answers
 * which skill a group gives at a level. LoadJson must run first; until then FindData returns null
 * and FindSkillIndex returns 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitSkillGroupTable
	{
		protected Dictionary<int, PlayerUnitSkillGroupData> _dictionary = new Dictionary<int, PlayerUnitSkillGroupData>();

		public PlayerUnitSkillGroupTable()
		{

		}

		//LoadJson
		public void LoadJson()
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_PlayerUnitSkillGroup", false, true);
			// Unity's bool conversion of an Object is false when the asset is null or destroyed,
			// so a missing asset leaves the table empty without logging anything.
			if (asset)
			{
				try
				{
					JsonData _list = JsonMapper.ToObject(asset.text);
					for (int i = 0; i < _list.Count; i++)
					{
						PlayerUnitSkillGroupJson tableData = JsonMapper.ToObject<PlayerUnitSkillGroupJson>(_list[i].ToJson());
						PlayerUnitSkillGroupData data = new PlayerUnitSkillGroupData();

						int[] skillIndexArray = new int[6];

						data.Index = tableData.Index;
						skillIndexArray[0] = tableData.PlayerUnitLv00;
						skillIndexArray[1] = tableData.PlayerUnitLv01;
						skillIndexArray[2] = tableData.PlayerUnitLv02;
						skillIndexArray[3] = tableData.PlayerUnitLv03;
						skillIndexArray[4] = tableData.PlayerUnitLv04;
						skillIndexArray[5] = tableData.PlayerUnitLv05;

						data.SkillIndexs = skillIndexArray;

						// A repeated Index makes Add throw; the catch logs it and the remaining
						// rows are not loaded.
						_dictionary.Add(tableData.Index, data);

					}
				}
				catch (Exception ex)
				{
					Debug.LogError("PlayerUnitSkillGroup Exception caught: " + ex.Message);
				}
			}
		}

		public PlayerUnitSkillGroupData FindData(int index)
		{
			PlayerUnitSkillGroupData data = null;
			if (_dictionary.ContainsKey(index))
			{
				data = _dictionary[index];
			}

			return data;
		}

		/// <summary>
		/// A missing group gives 0. A negative level is clamped to 0, and a level of 6 or more also
		/// gives 0: level -2 returns SkillIndexs[0], while level 7 returns 0.
		/// </summary>
		public int FindSkillIndex(int index, int level)
		{
			PlayerUnitSkillGroupData data = FindData(index);

			int skillIndex = 0;
			if (data != null)
			{
				if (level < 0)
				{
					level = 0;
				}

				if (level < data.SkillIndexs.Length) skillIndex = data.SkillIndexs[level];
			}

			return skillIndex;
		}
	}
}
