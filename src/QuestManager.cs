/*
 * Keeps up to three daily quests and adds one when OnQuest finds the last-add date earlier than
 * the date captured when the manager was created. Each added quest gets an index drawn from the
 * daily group table that is not already in the list. Game events go to SetQuestEvent, which turns
 * the QuestType into a category pair, advances every matching unfinished quest, marks finished
 * ones complete through RewardQuest and saves. Quests of the NPC-destroy or item-able table types
 * are also registered with MissionManager, and mission results return through
 * InsertDailyMissionQuest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// type is not set by the constructor, so it holds the enum's zero value until assigned.
    /// </summary>
    public class DailyQuestMission
    {
        public MissionQuestType type;
        public int questIndex;
        public int objectIndex;
        public int value;

        public DailyQuestMission()
        {
            questIndex = 0;
            objectIndex = 0;
            value = 0;
        }
    }
}

namespace TELRATO
{
    public class QuestManager : Singleton<QuestManager>
    {
        const int QUEST_MAX_COUNT = 3;

        public List<CQuestElem> _questDailyList = new List<CQuestElem>();
        /// <summary>
        /// Starts at DateTime's default (year 1), so the first OnQuest call adds a quest unless
        /// SetLastAddTime has restored a saved date.
        /// </summary>
        DateTime _questDate = new DateTime();
        /// <summary>
        /// Captured once at construction and never refreshed, so "today" stays fixed for this
        /// instance.
        /// </summary>
        DateTime _toDayDate = DateTime.UtcNow;

        public QuestManager()
        {

        }

        public void OnQuest()
        {
            if (_questDailyList.Count >= QUEST_MAX_COUNT)
                return;

            if (_questDate.Year < _toDayDate.Year ||
                _questDate.DayOfYear < _toDayDate.DayOfYear)
            {
                int questIdx = MakeQuest();
                // 0 means MakeQuest found nothing to add; a table entry whose QuestIndex is 0
                // would also be skipped here.
                if (questIdx == 0)
                    return;

                //일반퀘스트 만들기
                CQuestElem newQuest = new CQuestElem();

                newQuest.QuestIndex = questIdx;
                newQuest.QuestValue = 0;
                newQuest.QuestCompleteValue = Singleton<TableManager>.instance.questBaseTable.FindData(questIdx).ValueCount;
                _questDailyList.Add(newQuest);

                CheckMissionQuest(newQuest);

                // Setting the add time to now makes the date check fail on further calls against
                // the same _toDayDate.
                SetLastAddTime(DateTime.UtcNow);

                Singleton<UserData>.instance.OnSave();
            }

        }

        public DateTime GetLastAddTime()
        {
            return _questDate;
        }

        public void SetLastAddTime(DateTime t)
        {
            _questDate = t;
        }

        /// <summary>
        /// Returns 0 when the list already holds as many quests as the base table or the daily
        /// group. The first quest is taken without comparison. A draw with the index of a stored
        /// quest is drawn again.
        /// </summary>
        int MakeQuest()
        {
            int questIdx = 0;
            bool isCheck = true;

            while (isCheck)
            {
                if (_questDailyList.Count >= Singleton<TableManager>.instance.questBaseTable._listQuestBase.Count ||
                    _questDailyList.Count >= Singleton<TableManager>.instance.questDailyGroup.Count)
                    break;

                DailyQuestGroupData dailyQuest =
                    Singleton<TableManager>.instance.questDailyGroup.GetDailyQuestInfo();

                questIdx = dailyQuest.QuestIndex;

                if (_questDailyList.Count == 0)
                {
                    isCheck = false;
                    break;
                }
                // A draw matching any stored quest index sets isCheck again and loops for another
                // draw.
                isCheck = false;
                for (int j = 0; j < _questDailyList.Count; j++)
                {
                    if (_questDailyList[j].QuestIndex == dailyQuest.QuestIndex)
                    {
                        isCheck = true;
                        break;
                    }
                }
            }

            return questIdx;
        }

        /// <summary>
        /// Passes objectIndex as mainValue and value as addValue to SetQuestEvent; mission types
        /// other than these two are ignored.
        /// </summary>
        public void InsertDailyMissionQuest(DailyQuestMission missionQuest)
        {
            if (missionQuest.type == MissionQuestType.Mission_NPCDestory)
            {
                SetQuestEvent(QuestType.Quest_NPCDestroy, missionQuest.objectIndex, 0, missionQuest.value);
            }
            else if(missionQuest.type == MissionQuestType.Mission_ItemAble)
            {
                SetQuestEvent(QuestType.Quest_ItemAble, missionQuest.objectIndex, 0, missionQuest.value);
            }
        }

        /// <summary>
        /// The gunship tier and index are read once and checked against every quest. type1 is the
        /// category (100, 200, 300 or 400) and type2 the position inside it. CheckMissionQuest
        /// reads 100/4 as NPC destroy and 300/1 as item-able, which matches this mapping when
        /// Quest_NPCDestroy is 3 and Quest_ItemAble is 7. A type outside the switch leaves type1
        /// and type2 at 0.
        /// </summary>
        public void SetQuestEvent(QuestType type, int mainValue = 0, int subValue = 0, int addValue = 1)
        {
            int type1 = 0, type2 = 0, iPCClassTier = 0;
            PlayerUnitData unit = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);
            if (unit != null)
                iPCClassTier = unit.UnitTierRank;
            int iPCIndex = Singleton<UserData>.instance.curSelectGunship;

            for (int i = 0; i < _questDailyList.Count; i++)
            {
                QuestBaseData data = Singleton<TableManager>.instance.questBaseTable.FindData(_questDailyList[i].QuestIndex);

                switch (type)
                {
                    case QuestType.Quest_StagePlay:
                    case QuestType.Quest_StageClear:
                    case QuestType.Quest_MissionComplete:
                    case QuestType.Quest_NPCDestroy:
                        {
                            type1 = 100; type2 = ((int)type + 1);
                            break;
                        }
                    case QuestType.Quest_PVPPlay:
                    case QuestType.Quest_PVPWin:
                    case QuestType.Quest_PVPRank:
                        {
                            type1 = 200; type2 = ((int)type - 3);
                            break;
                        }
                    case QuestType.Quest_ItemAble:
                    case QuestType.Quest_ItemBuy:
                    case QuestType.Quest_ItemGet:
                        {
                            type1 = 300; type2 = ((int)type - 6);
                            break;
                        }
                    case QuestType.Quest_GunshipUpgrade:
                    case QuestType.Quest_GunshipMaster:
                    case QuestType.Quest_GunshipGet:
                    case QuestType.Quest_ModuleUpgrade:
                        {
                            type1 = 400; type2 = ((int)type - 9);
                            break;
                        }
                }

                // Each table field equal to 0 matches any value. Progress is added only while
                // below the target, and addValue can overshoot: target 5, value 4, add 3 gives 7,
                // which RewardQuest then clamps to 5.
                if (data.QuestType1 == type1 && data.QuestType2 == type2 &&
                    QuestTypeObjectCheck(data.TypeObject1, mainValue) &&
                    QuestTypeObjectCheck(data.TypeObject2, subValue) &&
                    QuestTypeObjectCheck(data.PCClassTier, iPCClassTier) &&
                    QuestTypeObjectCheck(data.PCIndex, iPCIndex)
                    && _questDailyList[i].QuestValue < _questDailyList[i].QuestCompleteValue)
                {
                    _questDailyList[i].QuestValue += addValue;
                }
            }

            // RewardQuest and the save run even when no quest matched.
            RewardQuest();

            Singleton<UserData>.instance.OnSave();
        }

        private bool QuestTypeObjectCheck(int ObjectType, int value)
        {
            //퀘스트 유형에 대한 필요 정보가 self-data에 없으면
            if (ObjectType == 0)
                return true;

            //typeobject에 self-data의 해당값과 일치하면
            if (ObjectType == value)
                return true;


            return false;
        }

        /// <summary>
        /// Grants nothing by itself: it clamps QuestValue to the target and sets QuestComplete on
        /// quests that have reached it, skipping ones already complete.
        /// </summary>
        public void RewardQuest()
        {
            //보상이 지급되지 않은 항목 중, 완료된것 보상으로 넘기기
            for (int i = 0; i < _questDailyList.Count; i++)
            {
                if (_questDailyList[i].QuestComplete)
                    continue;
                if (_questDailyList[i].QuestCompleteValue <= _questDailyList[i].QuestValue)
                {
                    _questDailyList[i].QuestValue = _questDailyList[i].QuestCompleteValue;
                    _questDailyList[i].QuestComplete = true;
                }
            }
        }

        /// <summary>
        /// Only the two table types register a mission, with objectIndex from TypeObject1 and value
        /// left at 0; other quest types create none.
        /// </summary>
        public void CheckMissionQuest(CQuestElem elem)
        {
            QuestBaseData data = Singleton<TableManager>.instance.questBaseTable.FindData(elem.QuestIndex);
            DailyQuestMission missionQuest = new DailyQuestMission();

            if (data.QuestType1 == 100 && data.QuestType2 == 4)
            {
                missionQuest.type = MissionQuestType.Mission_NPCDestory;
                missionQuest.objectIndex = data.TypeObject1;

                Singleton<MissionManager>.instance.InsertQuestMission(missionQuest);
            }
            else if (data.QuestType1 == 300 && data.QuestType2 == 1)
            {
                missionQuest.type = MissionQuestType.Mission_ItemAble;
                missionQuest.objectIndex = data.TypeObject1;

                Singleton<MissionManager>.instance.InsertQuestMission(missionQuest);
            }
        }
    }
}
