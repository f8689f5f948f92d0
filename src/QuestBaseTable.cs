/*
 * Loads quest definitions from a JSON array asset into a public list and finds one by QuestIndex.
 * LoadJson maps each array element straight onto QuestBaseData, so the JSON keys must match its
 * field names. The list keeps file order, and duplicates are allowed.
 */
using System.Collections.Generic;
using UnityEngine;

using LitJson;
namespace TELRATO
{
    public class QuestBaseData
    {
        public int QuestIndex;
        public int QuestType1;
        public int QuestType2;
        public int TypeObject1;
        public int TypeObject2;
        public int ValueCount;
        public int PCClassTier;
        public int PCIndex;
        public int QuestAwardGroupIndex;
        public int CareerPoint;
        public int QuestOnOffLine;
        public string QuestTitle;
        public string DescriptionStringIndex;
        public string Icon;
    }

    public class QuestBaseTable
    {
        /// <summary>
        /// A public field, so other code can read or change the list directly. FindData sees those
        /// changes.
        /// </summary>
        public List<QuestBaseData> _listQuestBase = new List<QuestBaseData>();

        public QuestBaseTable() { }

        public void LoadJson(string fileName)
        {
            // The name is used exactly as given, with no "DataTable/" prefix added.
            TextAsset fileAsset = ResourceManager.instance.LoadResource<TextAsset>(fileName);
            if (fileAsset != null)
            {
                // There is no try/catch here, so a parse or mapping error reaches the caller, and
                // rows added before it stay in the list.
                JsonData fileJsonData = JsonMapper.ToObject(fileAsset.text);

                for (int i=0; i< fileJsonData.Count; i++)
                {
                    QuestBaseData data = JsonMapper.ToObject<QuestBaseData>(fileJsonData[i].ToJson());

                    _listQuestBase.Add(data);
                }
            }
        }

        /// <summary>
        /// Scans the list in order and returns the first entry whose QuestIndex matches, or null
        /// when none does. With duplicate indexes, the later entries are never returned.
        /// </summary>
        public QuestBaseData FindData(int index)
        {
            QuestBaseData findData = null;

            for (int i=0; i< _listQuestBase.Count; i++)
            {
                if(_listQuestBase[i].QuestIndex == index)
                {
                    findData = _listQuestBase[i];
                    break;
                }
            }

            return findData;
        }
    }
}
