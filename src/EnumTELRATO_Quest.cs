/*
 * Declares mission and quest types, numbered from zero in declaration order, and quest event
 * categories spaced 100 apart.
 */
using UnityEngine;

namespace TELRATO
{
    public enum MissionQuestType
    {
        Mission_NPCDestory = 0,
        Mission_ItemAble,
    }

    public enum QuestType
    {
        Quest_StagePlay = 0,
        Quest_StageClear,
        Quest_MissionComplete,
        Quest_NPCDestroy,

        Quest_PVPPlay,
        Quest_PVPWin,
        Quest_PVPRank,

        Quest_ItemAble,
        Quest_ItemBuy,
        Quest_ItemGet,

        Quest_GunshipUpgrade,
        Quest_GunshipMaster,
        Quest_GunshipGet,
        Quest_ModuleUpgrade,
    }

    public enum QuestEventType
    {
        /// <summary>
        /// There is no zero member, so an unset QuestEventType holds 0, which matches no named
        /// category.
        /// </summary>
        Event_Campaign  = 100,
        Event_PVP       = 200,
        Event_Item      = 300,
        Event_User      = 400,
    }
}
