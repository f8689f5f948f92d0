/*
 * Holds the base award table in memory. LoadJson parses a JSON array of rows, turns each row's
 * string columns into integer lists and appends the rows to one private list. RandomAwardBase
 * rolls against a row's DrawValue list to pick a position, and GetAwardBase returns a whole row.
 * Both scan the list linearly and see only rows already loaded.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    /// <summary>
    /// Row shape that LitJson fills from each array element; the list columns arrive as strings and
    /// are converted before storage.
    /// </summary>
    public class AwardBaseJson
    {
        public int AwardIndex { get; set; } // 보상 기본 ID
        public string DrawValue { get; set; } // 보상 당첨 확률
        public string AwardType { get; set; } // 보상 종류 0 : 연료, 1 : 보상 그룹 인덱스
        public string AwardValue { get; set; } // 보상 최소 획득 수량
        public string AwardValueCount { get; set; } // 보상 최대 획득 수량
    }

    public class AwardBaseData
    {
        public int AwardIndex { get; set; } // 보상 기본 ID
        public List<int> DrawValue { get; set; } // 보상 당첨 확률
        public List<int> AwardType { get; set; } // 보상 종류 0 : 연료, 1 : 보상 그룹 인덱스
        public List<int> AwardValue { get; set; } // 보상 최소 획득 수량
        public List<int> AwardValueCount { get; set; } // 보상 최대 획득 수량
    }

    /// <summary>
    /// 보상 기본 확률 테이블
    /// </summary>
    public class AwardBaseTable
    {
        private List<AwardBaseData> _listAwardBaseData = new List<AwardBaseData>();

        /// <summary>
        /// Rows are appended and never cleared, so a second call stores duplicates and GetAwardBase
        /// returns the first copy. A missing asset does nothing; an exception is logged, and rows
        /// added before it stay in the list.
        /// </summary>
        public void LoadJson(string strFileName)
        {
            TextAsset rJsonFile = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (rJsonFile != null)
            {
                try
                {
                    LitJson.JsonData awardBaseJsonData = LitJson.JsonMapper.ToObject(rJsonFile.text);

                    for (int listIdex = 0; listIdex < awardBaseJsonData.Count; ++listIdex)
                    {
                        AwardBaseJson rAwardBaseData = LitJson.JsonMapper.ToObject<AwardBaseJson>(awardBaseJsonData[listIdex].ToJson());

                        AwardBaseData rSaveData = new AwardBaseData();
                        rSaveData.AwardIndex = rAwardBaseData.AwardIndex;
                        rSaveData.DrawValue = TableManager.ConvertStringToIntList(rAwardBaseData.DrawValue);
                        rSaveData.AwardType = TableManager.ConvertStringToIntList(rAwardBaseData.AwardType);
                        rSaveData.AwardValue = TableManager.ConvertStringToIntList(rAwardBaseData.AwardValue);
                        rSaveData.AwardValueCount = TableManager.ConvertStringToIntList(rAwardBaseData.AwardValueCount);

                        _listAwardBaseData.Add(rSaveData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"AwardBaseTable Exception caught: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Rolls 1 to 9999 for each row with this AwardIndex (Unity's int Range excludes the upper
        /// bound) and takes the first position j where the roll is at most DrawValue[j]. For
        /// example, DrawValue [3000, 7000, 10000] with a roll of 5000 returns 1. If no row matches
        /// or no threshold is reached, the result is 0; when several rows share the index, the last
        /// one that hits decides.
        /// </summary>
        public int RandomAwardBase(int iAwardIndex)
        {
            int iAddValue = 0; // 잘못된 확률 테이블 요청의 예외처리

            for (int i = 0; i < _listAwardBaseData.Count; ++i)
            {
                if (iAwardIndex == _listAwardBaseData[i].AwardIndex)
                {
                    int iRandValue = Random.Range(1, 10000);
                    for (int j = 0; j < _listAwardBaseData[i].DrawValue.Count; ++j)
                    {
                        if (iRandValue <= _listAwardBaseData[i].DrawValue[j])
                        {
                            iAddValue = j;
                            break;
                        }
                    }
                }
            }

            return iAddValue;
        }

        // 10012 : 보스 사냥 보상
        public AwardBaseData GetAwardBase(int iAwardIndex)
        {
            for (int i = 0; i < _listAwardBaseData.Count; ++i)
            {
                if (_listAwardBaseData[i].AwardIndex == iAwardIndex)
                {
                    return _listAwardBaseData[i];
                }
            }

            return null;
        }
    }
}
