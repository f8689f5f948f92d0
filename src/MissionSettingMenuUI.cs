/*
 * Drives the campaign mission-setting screen for the stage held in CampaignManager. It reads that
 * stage's table row for the selected difficulty and fills the panel with the title, story caption,
 * first mission objective, rewards, equip items, difficulty buttons, stage arrows and
 * start/package buttons. UpdateData is the central refresh. Show runs it and registers it as the
 * callback for inventory additions and for closing the shop and option screens. The difficulty,
 * arrow and page handlers change CampaignManager's stage or difficulty and then call it again.
 * Items switched on through ActiveItem are consumed at game start, the ammo cost is deducted, and
 * the scene changes once the loading effect ends.
 */
using TELRATO.UI;
using UnityEngine;
using System.Collections.Generic;
using TELRATO.Input;
using TELRATO.Scene;
using Linq = System.Linq;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            /// <summary>
            /// 캠페인 미션 정보 - 스토리, 미션, 보상 출력
            /// </summary>
            public class MissionSettingMenuUI : TELRATO.UI.Base<Panel_MissionSettingMenu>
            {
                /// <summary>
                /// Number of equip-item slots. It sizes both _itemList and _activeItem and matches
                /// the three panel equip slots (0 to 2) that UpdateData fills.
                /// </summary>
                private const int MAXITEMCOUNT = 3;
                /// <summary>
                /// Table row for the current episode and stage, cached by UpdateData and read again
                /// at game start and when the loading effect finishes.
                /// </summary>
                private StageBaseData _stageBaseData;

                /// <summary>
                /// 보상 아이템 최대 개수
                /// </summary>
                private int MAX_SHOW_ITEM = 6;
                /// <summary>
                /// Per equip slot, the inventory entries found for that item index. Slot i lines up
                /// with the i-th non-zero entry of the stage's buy-item list, and only element 0 of
                /// each list is read or consumed.
                /// </summary>
                private List<ItemElem>[] _itemList = new List<ItemElem>[MAXITEMCOUNT];
                /// <summary>
                /// Whether the item in the same slot of _itemList is switched on. It is set through
                /// ActiveItem and cleared on Show and on every UpdateData.
                /// </summary>
                private bool[] _activeItem = new bool[MAXITEMCOUNT];

                public MissionSettingMenuUI()
                {
                    panelName = "ui_Panel_MissionSettingMenu";
                    panelVRName = "ui_Panel_MissionSettingMenu_CURVED";
                }

                /// <summary>
                /// 패널 로딩전에 씬에 붙이거나 한번만 실행되어야 할 일들 처리 부분
                /// </summary>
                public override void OnLoadPanel()
                {
                    base.OnLoadPanel();

                    // Each handler is removed before it is added, so loading the panel again keeps
                    // exactly one subscription per event instead of firing twice.
                    _panel._onDifficulty -= SetDifficulty;
                    _panel._onDifficulty += SetDifficulty;
                    _panel._onGameStart -= OnGameStart;
                    _panel._onGameStart += OnGameStart;
                    _panel._setNextStage -= SetNextStage;
                    _panel._setNextStage += SetNextStage;
                    _panel._setPrevStage -= SetPrevStage;
                    _panel._setPrevStage += SetPrevStage;
                    _panel._onBuyAllPackage -= OnBuyAllPackage;
                    _panel._onBuyAllPackage += OnBuyAllPackage;

                    _panel.Init();
                }

                /// <summary>
                /// UI 그리는 함수
                /// </summary>
                public override void Show()
                {
                    base.Show();
                    // With no panel, nothing is drawn and no callbacks are registered.
                    if (_panel == null)
                    {
                        return;
                    }

                    // Clears item selections left from an earlier visit before the data is
                    // reloaded.
                    for(int i = 0; i < _activeItem.Length; ++i)
                    {
                        _activeItem[i] = false;
                    }

                    UpdateData();
                    // These are plain assignments, so UpdateData replaces any other inventory
                    // callback or close action. Hide sets them back to null so the hidden screen
                    // is no longer refreshed.
                    Singleton<InventoryManager>.instance._onAddItem = UpdateData;
                    TSingleton<ContentsManager>.instance._wholeShopUI.SetCloseAction(UpdateData);
                    TSingleton<ContentsManager>.instance._optionUI.SetCloseAction(UpdateData);
                    _panel.GoLastSibling();
                }

                /// <summary>
                /// UI 비활성화됨
                /// </summary>
                public override void Hide()
                {
                    base.Hide();
                    Singleton<InventoryManager>.instance._onAddItem = null;
                    TSingleton<ContentsManager>.instance._wholeShopUI.SetCloseAction(null);
                    TSingleton<ContentsManager>.instance._optionUI.SetCloseAction(null);
                    TSingleton<ContentsManager>.instance._tooltipUI.Hide();

                }
                /// <summary>
                /// DB Data 받아오기
                /// </summary>
                public void UpdateData()
                {
                    // The selection is read from CampaignManager, so callers change episode, stage
                    // or difficulty there first and then call this.
                    int iEpisode = Singleton<CampaignManager>.instance.episode;
                    int iStage = Singleton<CampaignManager>.instance.stage;
                    int iDiff = Singleton<CampaignManager>.instance.difficulty;

                    // The stage type and row are written back to CampaignManager before the panel
                    // check, so that state is current even with no panel loaded. The difficulty
                    // indexes every per-difficulty list of the row, such as StageTypeList,
                    // MissionObjList and BuyItemIndexList.
                    _stageBaseData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(iEpisode, iStage);
                    int type = _stageBaseData.StageTypeList[iDiff];
                    Singleton<CampaignManager>.instance.StageType = (EStageType)type;
                    Singleton<CampaignManager>.instance.stageBaseData = _stageBaseData;

                    if (_panel == null)
                    {
                        return;
                    }

                    _panel.ResetScollMove();

                    _panel.SetTitleData(_stageBaseData, iEpisode, iStage, iDiff);

                    string strStoryTitle = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Story);
                    int iStoryDataIndex = _stageBaseData.DescCaptionIndexList[iDiff];
                    string strStory = Singleton<TableManager>.instance.language.GetLanguage(iStoryDataIndex);
                    _panel.SetStoryData(strStoryTitle, strStory);

                    string strMissionTitle = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Mission);
                    string mission = _stageBaseData.MissionObjList[iDiff];
                    string strMissionContetn = string.Empty;
                    // An empty mission string or a lone ";" means no objective and leaves the text
                    // empty. Otherwise only the first parsed objective index is shown, and an
                    // index missing from the table also leaves it empty.
                    if (mission.Length > 0 && mission != ";")
                    {
                        List<int> missionList = Mission.MissionIndexParse(mission);
                        if (missionList.Count > 0)
                        {
                            MissionObjectiveBaseData missionBaseData = Singleton<TableManager>.instance.missionObjectiveBaseTable.GetMissionObjectiveBaseData(missionList[0]);
                            if (missionBaseData != null)
                            {
                                strMissionContetn = Singleton<TableManager>.instance.language.GetLanguage(missionBaseData.TitleCaptionIndex);
                            }
                        }
                    }
                    _panel.SetMissionData(strMissionTitle, strMissionContetn);

                    // All reward slots are reset first so rewards of a previously shown stage
                    // don't linger.
                    for (int i = 0; i < MAX_SHOW_ITEM; i++)
                    {
                        _panel.SetRewardData(i, EItemType.Amount, 0, 0);
                    }

                    AwardBaseData data = Singleton<RewardManager>.instance.GetArrayAward(iEpisode, iStage, iDiff);
                    _panel.SetRewardText(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Reward));
                    int money = Singleton<RewardManager>.instance.CaculateResultMoney(iEpisode, iStage, iDiff, true);
                    // Slot 0 always holds the money reward. Award entries follow from slot 1, so
                    // award entry i goes to slot i + 1.
                    _panel.SetRewardData(0, EItemType.Dollar, 0, money);

                    for (int i = 0; i < data.DrawValue.Count; i++)
                    {
                        _panel.SetRewardData(i + 1, (EItemType)data.AwardType[i], data.AwardValue[i], data.AwardValueCount[i]);
                    }

                    int iOpenDiff = 0;
                    iOpenDiff = Singleton<UserData>.instance.Stage.OpenDifficulty(iEpisode, iStage);
                    // The panel gets both the selected difficulty and the highest difficulty the
                    // user has opened for this stage to set up its difficulty buttons.
                    _panel.SetDifficultyData(iDiff, iOpenDiff);
                    
                    // Drops the item lookups of the previous stage so unused slots stay null,
                    // which OnGameStartCommon and ActiveItem skip.
                    for(int i = 0; i < MAXITEMCOUNT; ++i)
                    {
                        _itemList[i] = null;
                    }

                    List<int> items = _stageBaseData.BuyItemIndexList[iDiff];
                    int itemCount = items.Count;

                    int index = 0;
                    // Entries equal to 0 are skipped and the rest are packed to the front. A buy
                    // list [0, 12, 0, 7] puts item 12's entries in _itemList[0] and item 7's in
                    // _itemList[1].
                    for (int i = 0; i < itemCount; ++i)
                    {
                        if (items[i] == 0)
                            continue;

                        _itemList[index] = Singleton<InventoryManager>.instance.FindItemOfIndex<ItemElem>(EItemType.EquipItem, items[i]);
                        ++index;
                    }

                    // Blanks all three equip slots before the used ones are filled.
                    _panel.SetEquipItemData(0, 0, string.Empty, 0, 0, null);
                    _panel.SetEquipItemData(1, 0, string.Empty, 0, 0, null);
                    _panel.SetEquipItemData(2, 0, string.Empty, 0, 0, null);

                    _panel.SetEquipItemText(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_EquipItem));

                    // 개발상황에 따라 아이템은 3가지만 나와야함
                    int itemIndex = 0;
                    // Uses the same skip-zero packing as the loop above, so panel slot itemIndex
                    // shows the item whose entries sit in _itemList[itemIndex]. Each slot gets its
                    // localized name, owned count, icon and MoveShop as its action.
                    for (int i = 0; i < itemCount; i++)
                    {
                        int itemIconIndex = items[i];
                        if (itemIconIndex == 0)
                            continue;

                        string itemName = Singleton<TableManager>.instance.language.GetLanguage(Singleton<TableManager>.instance.itemBaseTable.Find(itemIconIndex).ItemNameStringIndex);

                        int itemCount2 = Singleton<InventoryManager>.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, itemIconIndex);

                        _panel.SetEquipItemData(itemIndex, itemIconIndex, itemName, itemCount2, Singleton<TableManager>.instance.itemBaseTable.Find(itemIconIndex).FE_Icon, MoveShop);

                        itemIndex++;
                    }

                    // Selections are cleared again after each refresh, so changing difficulty or
                    // stage switches off every toggled item.
                    for(int i = 0, max = _activeItem.Length; i < max; ++i)
                    {
                        _activeItem[i] = false;
                    }

                    // The start button depends on whether AmmoCostCalculator allows entering a
                    // stage of this type.
                    EStageType stageType = (EStageType)_stageBaseData.StageTypeList[Singleton<CampaignManager>.instance.difficulty];
                    _panel.SetButton(Singleton<AmmoCostCalculator>.instance.IsEnterAble(stageType));

                    //좌우 화살표
                    if (Singleton<CampaignManager>.instance.stage - 1 < 1)
                    {
                        // The left arrow is hidden on stage 1 because there is no earlier stage.
                        _panel.SetActiveLeftButton(false);
                    }
                    else
                    {
                        _panel.SetActiveLeftButton(true);
                    }
                    
                    // The right arrow shows only below stage 10 and only when the user has stage
                    // info for the next stage at this difficulty. On stage 4 with no record of
                    // stage 5, it is hidden.
                    bool endStage = false;
                    StageElement nextInfo = Singleton<UserData>.instance.Stage.GetStageInfo(Singleton<CampaignManager>.instance.episode,
                    Singleton<CampaignManager>.instance.stage + 1,
                    Singleton<CampaignManager>.instance.difficulty);

                    if (nextInfo == null)
                    {
                        endStage = true;
                    }

                    if (Singleton<CampaignManager>.instance.stage >= 10)
                    {
                        _panel.SetACtiveRightButton(false);
                    }
                    else
                    {
                        _panel.SetACtiveRightButton(!endStage); 
                    }
                    //------- 구매하기 버튼 상태 변경 체크
                    CheckPurchaseUI();
                }

                /// <summary>
                /// 스테이지 라인업 패키지 구매버튼 상태 세팅
                /// </summary>
                public void CheckPurchaseUI()
                {
                    if (!IsLoaded()) { return; }

                    int stage = Singleton<CampaignManager>.instance.stage;
                    bool hasPackage = Singleton<IAPManager>.instance.HasProduct();

                    // Without the package product, stages 1 to 3 stay playable. Stage 3 gives
                    // hasPackage = true and shows start, while stage 4 hides start and shows the
                    // package button. With the product owned, start shows on every stage.
                    if (!hasPackage)
                    {
                        hasPackage = stage < 4;
                    }

                    _panel.SetActivePackageButton(!hasPackage);
                    _panel.SetActiveStartButton(hasPackage);
                }

                /// <summary>
                /// Action given to every equip slot. It logs the screen and opens the whole shop,
                /// whose close action set in Show refreshes this screen.
                /// </summary>
                public void MoveShop()
                {
                    AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Campaign_StageSelection_Shop);
                    TSingleton<ContentsManager>.instance._wholeShopUI.Show();
                }

                public void SetDifficulty(int diff, bool isCheck)
                {
                    // An unchecked event is ignored. Only a checked one stores the difficulty and
                    // refreshes.
                    if (isCheck)
                    {
                        Singleton<CampaignManager>.instance.difficulty = diff;
                        UpdateData();

                    }
                }

                public void SetNextStage()
                {
                    // Moves forward but stays within stage 10: from 10 it becomes 11, is set back
                    // and returns without a refresh. A move to a stage with no user stage info at
                    // this difficulty is also undone, so the selection only lands on recorded
                    // stages.
                    Singleton<CampaignManager>.instance.stage++;
                    if (Singleton<CampaignManager>.instance.stage > 10)
                    {
                        Singleton<CampaignManager>.instance.stage = 10;
                        return;
                    }

                    bool endStage = false;
                    StageElement nextInfo = Singleton<UserData>.instance.Stage.GetStageInfo(Singleton<CampaignManager>.instance.episode,
                    Singleton<CampaignManager>.instance.stage,
                    Singleton<CampaignManager>.instance.difficulty);

                    if (nextInfo == null)
                    {
                        endStage = true;
                    }

                    if(endStage)
                    {
                        Singleton<CampaignManager>.instance.stage--;
                        return;
                    }

                    UpdateData();
                }

                public void SetPrevStage()
                {
                    // Below stage 1 the value is clamped back to 1 and the method returns without
                    // a refresh.
                    Singleton<CampaignManager>.instance.stage--;
                    if (Singleton<CampaignManager>.instance.stage < 1)
                    {
                        Singleton<CampaignManager>.instance.stage = 1;
                        return;
                    }

                    UpdateData();
                }

                /// <summary>
                /// Opens the purchase screen in purchase mode with its notice part hidden.
                /// </summary>
                private void OnBuyAllPackage()
                {
                    TSingleton<ContentsManager>.instance._purchaseUI.Show();
                    TSingleton<ContentsManager>.instance._purchaseUI.SetActivePurchaseUI(true);
                    TSingleton<ContentsManager>.instance._purchaseUI.SetActiveNoticeUI(false);
                }

                /// <summary>
                /// Common start steps run first. The loading effect then calls OnEffectComplete,
                /// which may play the stage's pre-play cutscene.
                /// </summary>
                public void OnGameStart()
                {
                    OnGameStartCommon();
                    TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(OnEffectComplete, true);
                }

                /// <summary>
                /// Same start steps, but the effect callback goes straight to campaign play after
                /// making the Default and Top layers visible.
                /// </summary>
                public void OnGameStartWithoutCutscene()
                {
                    OnGameStartCommon();
                    TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(OnEffectCompleteWithoutCutscene, true);
                }

                private void OnGameStartCommon()
                {
                    // Clears the active-item list. Then, for each switched-on slot with at least
                    // one entry, it uses the first inventory entry and records its item index in
                    // CampaignManager.
                    Singleton<CampaignManager>.instance._activeItemIndex.Clear();
                    for (int i = 0; i < MAXITEMCOUNT; ++i)
                    {
                        if (_activeItem[i] && _itemList[i] != null && _itemList[i].Count > 0)
                        {
                            Singleton<InventoryManager>.instance.UseItem(_itemList[i][0]);
                            Singleton<CampaignManager>.instance._activeItemIndex.Add(_itemList[i][0].ItemIndex);
                        }
                    }

                    // Items are already consumed above even when the stage row is missing. Without
                    // the row, the save, cost and hide steps are skipped.
                    if (_stageBaseData == null) { return; }

                    // Stores the gunship, episode and difficulty of this launch and saves user
                    // data.
                    Singleton<UserData>.instance.User.Data.lastPlayUnitIndex = Singleton<UserData>.instance.curSelectGunship;
                    Singleton<UserData>.instance.User.Data.lastPlayEpisode = Singleton<CampaignManager>.instance.episode;
                    Singleton<UserData>.instance.User.Data.lastPlayDifficulty = Singleton<CampaignManager>.instance.difficulty;
                    Singleton<UserData>.instance.OnSave();

                    EStageType stageType = (EStageType)_stageBaseData.StageTypeList[Singleton<CampaignManager>.instance.difficulty];
                    
                    // The ammo cost for the stage type is kept in CampaignManager and taken from
                    // the player's dollars.
                    Singleton<CampaignManager>.instance._AmmoCost = Singleton<AmmoCostCalculator>.instance.GetCost(stageType);
                    Singleton<InventoryManager>.instance.RemoveMoney(EItemType.Dollar, Singleton<CampaignManager>.instance._AmmoCost);

                    TSingleton<ContentsManager>.instance._missionSettingMenuUI.Hide();
                }

                /// <summary>
                /// Matches by item index, not by slot: every slot whose first entry has itemIndex
                /// gets the flag, and empty slots are skipped.
                /// </summary>
                public void ActiveItem(int itemIndex, bool isOn)
                {
                    for(int i = 0; i < MAXITEMCOUNT; ++i)
                    {
                        if (_itemList[i] == null || _itemList[i].Count == 0)
                            continue;

                        if(_itemList[i][0].ItemIndex == itemIndex)
                        {
                            _activeItem[i] = isOn;
                        }
                    }
                }

                private void OnEffectCompleteWithoutCutscene()
                {
                    UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");
                    UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");

                    Singleton<IXRENIXSceneManager>.instance.ChangeScene(EType.CampaignPlay, true, null);
                }

                public void OnEffectComplete()
                {
                    // With a pre-play cutscene path, the stage scene for the current difficulty is
                    // stored in the scene manager's _keepScene and the cutscene loads first.
                    // Without one, campaign play loads directly.
                    if (!string.IsNullOrEmpty(_stageBaseData.CutScenePathPrePlay))
                    {
                        Singleton<IXRENIXSceneManager>.instance._keepScene = _stageBaseData.ScenePathList[Singleton<CampaignManager>.instance.difficulty];
                        Singleton<IXRENIXSceneManager>.instance.ChangeScene(EType.Cutscene, true, _stageBaseData.CutScenePathPrePlay);
                    }
                    else
                    {
                        Singleton<IXRENIXSceneManager>.instance.ChangeScene(EType.CampaignPlay, true, null);
                    }
                }

                public override void OnLast()
                {
                    base.OnLast();
                    TSingleton<CommandManager>.instance.UIInput(false, true, false);
                }

                public override bool OnBack()
                {
                    base.OnBack();
                    TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.campaignStage);
                    return false;
                }

                public override bool OnPageUp()
                {
                    // Page up moves one stage forward and page down one stage back, before the
                    // base handler runs and supplies the return value.
                    OnChangeStage(1);

                    return base.OnPageUp();
                }
                
                public override  bool OnPageDown()
                {
                    OnChangeStage(-1);

                    return base.OnPageDown();
                }

                /// <summary>
                /// A vertical slide scrolls the panel and returns true without calling the base
                /// handler.
                /// </summary>
                public override bool OnPageSlideY(float intensity)
                {
                     _panel.MoveScrollUI(intensity);
                     return true;
                }
                private void OnChangeStage(int moveIndex)
                {
                    // Applies the move, then undoes it when the user has no stage info for the new
                    // stage at this difficulty. A stage below 1 that does have info is clamped to
                    // 1. Unlike SetNextStage and SetPrevStage, this refreshes in every case, so a
                    // refused move redraws the same stage.
                    Singleton<CampaignManager>.instance.stage += moveIndex;

                    StageElement stageInfo = Singleton<UserData>.instance.Stage.GetStageInfo(Singleton<CampaignManager>.instance.episode, Singleton<CampaignManager>.instance.stage, Singleton<CampaignManager>.instance.difficulty);

                    if (stageInfo == null)
                    {
                        Singleton<CampaignManager>.instance.stage -= moveIndex;
                    }
                    else if (Singleton<CampaignManager>.instance.stage < 1)
                    {
                        Singleton<CampaignManager>.instance.stage = 1;
                    }

                    UpdateData();
                }
                
                
            }
        }
    }
}
