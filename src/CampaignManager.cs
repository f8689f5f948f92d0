/*
 * Holds the current campaign position (act, episode, stage, difficulty) as a singleton and drives
 * a stage from selection through scene load, mission tracking and end-of-stage rewards. On Awake
 * it builds EpisodeInfo objects from the episode table. SetEpisodeStageDifficulty then resolves
 * the per-stage info and table rows that LoadStageScene, InitStage and StageEnd read. StageEnd is
 * guarded by _bProcessedResult until InitStage calls ResetStageData. It computes experience and
 * money through RewardManager, logs analytics, fills the platform's result UI, records clears in
 * UserData and saves. IsReplay later consumes the choice stored by ProcessStageEndInput and the
 * next stage captured at clear time, while coroutines spawn or enable units with a delay between
 * each.
 */
#define ON_ANALYSIS // 이 선언이 있을 경우만 Analysis 적용 (안드로이드와 iOS 용)
#define LOG_CRITICAL
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;
using ParadoxNotion.Services;


namespace TELRATO
{
  /// <summary>
  /// Reached through Singleton&lt;CampaignManager&gt;.instance; the protected constructor keeps
  /// outside code from creating its own instance with new.
  /// </summary>
  public class CampaignManager : Singleton<CampaignManager>
  {
    // Service 관련
    protected bool _bProcessedResult = false;

    /// <summary>
    /// Episode state keyed by EpisodeIndex and filled once in Awake from the episode table; lookups
    /// go through GetEpisodeInfo, which returns null for unknown keys.
    /// </summary>
    public Dictionary<int, EpisodeInfo> _dicEpisodeInfo = new Dictionary<int, EpisodeInfo>();
    public int _iExperience = 0;
    public int _iClearPoint = 0;
    public System.Int64 _iDollar = 0;
    public System.Int64 _iGold = 0;
    public int _AmmoCost = 0;

    /// <summary>
    /// Current campaign position. Episode and stage start at 1. Difficulty is used directly as an
    /// index into the per-stage ScenePathList, DifficultyIndexList and MissionObjList, so it counts
    /// from 0. IsReplay overwrites all four with the next stage after a clear.
    /// </summary>
    public int act = 1;
    public int episode = 1;
    public int stage = 1;
    public int difficulty = 0;
    /// <summary>
    /// Special stages skip helicopter experience in StageEnd and report zero helicopter levels and
    /// zero required experience.
    /// </summary>
    public EStageType StageType = EStageType.Normal;

    /// <summary>
    /// Copies of episode, stage and difficulty taken in InitStage, so they keep the values the
    /// stage was started with even after IsReplay moves the main fields on.
    /// </summary>
    public int reStartEpi = 1;
    public int reStartStage = 1;
    public int reStartdiff = 0;


    /// <summary>
    /// Scroll positions for the selection lists; Awake derives them from episode and stage.
    /// </summary>
    public float _scrollEpisodePosition = 0.0f;
    public float _scrollStagePosition = 0.0f;

    /// <summary>
    /// Resolved by SetEpisodeStageDifficulty from the current episode, stage and difficulty; the
    /// three Info objects come from _dicEpisodeInfo, the Data objects from TableManager tables.
    /// </summary>
    public EpisodeInfo _episodeInfo = null;
    public StageInfo _stageInfo = null;
    public DifficultyInfo _difficultyInfo = null;
    public EpisodeData _epsodeData = null;
    public StageBaseData stageBaseData = null;
    public DifficultyData _difficultyData = null;
    public bool isControlMode = false;

    /// <summary>
    /// One slot per stage mission; every loop and bounds check in this class uses the fixed count
    /// 3, so resizing the array means changing those too.
    /// </summary>
    public MissionClearResult[] _aMissionClearResult = new MissionClearResult[3];

    /// <summary>
    /// Item table indices checked by HasActiveItemType.
    /// </summary>
    public List<int> _activeItemIndex = new List<int>();

    protected CampaignManager() { }

    /// <summary>
    /// Holds the player's replay/next choice and the next stage recorded by CurrentStageClear until
    /// IsReplay consumes them.
    /// </summary>
    public StageReplayData _StageReplayData = new StageReplayData();

    public static void LogEvent(string action)
    {
      LogEventExtension(category: "campaign", action: action);
    }

    public static void LogEventExtension(string category, string action, int value = 1)
    {
      // GetPlayedLabel needs the singleton instance, so nothing is logged before the manager
      // exists.
      if (false == Singleton<CampaignManager>.IsExist())
      {
        return;
      }

      AnalysisController.instance.LogEvent(category, action, Singleton<CampaignManager>.instance.GetPlayedLabel(), value);
    }

