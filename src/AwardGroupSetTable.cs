/*
 * Holds the award group table. LoadJson maps each JSON array element straight onto an
 * AwardGroupSetData and appends it. The two RandomAwardGroupSet overloads pick one row of a group
 * with a 1 to 9999 roll; the second adds a bonus to the roll first and caps it at 10000.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class AwardGroupSetData
    {
        public int AwardGroupIndex { get; set; } // 보상 그룹 ID
        public int DrawValue { get; set; } // 보상 당첨 확률
        public int AwardIndex { get; set; } // 수행될 보상 기본 ID
    }

    /// <summary>
    /// 보상 그룹 확률 테이블
    /// </summary>
    public class AwardGroupSetTable
    {
        private List<AwardGroupSetData> _listAwardGroupSetData = new List<AwardGroupSetData>();

        /// <summary>
        /// Appends without clearing. A missing asset is ignored, and an exception is logged with
        /// the rows added before it kept.
        /// </summary>
        public void LoadJson(string strFileName)
        {
            TextAsset rJsonFile = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (rJsonFile != null)
            {
                try
                {
                    LitJson.JsonData awardGroupSetJsonData = LitJson.JsonMapper.ToObject(rJsonFile.text);

                    for (int listIdex = 0; listIdex < awardGroupSetJsonData.Count; ++listIdex)
                    {
                        AwardGroupSetData rSaveData = LitJson.JsonMapper.ToObject<AwardGroupSetData>(awardGroupSetJsonData[listIdex].ToJson());

                        _listAwardGroupSetData.Add(rSaveData);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError($"AwardGroupSetTable Exception caught: {e.Message}");
                }
            }
        }

        /// <summary>
        /// Rows of the group keep their file order. Scanning back from the last row, each row whose
        /// DrawValue is at least the roll is recorded until one falls below it. With ascending
        /// DrawValue [2000, 6000, 10000], a roll of 5000 picks index 1 and a roll of 1500 picks
        /// index 0. If the last row is already below the roll, index 0 is returned; an empty group
        /// gives null.
        /// </summary>
        public AwardGroupSetData RandomAwardGroupSet(int iAwardGroupIndex)
        {
            AwardGroupSetData rAwardGroupSetData = null;

            List<AwardGroupSetData> listAwardGroupSetData = _listAwardGroupSetData.Where(x => x.AwardGroupIndex == iAwardGroupIndex).ToList();
            int iRandValue = Random.Range(1, 10000);
            if (listAwardGroupSetData.Count > 0)
            {
                int iAddValue = 0;
                for (int i = listAwardGroupSetData.Count - 1; 0 <= i; --i)
                {
                    if (iRandValue <= listAwardGroupSetData[i].DrawValue)
                    {
                        iAddValue = i;
                    }
                    else
                    {
                        break;
                    }
                }

                rAwardGroupSetData = listAwardGroupSetData[iAddValue];
            }

            return rAwardGroupSetData;
        }

        // 5/28 보상 아이템 계산 시 더욱더 많은 최대 값이 나오도록 추가 보정
        public AwardGroupSetData RandomAwardGroupSet(int iAwardGroupIndex, int iAddRandomValue)
        {
            AwardGroupSetData rAwardGroupSetData = null;

            List<AwardGroupSetData> listAwardGroupSetData = _listAwardGroupSetData.Where(x => x.AwardGroupIndex == iAwardGroupIndex).ToList();
            int iRandValue = Random.Range(1, 10000);
            // A larger bonus moves the pick toward later rows: a roll of 5000 plus 3000 gives
            // 8000, which picks index 2 in the example above. Only the upper end is capped.
            iRandValue += iAddRandomValue; // 5.28 확률 보정
            if(iRandValue > 10000)
            {
                iRandValue = 10000;
            }

            if (listAwardGroupSetData.Count > 0)
            {
                int iAddValue = 0;
                for (int i = listAwardGroupSetData.Count - 1; 0 <= i; --i)
                {
                    if (iRandValue <= listAwardGroupSetData[i].DrawValue)
                    {
                        iAddValue = i;
                    }
                    else
                    {
                        break;
                    }
                }

                rAwardGroupSetData = listAwardGroupSetData[iAddValue];
            }

            return rAwardGroupSetData;
        }
    }
}
