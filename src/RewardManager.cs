/*
 * Computes end-of-stage rewards from TableManager data and the runtime state of the mission, unit,
 * campaign and user singletons. GetResultExp produces the experience earned, and CalculateUserExp
 * and CaculateUnitExp apply it to the player and to the selected gunship. CaculateResultMoney
 * draws the fixed money award. GetAwardList rolls random awards into _awardResultList, which
 * AddReward reads by index, so GetAwardList must run before AddReward.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class RewardManager : Singleton<RewardManager>
    {
        /// <summary>
        /// The most recently rolled award list, shared between GetAwardList and AddReward.
        /// </summary>
        List<AwardResultInfo> _awardResultList = new List<AwardResultInfo>();

        public int GetResultExp(int stage, int episode, int diff)
        {
            StageBaseData pData = null;
            // The lookup takes episode first, then stage. Neither this row nor the combat-exp row
            // is null-checked, so both must exist.
            pData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(episode, stage);

            int iResultExp = 0;
            int iCombatExp = pData.CombatExpIndexList[diff];
            CombatExpData pCombatExpData = Singleton<TableManager>.instance.combatExpTable.GetData(iCombatExp);

            int iRateComplate = 0;
            // Only Success earns CompletePoint; every other completion type falls back to
            // FailPoint.
            switch (MissionManager.instance._eMissionComplateType)
            {
                case EMissionComplateType.Success:
                    iRateComplate = pCombatExpData.CompletePoint;
                    break;

                default:
                    iRateComplate = pCombatExpData.FailPoint;
                    break;
            }

            float fMyKillUnitCount = (float)UnitManager.instance._destroyEnemyUnitCount;
            float fTotalKillUnitCount = (float)UnitManager.instance._totalEnemyUnitCount;
            // The clamp avoids dividing by zero when the stage had no enemies; in that case the
            // ratio is just the kill count.
            if (fTotalKillUnitCount < 1)
                fTotalKillUnitCount = 1; /// 최소값을 1로 강제로 변경해줍니다.

            // Rates are in units of 1/10000, and the kill ratio is floored to a whole percent.
            // Example: BaseExpValue 1000, CompletePoint 5000 and 3 of 4 kills give 1000*0.5 = 500
            // plus 1000*0.75 = 750, so 1250.
            int iValue1 = (int)(pCombatExpData.BaseExpValue * ((iRateComplate / 10000.0f)) );
            int iValue2 = (int)(pCombatExpData.BaseExpValue * (Mathf.Floor(fMyKillUnitCount / fTotalKillUnitCount * 100.0f) / 100.0f));
            iResultExp = iValue1 + iValue2;

            /// 획득 경험치 Item Effect
            int iAddItemEffect = 0;
            // Only the last active item with the gain-exp effect counts, because each match
            // replaces the earlier value rather than adding to it. Example: an effect value of 20
            // on 1250 adds 250, for 1500.
            for ( int i = 0; i < CampaignManager.instance._activeItemIndex.Count; ++i)
            { 
                ItemBaseData itemBaseData = Singleton<TableManager>.instance.itemBaseTable.Find(CampaignManager.instance._activeItemIndex[i]);
                if(itemBaseData != null)
                {
                    if( itemBaseData.ItemEffect == (int)EItenEffectType.IE23_Gain_Exp_Plus)
                    {
                        iAddItemEffect = (int)( iResultExp * (itemBaseData.ItemEffectValue / 100.0f));
                    }
                }
                else
                {
                    Debug.LogError("RewardManager::GetResultExp : " + CampaignManager.instance._activeItemIndex[i] + " 가 없습니다");
                }
            }
            iResultExp += iAddItemEffect;

            return iResultExp;
        }
        
        /// <summary>
        /// Walks the user-level table from the stored level, recording each level's starting and
        /// required exp in dicCalculateExpResult and carrying surplus exp upward. It then writes
        /// the resulting level and exp back to UserData. dicCalculateExpResult must not already
        /// contain these levels, because Dictionary.Add throws on a duplicate key.
        /// </summary>
        public int CalculateUserExp(int addExp, Dictionary<int, CalculateExpResult> dicCalculateExpResult)
        {
            int iResultExp = 0;
            
            int UserNextLevel = UserData.instance.User.Data.level;
            int UserExp = UserData.instance.User.Data.exp + addExp;
            UserLevelData userLevelData = Singleton<TableManager>.instance.userLevelTable.Find(UserNextLevel);
            // Without a row for the starting level the loop is skipped, and the stored exp plus
            // addExp is written back at the same level.
            if (userLevelData != null)
            {
                while (true)
                {
                    if (userLevelData == null)
                    {
                        if (UserNextLevel == UserData.instance.User.Level)
                        {
                            UserExp = UserData.instance.User.Exp;
                        }
                        else
                        {
                            UserExp = 0;
                        }
                        break;
                    }

                    // A required value of 0 marks the top level: exp is zeroed and no entry is
                    // recorded for that level.
                    if (userLevelData.RequiredUserExpValue == 0)   // 만땅 레벨.
                    {
                        UserExp = 0;
                        break;
                    }

                    CalculateExpResult expResult = new CalculateExpResult();
                    // Only the starting level shows the exp already held; levels reached during
                    // this call start from 0.
                    if (UserNextLevel == UserData.instance.User.Level)
                    {
                        expResult._StartExp = UserData.instance.User.Data.exp;
                    }
                    else
                    {
                        expResult._StartExp = 0;
                    }
                    expResult._TotalExp = userLevelData.RequiredUserExpValue;
                    dicCalculateExpResult.Add(UserNextLevel, expResult);

                    // Example: at level 3 with 40 exp, a gain of 100 where level 3 needs 100 and
                    // level 4 needs 200. Entry 3 gets start 40 and total 100, and 140 covers it,
                    // leaving level 4 with 40 exp. Entry 4 is added with total 200, 40 falls
                    // short, and the loop stops at Level 4 with Exp 40.
                    if (UserExp >= userLevelData.RequiredUserExpValue)
                    {
                        UserNextLevel = UserNextLevel + 1;
                        UserExp -= userLevelData.RequiredUserExpValue;
                        userLevelData = Singleton<TableManager>.instance.userLevelTable.Find(UserNextLevel);
                        iResultExp = iResultExp + userLevelData.RequiredUserExpValue;
                    }
                    else
                    {
                        if (UserNextLevel == UserData.instance.User.Level)
                        {
                            iResultExp = iResultExp + addExp;
                        }
                        else
                        {
                            iResultExp = iResultExp + UserExp;
                        }
                        break;
                    }
                }
            }

            UserData.instance.User.Level = UserNextLevel;
            UserData.instance.User.Exp = UserExp;

            return iResultExp;
        }

        /// <summary>
        /// Adds exp to the selected gunship but never levels it up. The total is capped at the
        /// current level's requirement, and a requirement of 0 forces it to 0. Example: 450 held
        /// plus 100 against a requirement of 500 stores 500.
        /// </summary>
        public void CaculateUnitExp(int addExp)
        {
            PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(UserData.instance.curSelectGunship);
            if (playerUnitData != null)
            {
                UnitElem pUnitElem = UserData.instance.Unit.Find(UserData.instance.curSelectGunship);

                if (pUnitElem != null)
                {
                    int UnitExp = pUnitElem.PlayerUnitExpValue + addExp;

                    PlayerUnitLevelData unitLevelData = null;
                    // MyUnitLevel indexes the level-group list directly, so it must be a valid
                    // position in PlayerUnitLevelGroupIndexs.
                    unitLevelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(playerUnitData.PlayerUnitLevelGroupIndexs[pUnitElem.MyUnitLevel]);

                    if (unitLevelData != null)
                    {
                        if (unitLevelData.RequiredExpValue == 0)
                        {
                            UnitExp = 0;    // 만땅 레벨.
                        }

                        if (UnitExp > unitLevelData.RequiredExpValue)
                        {
                            UnitExp = unitLevelData.RequiredExpValue;
                        }
                        pUnitElem.PlayerUnitExpValue = UnitExp;
                    }
                }
            }
        }

        /// <summary>
        /// 5성 달성 시 지급할 아이템 리스트 리턴
        /// </summary>
        /// <param name="iEpisodeIndex"></param>
        /// <param name="iStageBaseIndex"></param>
        /// <param name="iDifficulty"></param>
        /// <returns></returns>
        public AwardBaseData GetArrayAward(int iEpisodeIndex, int iStageBaseIndex, int iDifficulty)
        {
            // Episode comes first, then stage, as in the other stage lookups; iDifficulty selects
            // the random-award index.
            StageBaseData pData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(iEpisodeIndex, iStageBaseIndex);
            int AwardIndex = pData.ClearRandomAwardIndexList[iDifficulty];
            return Singleton<TableManager>.instance.awardBaseTable.GetAwardBase(AwardIndex);
        }

        /// <summary>
        ///  보상리스트 - 확률 계산.
        /// </summary>
        /// <param name="listCount">보상 개수</param>
        /// <returns></returns>
        /// <param name="awardIndex"></param>
        public List<AwardResultInfo> GetAwardList(int awardIndex, int listCount)
        {
            AwardBaseData pAwardBaseData = Singleton<TableManager>.instance.awardBaseTable.GetAwardBase(awardIndex);
            List<AwardResultInfo> pResultInfo = new List<AwardResultInfo>();
            for (int i = 0; i < listCount; i++)
            {
                // UnityEngine.Random.Range with ints excludes the upper bound, so rand runs from 1
                // to 9999. DrawValue holds ascending cumulative thresholds, and the first one
                // above rand wins: thresholds 3000, 8000 and 10000 with rand 5000 pick slot 1.
                int rand = Random.Range(1, 10000);
                for (int n = 0; n < pAwardBaseData.DrawValue.Count; n++)
                {
                    // If no threshold exceeds rand, this draw adds nothing, so the list can end up
                    // shorter than listCount.
                    if (pAwardBaseData.DrawValue[n] > rand)
                    {
                        AwardResultInfo info = new AwardResultInfo();
                        info.awardType = pAwardBaseData.AwardType[n];
                        info.awardValue = pAwardBaseData.AwardValue[n];
                        info.AwardValueCount = pAwardBaseData.AwardValueCount[n];
                        pResultInfo.Add(info);
                        break;
                    }
                }
            }

            // The list is replaced, not appended, so AddReward indexes only the latest roll.
            _awardResultList = pResultInfo;
            return pResultInfo;
        }

        /// <summary>
        /// 보상 획득.
        /// </summary>
        /// <param name="selectedIndex"></param>
        public void AddReward(int selectedIndex)
        {
            // selectedIndex must lie inside the latest roll, and the list is left intact
            // afterwards.
            if( _awardResultList.Count == 0)
            {
                return;
            }
            switch ((EItemType)_awardResultList[selectedIndex].awardType)
            {
                // Money types go to CreateMoney with only the count; every other type becomes an
                // item carrying awardValue.
                case EItemType.Gold: case EItemType.Dollar:
                    {
                        ItemManager.instance.CreateMoney((EItemType)_awardResultList[selectedIndex].awardType, _awardResultList[selectedIndex].AwardValueCount);
                        break;
                    }
                default:	// 아이템
                    {
                        ItemManager.instance.CreateItem((EItemType)_awardResultList[selectedIndex].awardType, _awardResultList[selectedIndex].AwardValueCount, 0, 0, _awardResultList[selectedIndex].awardValue, 0);
                        break;
                    }
            }
            // Saves immediately after granting the reward.
            UserData.instance.OnSave();
        }

        public int CaculateResultMoney(int episode, int stage, int difficulty, bool succ)
        {
            int money = 0;
            StageBaseData pData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(episode, stage);

            if (pData != null)
            {
                // The difficulty slot is read even on failure, so difficulty must be a valid index
                // in either case.
                int _awardBaseIndex = pData.ClearFixedAwardIndexList[difficulty];
                if (!succ)
                {
                    _awardBaseIndex = pData.FailureFixedAwardIndex;
                }

                // -1 marks a stage with no award configured for this outcome.
                if(_awardBaseIndex == -1)
                {
                    throw new System.Exception("보상 정보 에러.");
                }

                // The random pick chooses which AwardValueCount slot is paid out.
                int resultValueIndex = Singleton<TableManager>.instance.awardBaseTable.RandomAwardBase(_awardBaseIndex);
                AwardBaseData pAwardBaseData = Singleton<TableManager>.instance.awardBaseTable.GetAwardBase(_awardBaseIndex);

                if(pAwardBaseData != null)
                {
                    money = pAwardBaseData.AwardValueCount[resultValueIndex];
                }
                else
                {
                    throw new System.Exception("보상 정보 에러.");
                }
            }

            // A missing stage row yields 0 rather than an exception.
            return money;
        }
    }
}