    void Awake()
    {
      episode = 1;
      stage = 1;
      // With episode and stage just set to 1, both positions come out 0; stage 10 would give (10 -
      // 1) / 9 = 1.
      _scrollEpisodePosition = (float)(episode - 1) / 3f;
      _scrollStagePosition = (float)(stage - 1) / 9f;

      // Init builds _dicEpisodeInfo from the TableManager episode table, so that table must be
      // loaded when Awake runs; otherwise the dictionary stays empty.
      Init();
    }

    /// <summary>
    /// Clearing the flag re-arms StageEnd; InitStage calls this for each new stage.
    /// </summary>
    public void ResetStageData()
    {
      _bProcessedResult = false;
    }

    protected void Init()
    {
      InitEpisodeInfo();
      InitMissionClearData();
    }

    protected void InitEpisodeInfo()
    {
      foreach (var item in Singleton<TableManager>.instance.episodeTable.EpisodeList)
      {
        EpisodeData episodeData = item.Value;
        EpisodeInfo episodeInfo = new EpisodeInfo();
        episodeInfo.Init(episodeData);

        // EpisodeList is keyed by the same EpisodeIndex, so Add cannot meet a duplicate within one
        // pass, but running InitEpisodeInfo a second time would throw on the existing keys.
        _dicEpisodeInfo.Add(episodeData.EpisodeIndex, episodeInfo);
      }
    }

    /// <summary>
    /// Each slot gets a new MissionClearResult with Init called on it, so results from a previous
    /// stage do not carry over.
    /// </summary>
    protected void InitMissionClearData()
    {
      for (int i = 0; i < 3; i++)
      {
        _aMissionClearResult[i] = new MissionClearResult();
        _aMissionClearResult[i].Init();
      }
    }

    /// <summary>
    /// Out-of-range indices are ignored rather than throwing.
    /// </summary>
    public void SetMissionClear(int iIndex)
    {
      if (0 <= iIndex && iIndex < 3)
      {
        _aMissionClearResult[iIndex]._bMissionClear = true;
      }
    }

    public void SetMissionResult(int iIndex, int iResultCount, string strTimerName)
    {
      if (0 <= iIndex && iIndex < 3)
      {
        _aMissionClearResult[iIndex]._iResultCount = iResultCount;

        // A null timer name is stored as an empty string, so _strTimerName set here is never null.
        if (null != strTimerName)
        {
          _aMissionClearResult[iIndex]._strTimerName = strTimerName;
        }
        else
        {
          _aMissionClearResult[iIndex]._strTimerName = string.Empty;
        }
      }
    }

    /// <summary>
    /// Counts cleared missions, but only when mission 0 is cleared; otherwise the rank is 0.
    /// Example: cleared flags (true, false, true) give 2, while (false, true, true) give 0.
    /// </summary>
    protected int GetMissionClearRank()
    {
      int iReturn = 0;
      if (_aMissionClearResult[0]._bMissionClear)
      {
        for (int i = 0; i < 3; i++)
        {
          if (_aMissionClearResult[i]._bMissionClear)
          {
            iReturn++;
          }
        }
      }
      return iReturn;
    }
    /// <summary>
    /// Prepares a freshly loaded stage. It re-arms StageEnd, clears the mission results and hands
    /// stageBaseData, as resolved by the last SetEpisodeStageDifficulty call, to MissionManager. It
    /// then snapshots the restart fields.
    /// </summary>
    public void InitStage()
    {
      ResetStageData();
      InitMissionClearData();

      Singleton<MissionManager>.instance.Init(stageBaseData);

      if ( Singleton<UserData>.instance.Online
        && null != Singleton<UserData>.instance.User )
      {
      }

      reStartEpi = episode;
      reStartStage = stage;
      reStartdiff = difficulty;

    }

