/*
 * Keeps daily quest group rows from a JSON resource in a list, finds a row by quest index and
 * group index, or picks one row at random. LoadJson has no exception handling, so a parse or
 * mapping failure reaches the caller, and the rows read before it are already in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class DailyQuestGroupData
    {
        public int DailyQuestGroupIndex;
        public int QuestIndex;
    }

    public class DailyQuestGroupTable
    {
        private List<DailyQuestGroupData> _listDailyQuest = new List<DailyQuestGroupData>();

        public DailyQuestGroupTable()
        {
        }

        public int Count { get { return this._listDailyQuest.Count; } }

        public void LoadJson(string fileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(fileName, false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                for (int index = 0; index < jsonData.Count; ++index)
                {
                    DailyQuestGroupData questGroupData = LitJson.JsonMapper.ToObject<DailyQuestGroupData>(jsonData[index].ToJson());
                    this._listDailyQuest.Add(questGroupData);
                }
            }
        }

        /// <summary>
        /// The first row matching both keys wins. The first argument is compared with QuestIndex
        /// and the second with DailyQuestGroupIndex. Null is returned when none match.
        /// </summary>
        public DailyQuestGroupData FindData(int index, int daily)
        {
            int count = this._listDailyQuest.Count;
            for (int index1 = 0; index1 < count; ++index1)
            {
                if (this._listDailyQuest[index1].QuestIndex == index && this._listDailyQuest[index1].DailyQuestGroupIndex == daily)
                    return this._listDailyQuest[index1];
            }
            return (DailyQuestGroupData)null;
        }

        public DailyQuestGroupData GetDailyQuestInfo()
        {
            int index = 0;
            // Random.Range with int bounds excludes the upper bound, so any row from 0 to Count-1
            // can be picked; with an empty list it returns 0 and the indexer below throws.
            index = UnityEngine.Random.Range(0, this._listDailyQuest.Count);
            return this._listDailyQuest[index];
        }
    }
}
