/*
 * Holds achievement group rows from a named JSON text asset, kept in file order, and finds the row
 * that matches a quest index and group pair.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
namespace TELRATO
{
	public class AchieveGroupData
	{
		public int AchieveGroupIndex;
		public int QuestIndex;
		public int LoopType;
	}
	
	public class AchieveGroupTable
    {
		private List<AchieveGroupData> _listAchieveData = new List<AchieveGroupData>();


		/// <summary>
		/// Unlike the other table loaders, this one does not catch parse errors, so they reach the
		/// caller. Calling it twice appends every row a second time.
		/// </summary>
		public void LoadJson(string fileName) 
		{
			TextAsset asset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false);
			if (asset != null)
			{
				JsonData jsonData = JsonMapper.ToObject(asset.text);
				for (int i = 0; i < jsonData.Count; ++i)
				{
					AchieveGroupData d = JsonMapper.ToObject<AchieveGroupData>(jsonData[i].ToJson());
					_listAchieveData.Add(d);
				}
			}
		}
		
		/// <summary>
		/// Linear scan over the rows. When a pair is duplicated, the first loaded row wins; no
		/// match returns null.
		/// </summary>
		public AchieveGroupData FindData(int index, int group)
		{
			int count = _listAchieveData.Count;
			for (int i = 0; i < count; ++i)
			{
				if((_listAchieveData[i].QuestIndex == index) && (_listAchieveData[i].AchieveGroupIndex== group))
				{
					return _listAchieveData[i];
				}
			}

			return null;

		}
	}
}