    /// <summary>
    /// Loads the scene for the current fields; difficulty selects the entry of
    /// stageBaseData.ScenePathList, so each difficulty of a stage has its own scene path.
    /// </summary>
    public void LoadStageScene()
    {
      InitMissionClearData();
      SetEpisodeStageDifficulty();
      string scene = stageBaseData.ScenePathList[difficulty];
      UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Same as the parameterless overload, but first stores the given episode, stage and difficulty
    /// into the fields.
    /// </summary>
    public void LoadStageScene(int iEpisode, int iStage, int iDifficulty)
    {
      InitMissionClearData();
      SetEpisodeStageDifficulty(iEpisode, iStage, iDifficulty);
      string scene = stageBaseData.ScenePathList[iDifficulty];
      UnityEngine.SceneManagement.SceneManager.LoadScene(scene);

    }

    /// <summary>
    /// Ends the current stage once: later calls are ignored until ResetStageData clears
    /// _bProcessedResult. User experience is granted before helicopter experience and money. The
    /// result UI is filled from the before/after values, the clear is recorded before UserData is
    /// saved, and the flag is set last.
    /// </summary>
    public void StageEnd(bool succ)
    {
      if (!_bProcessedResult)
      {
        // 조종 오브젝트 테스트를 위해서 보상 코드의 실행을 막아 놓음.
        if (isControlMode)
        {
          // Control mode returns before _bProcessedResult is set, so no rewards, analytics or
          // saves happen and the flag stays unset.
          TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(
            () => Singleton<IXRENIXSceneManager>.instance.ChangeScene(TELRATO.Scene.EType.Lobby));
          return;
        }

        // Sends two events, one under "campaign" and one under "campaignPlay", both labelled with
        // GetPlayedLabel.
        LogEvent(succ ? "succeed" : "failed");
        LogEventExtension(category: "campaignPlay", action: (succ ? "succeed" : "failed"));


        if (Singleton<MissionManager>.IsExist())
        {
          Singleton<MissionManager>.instance.BroadcastResult(succ);
        }

        if (InGameUI.pauseUI != null)
          InGameUI.pauseUI.gameObject.SetActive(false);

        if (InGameUI.PauseButtonUI != null)
          InGameUI.PauseButtonUI.SetActive(false);

        // 경험치 계산으로 넘어간다.
        int resultexp = Singleton<RewardManager>.instance
          .GetResultExp(stageBaseData.StageBaseIndex,
          stageBaseData.EpisodeIndex, difficulty);

        // Level and Exp are read before and after CalculateUserExp so the analytics and result UI
        // can show the change it applied; the CalculateExp dictionary handed to it is later passed
        // to the VR result UI.
        int beforeLevel = UserData.instance.User.Level;
        int beforeExp = UserData.instance.User.Exp;
        Dictionary<int, CalculateExpResult> CalculateExp =
          new Dictionary<int, CalculateExpResult>();

        int gainedUserExp = Singleton<RewardManager>.instance.CalculateUserExp(resultexp, CalculateExp);
        int afterLevel = Singleton<UserData>.instance.User.Level;
        int afterExp = Singleton<UserData>.instance.User.Exp;

        // 1. 유저 경험치를 로그인한다.
        EventHitBuilder eventHit = null;
        EventHitBuilder userExpHit = null; 
        bool notifyUserLevel = false;
        // The events carrying the level are sent on a player's first reward (level 1 with 0 exp)
        // or on a level-up, adding custom dimension 3 with the new level; going from level 4 to 5
        // tags "5".
        if (beforeLevel == 1 && beforeExp == 0)
          notifyUserLevel = true;

        if (afterLevel > beforeLevel)
          notifyUserLevel = true;

        if (notifyUserLevel)
        {
          eventHit = new EventHitBuilder().SetEventCategory("reward").SetEventAction("acquired")
            .SetEventLabel("userExp").SetEventValue((long) gainedUserExp)
            .SetCustomDimension(3, afterLevel.ToString());
          userExpHit = new EventHitBuilder().SetEventCategory("campaignPlayNumericReward").SetEventAction("userExp").SetEventLabel(GetPlayedLabel()).SetEventValue((long)gainedUserExp).SetCustomDimension(3, afterLevel.ToString());
        }
        else
        {
          eventHit = new EventHitBuilder().SetEventCategory("reward").SetEventAction("acquired").SetEventLabel("userExp").SetEventValue((long)gainedUserExp);
          userExpHit = new EventHitBuilder().SetEventCategory("campaignPlayNumericReward").SetEventAction("userExp").SetEventLabel(GetPlayedLabel()).SetEventValue((long)gainedUserExp);

        }
        
        
        AnalysisController.instance.LogEvent(eventHit);
        AnalysisController.instance.LogEvent(userExpHit);

        // These stay 0 when the selected gunship has no UnitElem, and are forced to 0 on Special
        // stages.
        int beforeHeliLevel = 0;
        int beforeHeliExp = 0;
        int requiredExp = 0;
        int afterHeliLevel = 0;
        int afterHeliExp = 0;
        // 경험치를 획득함.
        // 1. 경험치 이벤트 : 경험치 올림.
        UnitElem unitElem = UserData.instance.Unit.Find( UserData.instance.curSelectGunship );
        if ( null != unitElem)
        {

          beforeHeliLevel = unitElem.MyUnitLevel;
          beforeHeliExp = unitElem.PlayerUnitExpValue;

          // Special stages grant no helicopter experience: CaculateUnitExp and its two analytics
          // events are skipped.
          if (StageType == EStageType.Special)
          {
            afterHeliLevel = 0;
            afterHeliExp = 0;
            beforeHeliExp = 0;
            beforeHeliLevel = 0;

          }
          else
          {
            AnalysisController.instance.LogEvent("reward", "acquired", "helicopterExp", (long)resultexp);
            AnalysisController.instance.LogEvent("campaignPlayNumericReward", "helicopterExp", GetPlayedLabel(), (long)resultexp);


            Singleton<RewardManager>.instance.CaculateUnitExp(resultexp);

            // 2. 경험치 이벤트 : 레벨 업 확인
            afterHeliLevel = unitElem.MyUnitLevel;
            afterHeliExp = unitElem.PlayerUnitExpValue;

          }

          // 레벨업에 필요한 경험치량 체크.
          PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(UserData.instance.curSelectGunship);
          // Required experience is looked up for beforeHeliLevel; on Special stages that is 0, so
          // index 0 of PlayerUnitLevelGroupIndexs is read before requiredExp is overwritten with
          // 0.
          PlayerUnitLevelData levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(playerUnitData.PlayerUnitLevelGroupIndexs[beforeHeliLevel]);

          requiredExp = levelData.RequiredExpValue;


          if ( StageType == EStageType.Special )
          {
            requiredExp = 0;
          }

        }

        // The money amount also depends on succ; the award list asks for 3 entries from the
        // award's AwardIndex, and the dollars are credited through ItemManager.
        int resultMoney = Singleton<RewardManager>.instance.CaculateResultMoney(episode, stage,
          difficulty, succ);
        AwardBaseData awardData = Singleton<RewardManager>.instance.GetArrayAward(episode, stage,
          difficulty);

        // 보상 리스트 구하기
        List<AwardResultInfo> awardResultInfoList =
          Singleton<RewardManager>.instance.GetAwardList(awardData.AwardIndex, 3);

        Singleton<ItemManager>.instance.CreateMoney(EItemType.Dollar, resultMoney);

        // GearVR and Daydream show the in-game result panel. Every other platform uses
        // InGameUI.resultUI and, only on that path, reports quest events and mission ranks.
        switch (Framework.instance._platform)
        {
          case Framework.Platform.GearVR:
          case Framework.Platform.Daydream:
            TSingleton<ContentsManager>.instance._inGameUI.Hide();
            TSingleton<ContentsManager>.instance._inGameResultUI.SetInfo(succ, beforeLevel, afterLevel, CalculateExp, beforeHeliLevel, afterHeliLevel,
            beforeHeliExp, afterHeliExp, resultexp, resultMoney, requiredExp,
            unitElem != null ? unitElem.MyUnitLevel : 1,
            ref awardResultInfoList);
            TSingleton<ContentsManager>.instance._inGameResultUI.Show();
            break;
          default:
            InGameUI.resultUI.OnClear(succ, resultexp,
            GetMissionClearRank(), beforeLevel,
            beforeExp, afterLevel, afterExp, beforeHeliLevel, beforeHeliExp, 
            afterHeliLevel, afterHeliExp, resultMoney, awardData);
            // The quest key packs episode and stage: episode 2, stage 5 gives 205, with difficulty
            // passed separately. A play event is sent every time, a clear event only on success.
            int questIndex = episode * 100 + stage;
            Singleton<QuestManager>.instance.SetQuestEvent(QuestType.Quest_StagePlay, questIndex, difficulty, 1);
            if (succ)
            {
              Singleton<QuestManager>.instance.SetQuestEvent(QuestType.Quest_StageClear, questIndex, difficulty, 1);
            }

            if (null != stageBaseData)
            {
              // Only the first mission slot gets a text, taken from the difficulty's entry in
              // MissionObjList; ranks are then marked for each cleared slot index.
              SetMissionInfoText(0, stageBaseData.MissionObjList[difficulty]);
              for (int i = 0; i < 3; i++)
              {
                if (_aMissionClearResult[i]._bMissionClear)
                {
                  InGameUI.resultUI.SetRank(i);
                }
              }
            }
            break;
        }

        // 게임이 끝날 때 코루틴이 정지하도록 수정
        // 화면이 멈춰지면 코루틴도 함께 중지된다.
        // !!!주의!!! 
        // 경험치가 오르는 도중에 씬이 넘어가 버리면, 경험치가 갱신되지 않은 상태로 
        // 서버에 올라간다.
        if ( succ )
        {
          MonoManager.pause = true;
        }
        // The gunship and camera handling runs on non-VR platforms, and on VR platforms only for
        // Special stages. Within it, the gunship becomes invincible only on success outside
        // Special stages. Each later step checks its target for null before adjusting the camera
        // and stopping movement.
        if ( ( Framework.instance._platform == Framework.Platform.GearVR
          || Framework.instance._platform == Framework.Platform.Daydream )
          && StageType != EStageType.Special )
        { 
        }
        else
        {
          if (succ && null != GameManager.instance._gunshipObject
            && StageType != EStageType.Special )
          {
            GameManager.instance._gunshipObject.GetComponent<User>().IsInvincible = true;
          }


          if ( CameraManager._Instance.CurrentCamera != null )
            CameraManager._Instance.CurrentCamera.Adjust = true;
          if ( GameManager.instance._gunshipObject != null
            && GameManager.instance._gunshipObject.GetComponent<User>() != null
            && GameManager.instance._gunshipObject.GetComponent<User>().movement != null)
          {
            GameManager.instance._gunshipObject.GetComponent<User>().movement.Reset();

            GameManager.instance._gunshipObject.GetComponent<User>().movement._bIsMoving = false;
          }
        }

        // The clear is recorded before OnSave so the saved data includes it and the next stage it
        // adds.
        if (succ)
        {
          CurrentStageClear();
        }

        Singleton<UserData>.instance.OnSave();

        string soundName = string.Empty;
        if (succ)
        {
          soundName = "sound_MissionSuccess";
        }
        else
        {
          soundName = "sound_MissionFailure";
        }
        SoundManager.instance.Play(soundName, false, true);

        // Set last, so an exception earlier in this method leaves the flag unset.
        _bProcessedResult = true;
      }
    }

    /// <summary>
    /// Sets the result text for slot iIndex from the first mission index parsed out of
    /// strMissionIndex. An empty string or a lone ";" sets nothing, as do an empty parse or a
    /// missing objective row.
    /// </summary>
    protected void SetMissionInfoText(int iIndex, string strMissionIndex)
    {
      if (strMissionIndex.Length > 0 && ";" != strMissionIndex)
      {
        List<int> list = Mission.MissionIndexParse(strMissionIndex);
        if (list.Count > 0)
        {
          MissionObjectiveBaseData missionObjectiveBaseData =
            Singleton<TableManager>.instance.missionObjectiveBaseTable.GetMissionObjectiveBaseData(list[0]);

          if (null != missionObjectiveBaseData)
          {
            string strMission =
              Singleton<TableManager>.instance.language.GetLanguage(missionObjectiveBaseData.TitleCaptionIndex);
            InGameUI.resultUI.SetMissionText(iIndex, strMission);
          }
        }
      }
    }

    protected void SetEpisodeStageDifficulty(int iEpisode, int iStage, int iDifficulty)
    {
      episode = iEpisode;
      stage = iStage;
      difficulty = iDifficulty;

      SetEpisodeStageDifficulty();
    }

    /// <summary>
    /// Resolution has two independent parts. The Info chain stops at the first missing episode or
    /// stage, leaving the later Info fields with their earlier values, while the table rows are
    /// always fetched. DifficultyIndexList turns the 0-based difficulty into a difficulty table
    /// index; an index not in that table leaves _difficultyData null.
    /// </summary>
    public void SetEpisodeStageDifficulty()
    {
      _episodeInfo = GetEpisodeInfo(episode);
      if (null != _episodeInfo)
      {
        _stageInfo = _episodeInfo.GetStageInfo(stage);

        if (null != _stageInfo)
        {
          _difficultyInfo = _stageInfo.GetDifficultyInfo(difficulty);
        }
      }

      _epsodeData = Singleton<TableManager>.instance.episodeTable.GetEpisode(episode);
      stageBaseData = Singleton<TableManager>.instance.stagebaseTable.GetStageBaseData(episode, stage);

      int iDifficultyIndex = stageBaseData.DifficultyIndexList[difficulty];
      _difficultyData = Singleton<TableManager>.instance.difficultyTable.GetDifficultyData(iDifficultyIndex);
    }

    /// <summary>
    /// Returns null for an episode not in _dicEpisodeInfo.
    /// </summary>
    protected EpisodeInfo GetEpisodeInfo(int iEpisode)
    {
      EpisodeInfo episodeInfo = null;

      bool bContainsKey = _dicEpisodeInfo.ContainsKey(iEpisode);

      if (bContainsKey)
      {
        episodeInfo = _dicEpisodeInfo[iEpisode];
      }

      return episodeInfo;
    }

    /// <summary>
    /// Sets the lock flag of one difficulty; if the episode, stage or difficulty is unknown,
    /// nothing changes.
    /// </summary>
    public void SetLock(int iEpisode, int iStage, int iDifficulty, bool bLock)
    {
      EpisodeInfo episodeInfo = GetEpisodeInfo(iEpisode);
      if (null != episodeInfo)
      {
        StageInfo stageInfo = episodeInfo.GetStageInfo(iStage);

        if (null != stageInfo)
        {
          DifficultyInfo difficultyInfo = stageInfo.GetDifficultyInfo(iDifficulty);

          if (null != difficultyInfo)
          {
            difficultyInfo.SetLock(bLock);
          }
        }
      }
    }

    // 아이템 정보 중에 해당 아이템 효과를 갖고 있는 것이 있는 지 검사한다.
    // 팀 회의 결과.
    // 아이템이 적용이 되는 프리팹에다가도 검사를 해야한다. 이건 유저쪽에서 처리한다.
    public bool HasActiveItemType(EItemEffect itemEffect)
    {
      // Returns true at the first active item whose table row has the requested effect. Indices
      // missing from the item table are skipped, and an empty list gives false.
      int iSize = _activeItemIndex.Count;
      if (0 == iSize)
      {
        return false;
      }

      for (int i = 0; i < iSize; i++)
      {
        ItemBaseData itemData =
          Singleton<TableManager>.instance.itemBaseTable.Find(_activeItemIndex[i]);

        if (null != itemData)
        {
          // ItemEffect is stored as an int, so the enum is cast for the comparison.
          if (itemData.ItemEffect == (int)itemEffect)
          {
            return true;
          }
        }
      }
      return false;
    }

    /// <summary>
    /// DifficultyInfo.SetClear stores the rank and also sets the lock flag to true; unknown keys
    /// change nothing.
    /// </summary>
    protected void SetClear(int iEpisode, int iStage, int iDifficulty, int iRank)
    {
      EpisodeInfo episodeInfo = GetEpisodeInfo(iEpisode);
      if (null != episodeInfo)
      {
        StageInfo stageInfo = episodeInfo.GetStageInfo(iStage);

        if (null != stageInfo)
        {
          DifficultyInfo difficultyInfo = stageInfo.GetDifficultyInfo(iDifficulty);

          if (null != difficultyInfo)
          {
            difficultyInfo.SetClear(iRank);
          }
        }
      }
    }

    /// <summary>
    /// Sets _bClear to true on a known episode; an unknown episode changes nothing.
    /// </summary>
    public void SetClear(int iEpisode, bool bClear)
    {
      EpisodeInfo episodeInfo = GetEpisodeInfo(iEpisode);
      if (null != episodeInfo)
      {
        episodeInfo._bClear = true;
      }
    }

    /// <summary>
    /// Records the clear in UserData and keeps what AddStage returns as the next stage, which
    /// IsReplay switches to when the player chose next.
    /// </summary>
    public void CurrentStageClear()
    {
      // UserElem에다가 추가한다.
      UserData.instance.Stage
        .SetClearStage(episode, stage, difficulty);
      _StageReplayData._nextStageElem = UserData.instance.Stage
        .AddStage(episode, stage, difficulty);

    }

    /// <summary>
    /// Enables the units one after another, waiting delay seconds after each. Example: three units
    /// with 0.5 are enabled at 0, 0.5 and 1.0 seconds, and the coroutine ends 0.5 seconds after the
    /// last.
    /// </summary>
    public void CreateUnit(List<Unit> list, float delay)
    {
      StartCoroutine(StartCreateUnit(list, delay));
    }

    /// <summary>
    /// Spawns listCount[index] copies of prefab through the typed StartSpawnPrefab overload,
    /// passing the path arguments as component references.
    /// </summary>
    public void SpawnPrefabUnit(List<int> listCount, 
      int index, 
      GameObject prefab, 
      List<Transform> listTransform, 
      List<string> listUnitTag, 
      PatrolPointAttribution patrolGroup, 
      EAIMoveType patrolType, 
      float dealy,
      List<string> listDetectionTag,
      PatrolPointAttribution moveGroup, 
      EAIMoveType moveType, 
      PatrolPointAttribution forcedPath, 
      EForcedMoveEventType forcedType)
    {
      StartCoroutine(StartSpawnPrefab(listCount, index, prefab,listTransform, listUnitTag, 
        patrolGroup, patrolType, dealy,
        listDetectionTag,
        moveGroup, moveType,
        forcedPath, forcedType));
    }

    /// <summary>
    /// Variant taking boxed arguments: value[0] is the unit list and value[1] the delay, which must
    /// be a boxed float for the cast to succeed.
    /// </summary>
    private IEnumerator StartCreateUnit(object[] value)
    {
      List<Unit> list = (List<Unit>)value[0];
      int i = 0;
      while (i < list.Count)
      {


        list[i++].EnableUnit();
        yield return new WaitForSeconds((float)value[1]);
      }
    }

    IEnumerator StartCreateUnit(List<Unit> list, float delay)
    {
      int i = 0;
      while (i < list.Count)
      {


        list[i++].EnableUnit();
        yield return new WaitForSeconds(delay);
      }
    }





    /// <summary>
    /// Boxed-argument spawner. Layout: 0 count list, 1 index, 2 prefab, 3 spawn points, 4 unit
    /// tags, 5 patrol group name, 6 patrol type, 7 delay, 8 detection tags, 9 move group name, 10
    /// move type, 11 forced path name, 12 forced type. Enum slots are unboxed through int, so they
    /// must hold boxed ints, and slot 7 must hold a boxed float.
    /// </summary>
    private IEnumerator StartSpawnPrefab(object[] value)
    {
      List<int> _listCount = (List<int>)value[0];
      int index = (int)value[1];

      GameObject prefab = (GameObject)value[2];
      List<Transform> listTransform = (List<Transform>)value[3];
      List<string> listUnitTag = (List<string>)value[4];
      string patrolGroupName = (string)value[5];
      EAIMoveType patrolType = (EAIMoveType)(int)value[6];
      List<string> listDetectionTag = (List<string>)value[8];
      string moveGroupName = (string)value[9];
      EAIMoveType moveType = (EAIMoveType)(int)value[10];
      string forcedName = (string)value[11];
      EForcedMoveEventType forcedType = (EForcedMoveEventType)(int)value[12];

      int count = 0;
      for (int i = 0; i < _listCount[index]; i++)
      {
        GameObject obj = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(prefab);

        if (null == obj)
        {
          yield return new WaitForSeconds((float)value[7]);
        }

        // Spawn points are used round-robin: five spawns over two points use points 0, 1, 0, 1, 0.
        obj.transform.position = listTransform[count].position;
        obj.transform.localRotation = listTransform[count].localRotation;


        count++;
        if (count >= listTransform.Count)
        {
          count = 0;
        }

        if (null != listUnitTag)
        {
          if (listUnitTag.Count > 0)
          {
            Unit unit = obj.GetComponent<Unit>();
            if (null != unit)
            {
              for (int j = 0; j < listUnitTag.Count; j++)
              {
                unit.UnitTag.Add(listUnitTag[j]);
              }
            }
          }
        }

        if (null != listDetectionTag)
        {
          if (listDetectionTag.Count > 0)
          {
            Unit unit = obj.GetComponent<Unit>();
            if (null != unit)
            {
              for (int j = 0; j < listDetectionTag.Count; j++)
              {
                unit.DetectionShareTag.Add(listDetectionTag[j]);
              }
            }
          }
        }

        AIAgent aiAgent = obj.GetComponent<AIAgent>();
        if (null != aiAgent)
        {
          // Paths are found by GameObject name at each spawn. A null or empty name, or no object
          // with that name, leaves the agent's existing patrol path, and the move type is applied
          // only when a move group name is given.
          if (null != patrolGroupName)
          {
            if (patrolGroupName.Length > 0)
            {
              GameObject groupObject = GameObject.Find(patrolGroupName);
              if (null != groupObject)
              {
                aiAgent.PerformPatrolProperties.PatrolPath = groupObject.GetComponent<PatrolPointAttribution>();
              }
            }
          }

          aiAgent.PerformPatrolProperties.PatrolType = patrolType;
          if (null != moveGroupName)
          {
            if (moveGroupName.Length > 0)
            {
              for (int j = 0; j < aiAgent.PerformAttackProperties.Length; j++)
              {
                GameObject groupObject = GameObject.Find(moveGroupName);
                if (null != groupObject)
                {
                  aiAgent.PerformAttackProperties[j].MovePath = groupObject.GetComponent<PatrolPointAttribution>();
                }

                aiAgent.PerformAttackProperties[j].MoveType = moveType;
              }
            }
          }

          // The forced path is given by name, and it is set together with its type only when that
          // name is non-empty.
          if (null != forcedName)
          {
            if (forcedName.Length > 0)
            {
              aiAgent.ForcedMovePathName = forcedName;
              aiAgent.MovementType = forcedType;
            }
          }
        }
        yield return new WaitForSeconds((float)value[7]);
      }
    }

    /// <summary>
    /// Typed variant of the same spawn loop. The patrol, move and forced paths are assigned as
    /// given, null included, and every agent gets all three types.
    /// </summary>
    private IEnumerator StartSpawnPrefab(List<int> listCount, int index, GameObject prefab,
      List<Transform> listTransform, List<string> listUnitTag,
      PatrolPointAttribution patrolGroup, EAIMoveType patrolType, float dealy,
      List<string> listDetectionTag,
      PatrolPointAttribution moveGroup, EAIMoveType moveType,
      PatrolPointAttribution forcedPath, EForcedMoveEventType forcedType)
    {
      int count = 0;
      for (int i = 0; i < listCount[index]; i++)
      {
        GameObject obj = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(prefab);

        if (null == obj)
        {
          yield return new WaitForSeconds(dealy);
        }

        obj.transform.position = listTransform[count].position;
        obj.transform.localRotation = listTransform[count].localRotation;

        count++;
        if (count >= listTransform.Count)
        {
          count = 0;
        }

        if (null != listUnitTag)
        {
          if (listUnitTag.Count > 0)
          {
            Unit unit = obj.GetComponent<Unit>();
            if (null != unit)
            {
              for (int j = 0; j < listUnitTag.Count; j++)
              {
                unit.UnitTag.Add(listUnitTag[j]);
              }
            }
          }
        }
        if (null != listDetectionTag)
        {
          if (listDetectionTag.Count > 0)
          {
            Unit unit = obj.GetComponent<Unit>();
            if (null != unit)
            {
              for (int j = 0; j < listDetectionTag.Count; j++)
              {
                unit.DetectionShareTag.Add(listDetectionTag[j]);
              }
            }
          }
        }

        AIAgent aiAgent = obj.GetComponent<AIAgent>();
        if (null != aiAgent)
        {
          aiAgent.PerformPatrolProperties.PatrolPath = patrolGroup;
          aiAgent.PerformPatrolProperties.PatrolType = patrolType;

          for (int j = 0; j < aiAgent.PerformAttackProperties.Length; j++)
          {
            aiAgent.PerformAttackProperties[j].MovePath = moveGroup;
            aiAgent.PerformAttackProperties[j].MoveType = moveType;
          }
          aiAgent.ForcedMovePath = forcedPath;
          aiAgent.MovementType = forcedType;
        }
        yield return new WaitForSeconds(dealy);
      }
    }

    /// <summary>
    /// Stores the choice from the result screen; it stays in _StageReplayData until IsReplay reads
    /// and resets it.
    /// </summary>
    public void ProcessStageEndInput(bool isReplay, bool isNext)
    {
      _StageReplayData._isReplay = isReplay;
      _StageReplayData._isNext = isNext;
    }

    /// <summary>
    /// Returns the stored replay flag. When next was chosen and a next stage was recorded, act,
    /// episode, stage and difficulty are first replaced with it. The flag is read before Reset
    /// clears the data.
    /// </summary>
    public bool IsReplay()
    {
      // 리플레이인지 확인해서 true, false를 리턴하고
      // 다음 스테이지라면 데이터를 교체해준다.

      bool isReplay = _StageReplayData._isReplay;

      if (_StageReplayData._isNext && null != _StageReplayData._nextStageElem)
      {
        act = _StageReplayData._nextStageElem.act;
        episode = _StageReplayData._nextStageElem.episode;
        stage = _StageReplayData._nextStageElem.stage;
        difficulty = _StageReplayData._nextStageElem.difficulty;

      }
      _StageReplayData.Reset();
      return isReplay;
    }
    
    public void LogScreen()
    {
      AnalysisController.instance.LogScreen(episode, stage);
    }

    /// <summary>
    /// Builds the analytics label with two-digit padding: difficulty 1, episode 3, stage 7 give
    /// "Difficulty01Episode03Stage07".
    /// </summary>
    public string GetPlayedLabel()
    {
      return "Difficulty" + difficulty.ToString("D2")
        + "Episode" + episode.ToString("D2") + "Stage"
        + stage.ToString("D2");
    }
  }
}
