/*
 * Declares shared enums: item types and effects, map item effects, menu, opening and result step
 * sequences, lobby and module UI tabs, EStrIndex, passive-ability kinds, and EWarningMessage in a
 * separate namespace. EStep, EOpenStep, EResultStep, ELobbyMenu and EModuleUIType use implicit
 * zero-based numbering, so inserting a member shifts every later value. EItemType, EItemEffect,
 * EMapItemEffect and EStrIndex give every member an explicit value. For these, casting to int
 * yields exactly the written number, and reordering the members changes nothing.
 */
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Values are explicit and sparse: 4, 7–10 and other numbers between the listed ones have no
    /// member, so casting such an int gives an unnamed value for which Enum.IsDefined returns
    /// false. Amount is the zero member, so a field left at its default reads as Amount.
    /// </summary>
    public enum EItemType
    {
        Amount        = 0,
        Weapon        = 1,
        Item          = 2,
        Module        = 3,
        Radar         = 5,
        Engine        = 6,
        Gold          = 11,
        Dollar        = 12,
        Star          = 13,
        UpgradeExp    = 21,
        Unit          = 99,
        MapItem       = 101,
        EquipItem     = 201,
    }

    /// <summary>
    /// Starts at 21 with no zero member, so default(EItemEffect) is 0, which is not a named effect;
    /// the range 21–23 does not overlap EMapItemEffect's 111–133.
    /// </summary>
    public enum EItemEffect
    {
        MaxHpUp        = 21,
        TotalAmmoUp    = 22,
        RewardExpUp    = 23,
    }

    /// <summary>
    /// Values step by ten between effect groups (111, 121) and by one inside the dollar group
    /// (131–133); like EItemEffect, this enum has no zero member.
    /// </summary>
    public enum EMapItemEffect
    {
        AttackPowerUp  = 111,
        HpRecovery     = 121,
        AddDollar_1    = 131,
        AddDollar_2    = 132,
        AddDollar_3    = 133,
    }

    /// <summary>
    /// Numbered 0 to 4 in declaration order; inserting a member shifts every later value, wherever
    /// these are stored or compared as ints.
    /// </summary>
    public enum EStep
    {
        menu,
        option,
        control,
        syncdata,
        quit
    }

    /// <summary>
    /// The implicit values run from 0 to 3, so start is also what an unset field holds.
    /// </summary>
    public enum EOpenStep
    {
        start,
        scale,
        slid,
        stop
    }

    /// <summary>
    /// result1 to result3 are 0 to 2, one less than the digit in each name; for example, result2 is
    /// 1.
    /// </summary>
    public enum EResultStep
    {
        result1,
        result2,
        result3
    }

    /// <summary>
    /// campaign is 0 and therefore the default, so an unassigned ELobbyMenu field reads as
    /// campaign.
    /// </summary>
    public enum ELobbyMenu
    {
        campaign,
        pvp,
        hangar,
        profile
    }

    public enum EModuleUIType
    {
        Inventory,
        Enchant,
        Shop
    }

    /// <summary>
    /// Every member has an explicit value and none is zero, so default(EStrIndex) is an unnamed 0.
    /// Several pairs share a value, as noted at those members. Members with equal values compare
    /// equal and cannot both appear as case labels in one switch. Enum.ToString on such a value may
    /// return either name. Declaration order carries no meaning, because each value is written out.
    /// </summary>
    public enum EStrIndex
    {
        /// <summary>
        /// The lobby values mix two ranges: 101012–101017, and 111003 for PvP.
        /// </summary>
        Lobby_Lobby                   = 101012,
        Lobby_Campaign                = 101015,
        Lobby_PvP                     = 111003,
        Lobby_Hangar                  = 101013,
        Lobby_GunshipTree             = 101014,
        Lobby_Option                  = 101016,
        Lobby_Shop                    = 101017,

        /// <summary>
        /// 111006–111010 continue with ETC_111011 and ETC_111012 further down, so 111006–111012 is
        /// contiguous.
        /// </summary>
        Lobby_Profile                 = 111006,
        Lobby_Quest                   = 111007,
        Lobby_Setting                 = 111008,
        Lobby_MailBox                 = 111009,
        Lobby_Event                   = 111010,

        //EpSelect
        ActSelect_Act                 = 103705,
        /// <summary>
        /// Episodes 1 to 3 map to 121001–121003, and the last digit matches the episode number.
        /// </summary>
        EpSelect_Episode1             = 121001,
        EpSelect_Episode2             = 121002,
        EpSelect_Episode3             = 121003,

        EpSelect_MiddleEastAsia       = 122001,
        EpSelect_SouthAmerica         = 122002,
        EpSelect_0                    = 122003,

        /// <summary>
        /// EpSelect_Diff (123001) has the same value as ETC_123001, so the two names denote one
        /// constant.
        /// </summary>
        EpSelect_Diff                 = 123001,
        EpSelect_Lock                 = 103307,
        EpSelect_Cleaer               = 103306,
        /// <summary>
        /// EpSelect_Reward (124001) equals StageSelect_Back just below, so the two compare equal
        /// and the value 124001 converts back to either name.
        /// </summary>
        EpSelect_Reward               = 124001,

        //StageSelect
        StageSelect_Back              = 124001,
        StageSelect_CampaignMode      = 124002,
        StageSelect_StageSelect       = 124003,
        /// <summary>
        /// Stage01 to Stage10 are 125001 to 125010, so stage n is 125000 + n; for example, Stage07
        /// is 125007.
        /// </summary>
        StageSelect_Stage01           = 125001,
        StageSelect_Stage02           = 125002,
        StageSelect_Stage03           = 125003,
        StageSelect_Stage04           = 125004,
        StageSelect_Stage05           = 125005,
        StageSelect_Stage06           = 125006,
        StageSelect_Stage07           = 125007,
        StageSelect_Stage08           = 125008,
        StageSelect_Stage09           = 125009,
        StageSelect_Stage10           = 125010,
        StageSelect_Complete          = 127001,
        StageSelect_Lock              = 127002,

        //Briefing
        Briefing_Back                 = 128001,
        Briefing_CampaignMode         = 128002,
        Briefing_MissionBriefing      = 128003,
        Briefing_0                    = 129001,
        Briefing_Difficulty           = 129002,
        Briefing_Rewards              = 129003,
        Briefing_Mission              = 129004,
        Briefing_Next                 = 129005,
        /// <summary>
        /// 103302–103304 sit in the same 1033xx range as EpSelect_Cleaer (103306), EpSelect_Lock
        /// (103307), Campaign_StageButton (103305) and Campaign_EpisodeButton (103301), without
        /// colliding with them.
        /// </summary>
        Briefing_Normal               = 103302,
        Briefing_Difficult            = 103303,
        Briefing_VeryDifficult        = 103304,
        /// <summary>
        /// This member has the same value as Briefing_Normal (103302), so it is one constant under
        /// two names, and a switch may list only one of them.
        /// </summary>
        NormalDifficulty_Easy         = 103302,

        /// <summary>
        /// Main, Sub0 and Sub1 take 129009–129011, which leaves 129006–129008 unnamed after
        /// Briefing_Next (129005).
        /// </summary>
        Briefing_Main                 = 129009,
        Briefing_Sub0                 = 129010,
        Briefing_Sub1                 = 129011,

        /// <summary>
        /// MissionTarget1 to MissionTarget6 map to 20001–20006, so target n is 20000 + n.
        /// </summary>
        Briefing_MissionTarget1       = 20001,
        Briefing_MissionTarget2       = 20002,
        Briefing_MissionTarget3       = 20003,
        Briefing_MissionTarget4       = 20004,
        Briefing_MissionTarget5       = 20005,
        Briefing_MissionTarget6       = 20006,

        //GunshipSelect
        GunshipSelect_Back            = 150001,
        /// <summary>
        /// The GunshipSelect values split into two ranges: 150001–150003, which includes
        /// GunshipSelect_Back, and 151001–151004.
        /// </summary>
        GunshipSelect_CampaignMode    = 150002,
        GunshipSelect_GunshipSelect   = 150003,
        GunshipSelect_HP              = 151001,
        GunshipSelect_Armor           = 151002,
        GunshipSelect_Speed           = 151003,
        GunshipSelect_GameStart       = 151004,

        //Loading
        Loading_Tip_Page_1            = 80001,
        /// <summary>
        /// Loading_Tip_Page_1 through Loading_ToolTip20 run from 80001 to 80020 without gaps, so
        /// tooltip n is 80000 + n; Loading_Tip follows at 80021.
        /// </summary>
        Loading_ToolTip2              = 80002,
        Loading_ToolTip3              = 80003,
        Loading_ToolTip4              = 80004,
        Loading_ToolTip5              = 80005,
        Loading_ToolTip6              = 80006,
        Loading_ToolTip7              = 80007,
        Loading_ToolTip8              = 80008,
        Loading_ToolTip9              = 80009,
        Loading_ToolTip10             = 80010,
        Loading_ToolTip11             = 80011,
        Loading_ToolTip12             = 80012,
        Loading_ToolTip13             = 80013,
        Loading_ToolTip14             = 80014,
        Loading_ToolTip15             = 80015,
        Loading_ToolTip16             = 80016,
        Loading_ToolTip17             = 80017,
        Loading_ToolTip18             = 80018,
        Loading_ToolTip19             = 80019,
        Loading_ToolTip20             = 80020,
        Loading_Tip                   = 80021,

        //BattleNotify
        Battle_BattleNotify1          = 300001,
        /// <summary>
        /// The battle members fill 300001–300012 except 300007 and 300008, which Result_StageEnd
        /// and Result_GameEnd take further down.
        /// </summary>
        Battle_BattleNotify2          = 300002,
        Battle_BattleNotify3          = 300003,

        Battle_MissileWarning         = 300004,
        Battle_StageComplete          = 300005,
        Battle_StageFail              = 300006,

        Battle_GunshipTakeOff         = 300009,
        Battle_GunshipHeightUp        = 300010,
        Battle_GunshipHeightDown      = 300011,

        Battle_MoveTarget             = 300012,

        /// <summary>
        /// The Result members from Result_TouchNext to Result_Reward3 run from 302001 to 302011 in
        /// declaration order.
        /// </summary>
        Result_TouchNext              = 302001,
        Result_PlayTime               = 302002,
        Result_DestroyEnemy           = 302003,
        Result_Exp                    = 302004,
        Result_Lv                     = 302005,
        Result_GainDollar             = 302006,
        Result_Cost                   = 302007,
        Result_Result                 = 302008,

        Result_Reward1                = 302009,
        Result_Reward2                = 302010,
        Result_Reward3                = 302011,

        /// <summary>
        /// These two Result members take 300007 and 300008 from the battle range rather than from
        /// the 3020xx range.
        /// </summary>
        Result_StageEnd               = 300007,
        Result_GameEnd                = 300008,

        /// <summary>
        /// 201018 and 201019 lie in the same 2010xx range as the item messages further down
        /// (201002–201007).
        /// </summary>
        Result_DifficultyUnlockTitle  = 201018,
        Result_DifficultyUnlockNoti   = 201019,

        //Puase
        Pause_General                 = 301001,
        /// <summary>
        /// The Pause members cover 301001–301014 contiguously, in declaration order.
        /// </summary>
        Pause_Control                 = 301002,
        Pause_BattleEnd               = 301003,
        Pause_Pause                   = 301004,
        Pause_Sound                   = 301005,
        Pause_Music                   = 301006,
        Pause_Vibration               = 301007,

        Pause_ControlMethod           = 301008,
        Pause_HorizontalReception     = 301009,
        Pause_VerticalReception       = 301010,
        Pause_Inversion               = 301011,

        Pause_BattleEndNotify         = 301012,
        Pause_Yes                     = 301013,
        Pause_No                      = 301014,

        //Dialog
        Dialogue_IntroText1           = 311001,
        /// <summary>
        /// IntroText1 to IntroText7 are 311001–311007, and BattleMessage1 to BattleMessage8 are
        /// 312001–312008, so text n is its group's base plus n.
        /// </summary>
        Dialogue_IntroText2           = 311002,
        Dialogue_IntroText3           = 311003,
        Dialogue_IntroText4           = 311004,
        Dialogue_IntroText5           = 311005,
        Dialogue_IntroText6           = 311006,
        Dialogue_IntroText7           = 311007,

        //Dialog Battle
        Dialogue_BattleMessage1       = 312001,
        Dialogue_BattleMessage2       = 312002,
        Dialogue_BattleMessage3       = 312003,
        Dialogue_BattleMessage4       = 312004,
        Dialogue_BattleMessage5       = 312005,
        Dialogue_BattleMessage6       = 312006,
        Dialogue_BattleMessage7       = 312007,
        Dialogue_BattleMessage8       = 312008,

        //Popup
        Popup_GunshipBuy              = 11001,
        /// <summary>
        /// The popup values are 11001–11005, then 11009. No member here uses 11006, and 11007 and
        /// 11008 belong to ToolTip_Dollar and Error_Message2.
        /// </summary>
        Popup_GunshipReqBuy           = 11002,
        Popup_ShortGold               = 11003,
        Popup_OK                      = 11004,
        Popup_Cancle                  = 11005,
        /// <summary>
        /// Popup_ChangeLanguage (11009) has the same value as Error_Message3, so the two are
        /// interchangeable constants, and converting 11009 to a name may give either.
        /// </summary>
        Popup_ChangeLanguage          = 11009,

        /// <summary>
        /// 13003 groups with GunshipBuy_GunghipBuy (13001) and GunshipBuy_GunshipGetComplete
        /// (13002) rather than with the 110xx popups.
        /// </summary>
        Popup_ShortDollar = 13003,
        ToolTip_Dollar = 11007,

        Error_Message2 = 11008,
        Error_Message3                = 11009,

        //GunshipTree
        GunshipTree_Back              = 170001,
        GunshipTree_GunshipTree       = 170002,
        GunshipTree_0                 = 170003,
        GunshipTree_Have              = 171001,
        GunshipTree_EnableBuy         = 171002,
        GunshipTree_DisableBuy        = 171003,
        GunshipTree_Event             = 171004,
        /// <summary>
        /// Scout to SuperUtility take 71001–71005, a five-digit range separate from the 1700xx and
        /// 1710xx tree values.
        /// </summary>
        GunshipTree_Scout             = 71001,
        GunshipTree_ScoutAttack       = 71002,
        GunshipTree_Attack            = 71003,
        GunshipTree_Utility           = 71004,
        GunshipTree_SuperUtility      = 71005,
        GunshipTree_Tier              = 102101,

        //GunshipBuy
        GunshipBuy_Back               = 180001,
        GunshipBuy_GunshipTree        = 180002,
        GunshipBuy_GunghipBuy         = 13001,
        GunshipBuy_HP                 = 181001,
        GunshipBuy_Armor              = 181002,
        GunshipBuy_Speed              = 181003,
        GunshipBuy_Parther            = 181004,
        GunshipBuy_SpecialWeapon      = 181005,
        GunshipBuy_Weapon             = 181006,
        GunshipBuy_Buy                = 102107,
        GunshipBuy_Have               = 102109,
        GunshipBuy_DisableBuy         = 102108,
        GunshipBuy_GunshipGetComplete = 13002,
        GunshipBuy_UnlockFullGame     = 102110,

        /// <summary>
        /// The Model, Name and Caption groups list the same seventeen two-digit suffixes (12,
        /// 22–24, 32–34, 41–45, 51–55) at bases 40000, 50000 and 60000. The three members for one
        /// suffix therefore differ by exactly 10000; for example, 40034, 50034 and 60034.
        /// </summary>
        GunshipModel12                = 40012,
        GunshipModel22                = 40022,
        GunshipModel23                = 40023,
        GunshipModel24                = 40024,
        GunshipModel32                = 40032,
        GunshipModel33                = 40033,
        GunshipModel34                = 40034,
        GunshipModel41                = 40041,
        GunshipModel42                = 40042,
        GunshipModel43                = 40043,
        GunshipModel44                = 40044,
        GunshipModel45                = 40045,
        GunshipModel51                = 40051,
        GunshipModel52                = 40052,
        GunshipModel53                = 40053,
        GunshipModel54                = 40054,
        GunshipModel55                = 40055,

        GunshipName12                 = 50012,
        GunshipName22                 = 50022,
        GunshipName23                 = 50023,
        GunshipName24                 = 50024,
        GunshipName32                 = 50032,
        GunshipName33                 = 50033,
        GunshipName34                 = 50034,
        GunshipName41                 = 50041,
        GunshipName42                 = 50042,
        GunshipName43                 = 50043,
        GunshipName44                 = 50044,
        GunshipName45                 = 50045,
        GunshipName51                 = 50051,
        GunshipName52                 = 50052,
        GunshipName53                 = 50053,
        GunshipName54                 = 50054,
        GunshipName55                 = 50055,

        GunshipCaption12              = 60012,
        GunshipCaption22              = 60022,
        GunshipCaption23              = 60023,
        GunshipCaption24              = 60024,
        GunshipCaption32              = 60032,
        GunshipCaption33              = 60033,
        GunshipCaption34              = 60034,
        GunshipCaption41              = 60041,
        GunshipCaption42              = 60042,
        GunshipCaption43              = 60043,
        GunshipCaption44              = 60044,
        GunshipCaption45              = 60045,
        GunshipCaption51              = 60051,
        GunshipCaption52              = 60052,
        GunshipCaption53              = 60053,
        GunshipCaption54              = 60054,
        GunshipCaption55              = 60055,

        //Hangar
        Hangar_Back                   = 190001,
        Hangar_Main                   = 190002,
        Hangar_Sub                    = 190003,
        Hangar_HP                     = 191001,
        Hangar_Armor                  = 191002,
        Hangar_Speed                  = 191003,
        Hangar_Module                 = 191004,
        Hangar_SpecialEquip           = 191005,
        Hangar_Weapon                 = 191006,
        Hangar_SelectButton           = 191007,
        /// <summary>
        /// LevelUp and Upgrade use 104305 and 104306, outside the 19xxxx hangar ranges.
        /// </summary>
        Hangar_LevelUp                = 104305,
        Hangar_Upgrade                = 104306,

        Hangar_Parts_Back             = 192001,
        Hangar_Parts_Main             = 192002,
        Hangar_Parts_Sub              = 192003,
        Hangar_Tab_Engine             = 193001,
        Hangar_Tab_Radar              = 193002,
        /// <summary>
        /// Weapon1 to Weapon5 are 193003–193007, so weapon n is 193002 + n; for example, Weapon4 is
        /// 193006.
        /// </summary>
        Hangar_Tab_Weapon1            = 193003,
        Hangar_Tab_Weapon2            = 193004,
        Hangar_Tab_Weapon3            = 193005,
        Hangar_Tab_Weapon4            = 193006,
        Hangar_Tab_Weapon5            = 193007,
        Hangar_Tab_Module             = 193008,
        Hangar_Tab_Item               = 193009,

        /// <summary>
        /// The tab and parts values continue contiguously through these members, so 193001–193014
        /// has no gaps.
        /// </summary>
        Hangar_Parts_Parther          = 193010,
        Hangar_Parts_SpWeapon         = 193011,
        Hangar_Parts_Weapon           = 193012,
        Hangar_Parts_Buy              = 193013, //Hangar_Parts_PopUp (Buy_SpWeapon)
        Hangar_Parts_Equip            = 193014, //Hangar_Parts_PopUp (EquipComplete)

        Hangar_EquipComplete         = 12003,    //Hangar_Parts_PopUp (EquipComplete)
        Hangar_Equip                 = 104202,
        Hangar_Select                = 104203,

        //Module
        Module_Main                   = 194001,

        /// <summary>
        /// The module message values are scattered between 11012 and 11044, plus 104312, so a new
        /// value has to be checked against the other 110xx members in this enum.
        /// </summary>
        Module_UnEquip_No_Buff              =     11041,  // 장착된 상태로 구매 시
        Module_Sell_Question                =     11018,  // 판매하시겠습니까?
        Module_Equiped_Cant_Sell            =     11017,  // 장착된 아이템은 판매할 수 없습니다
        /// <summary>
        /// Module_Sell_Cant_Offline (11031) equals ETC_11031 further down, so both names denote one
        /// value.
        /// </summary>
        Module_Sell_Cant_Offline            =     11031,  // 오프라인에서는 판매할 수 없습니다.
        Module_Equiped_Cant_Enchant         =     11040,  // 장착된 아이템은 강화할 수 없습니다
        Module_Enchant_Question             =     11022,  // 강화하시겠습니까?
        Module_EnchantSlot_Cant_More_Regist =     11021,  // 슬롯을 모두 강화했습니다.
        Module_Enchant_Cant_OffLine         =     11043,  // 오프라인에서는 강화할 수 없습니다.
        Module_Enchant_Upgraded             =     11044,  // 강화하였습니다.
        Module_Enchat_Already_MaxGrade      = 104312,  /* 최고 등급 입니다. */
        Module_Shop_Buy_Question            =     11024,  // 구매하시겠습니까?
        Module_Shop_Not_Enough_Moeny        =     11012,  // 골드가 부족합니다.
        //common
        ETC_1001 = 10001,
        /// <summary>
        /// Together with the preceding member at 10001, this group spans 10001–10006.
        /// </summary>
        ETC_10002                     = 10002,
        ETC_10003                     = 10003,
        ETC_10004                     = 10004,
        ETC_10005                     = 10005,
        ETC_10006                     = 10006,

        ETC_11025                     = 11025,
        ETC_11026                     = 11026,
        ETC_11027                     = 11027,

        /// <summary>
        /// ETC_123001 equals EpSelect_Diff (123001); the two names are the same constant.
        /// </summary>
        ETC_123001                    = 123001,
        /// <summary>
        /// 160004, 160005 and 160007 interleave with the StageLoading members (160001–160003 and
        /// 160006), and together they cover 160001–160007.
        /// </summary>
        ETC_160004                    = 160004,
        ETC_160005                    = 160005,
        ETC_160007                    = 160007,

        ETC_10101                     = 10101,
        ETC_10102                     = 10102,

        ETC_11028                     = 11028,
        ETC_11029                     = 11029,

        /// <summary>
        /// ETC_200001 to ETC_200009 are contiguous, even though 200009 is declared after ETC_11030.
        /// </summary>
        ETC_200001                    = 200001,
        ETC_200002                    = 200002,
        ETC_200003                    = 200003,
        ETC_200004                    = 200004,
        ETC_200005                    = 200005,
        ETC_200006                    = 200006,
        ETC_200007                    = 200007,
        ETC_200008                    = 200008,
        ETC_11030                     = 11030, //ETC_PowerProtection
        ETC_200009                    = 200009,  //ETC_PowerProtection_Chapt
        /// <summary>
        /// This member has the same value as Module_Sell_Cant_Offline, so the two cannot appear as
        /// separate case labels in one switch.
        /// </summary>
        ETC_11031                     = 11031,  //ETC_CantUpgrade_ByLevel
        ETC_111011 = 111011,
        ETC_111012 = 111012,
        /// <summary>
        /// The Campaign values here are 103403–103406 and 103410, plus 104309–104311, next to
        /// Module_Enchat_Already_MaxGrade at 104312.
        /// </summary>
        Campaign_Story = 103403,
        Campaign_Mission = 103404,
        Campaign_Equip = 104309,
        Campaign_Equip_ING = 104310,
        Campaign_No_Use = 104311,
        Campaign_Reward = 103405,
        Campaign_Difficulty = 103406,
        Campaign_EquipItem = 103410,

        //Loading
        StageLoading_State01 = 160001,
        StageLoading_State02 = 160002,
        StageLoading_MissionTitlte = 160003,
        StageLoading_ReadyToStart = 160006,

        //ItemDrop
        ITEM_GET_MESSAGE_HP = 201007,
        /// <summary>
        /// ITEM_GET_MESSAGE_HP is 201007, so these values run downward in declaration order: 201006
        /// here, then 201005.
        /// </summary>
        ITEM_GET_MESSAGE_ATTACK = 201006,
        ITEM_GET_MESSAGE_Dollar = 201005,

        //ItemEquip
        ITEM_EQUIP_MESSAGE_HP = 201002,
        /// <summary>
        /// The equip messages take 201002–201004, just below the get messages, so 201002–201007 is
        /// contiguous across both groups.
        /// </summary>
        ITEM_EQUIP_MESSAGE_Ammo = 201003,
        ITEM_EQUIP_MESSAGE_Reward = 201004,

        /// <summary>
        /// The Lobby members from here on run from 112001 to 112014 contiguously.
        /// </summary>
        Lobby_SubMenuButton                    = 112001,
        Lobby_UserInfo_Lv                      = 112002,
        Lobby_PlayerUnitAbility_HP             = 112003,
        Lobby_PlayerUnitAbility_ARMOR          = 112004,
        Lobby_PlayerUnitAbility_SPEED          = 112005,
        Lobby_MainMenuButton_Hangar            = 112006,
        Lobby_MainMenuButton_PlayerUnitTree    = 112007,
        Lobby_MainMenuButton_Module            = 112008,
        Lobby_MainMenuButton_Campaign          = 112009,
        Lobby_MainMenuButton_PvP               = 112010,
        Lobby_TooltipAmmoCost                  = 112011,
        Lobby_TooltipKind1                     = 112012,
        Lobby_TooltipKind2                     = 112013,
        Lobby_TooltipKind3                     = 112014,

        PlayerUnitTree_BackButton              = 172001,
        PlayerUnitTree_PageTitle               = 172002, // 컬럼 번번짜리 숫자가 다른 이유: StringTable_KR 에서 key 100011까지는 의미있는 값, 1000 단위부터는 씬별 방식 사용 중.

        /// <summary>
        /// PlayerUnitBuy_BackButton is declared first but holds 172016, the highest value in the
        /// group. Together with the PlayerUnitTree members, the 1720xx values cover 172001–172016
        /// without gaps.
        /// </summary>
        PlayerUnitBuy_BackButton               = 172016,
        PlayerUnitBuy_PlayerUnitAbility_HP     = 172003,
        PlayerUnitBuy_PlayerUnitAbitliy_ARMOR  = 172004,
        PlayerUnitBuy_PlayerUnitAbility_SPEED  = 172005,
        PlayerUnitBuy_PurchaseButton_Buy       = 172006,
        PlayerUnitBuy_PurchaseButton_CantBuy   = 172007,
        PlayerUnitBuy_PurchaseButton_Have      = 172008,
        PlayerUnitBuy_PartsTitle_Engine        = 172009,
        PlayerUnitBuy_PartsTitle_Radar         = 172010,
        PlayerUnitBuy_PartsTitle_Weapon01      = 172011,
        PlayerUnitBuy_PartsTitle_Weapon02      = 172012,
        PlayerUnitBuy_PartsTitle_Weapon03      = 172013,
        PlayerUnitBuy_PartsTitle_Weapon04      = 172014,
        PlayerUnitBuy_PartsTitle_Weapon05      = 172015,
        /// <summary>
        /// The Campaign values cover 120001–120006, then 120009 and 120010, so 120007 and 120008
        /// are not assigned here. The stage and episode buttons use 103305 and 103301.
        /// </summary>
        Campaign_BackButton                    = 120001,
        Campaign_PageTitle                     = 120002,
        Campaign_DifficultyButton_NORMAL       = 120003,
        Campaign_DifficultyButton_HARD         = 120004,
        Campaign_DifficultyButton_EXTREME      = 120005,
        Campaign_RewardTitle                   = 120006,
        Campaign_StageButton                   = 103305,
        Campaign_EpisodeButton                 = 103301,
        Campaign_Complete                      = 120009,
        Campaign_StartButton                   = 120010,

    }

    /// <summary>
    /// Once is 1 and Forever is 2 by implicit increment; there is no zero member, so an unset field
    /// holds an unnamed 0.
    /// </summary>
    public enum EPassiveAbilityKind
    {
        Once = 1,
        Forever,
    }
}

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// Declared in TELRATO.Contents.UI, not TELRATO, so code using it needs that namespace imported.
    /// </summary>
    public enum EWarningMessage
    {
        /// <summary>
        /// eHullCritical, eMissileWarning and eOutOfMissionArea are 0, 1 and 2, so eHullCritical is
        /// also the default value.
        /// </summary>
        eHullCritical,
        eMissileWarning,
        eOutOfMissionArea,
    }
}
