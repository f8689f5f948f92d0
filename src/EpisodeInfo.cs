/*
 * Builds per-campaign progress objects. An EpisodeInfo holds a StageInfo for each stage of its
 * episode, and a DifficultyInfo holds one difficulty's lock flag and rank with its table row.
 * CampaignManager creates EpisodeInfo from episode table rows and walks down to DifficultyInfo to
 * lock, clear or select stages.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
  public class DifficultyInfo
  {
    public int _iEpisode = 0;
    public int _iStage = 0;
    public int _iDifficulty = 0;
    public int _iItemDifficulty = 0;
    public bool _bLock = false;
    public int _iRankr = 0;

    public DifficultyData _difficultyData = null;

    public DifficultyInfo()
    {
    }
    /// <summary>
    /// The difficulty number is taken from the table row's _iDifficultyIndex, not passed by the
    /// caller.
    /// </summary>
    public void Init(int iEpisode, int iStage, DifficultyData difficultyData)
    {
      _iEpisode = iEpisode;
      _iStage = iStage;
      _iDifficulty = difficultyData._iDifficultyIndex;
      _iItemDifficulty = difficultyData._iItemDifficulty;
      _difficultyData = difficultyData;
    }

    public void SetLock(bool bLock)
    {
      _bLock = bLock;
    }

    /// <summary>
    /// Clearing stores the rank and also sets _bLock to true.
    /// </summary>
    public void SetClear(int iRank)
    {
      _iRankr = iRank;
      _bLock = true;
    }
  }


  public class EpisodeInfo
  {
    public int _iEpisode = 0;
    public bool _bClear = false;

    public EpisodeData _episodeData = null;

    // int 값은 iStage를 나타냄.
    public Dictionary<int, StageInfo> _dicStageInfo = new Dictionary<int, StageInfo>();

    public EpisodeInfo()
    {
    }
    /// <summary>
    /// Stage keys come from each StageInfo's _iStage after its Init; two rows with the same stage
    /// number would make Add throw.
    /// </summary>
    public void Init(EpisodeData episodeData)
    {
      _iEpisode = episodeData.EpisodeIndex;

      _episodeData = episodeData;

      List<StageBaseData> listStageBaseData = Singleton<TableManager>.instance.stagebaseTable.GetListStageBaseData(_iEpisode);

      for (int i = 0; i < listStageBaseData.Count; i++)
      {
        StageInfo stageInfo = new StageInfo();
        stageInfo.Init(_iEpisode, listStageBaseData[i]);

        _dicStageInfo.Add(stageInfo._iStage, stageInfo);
      }
    }

    /// <summary>
    /// Returns null for a stage number not in this episode.
    /// </summary>
    public StageInfo GetStageInfo(int iStage)
    {
      StageInfo stageInfo = null;

      bool bContainsKey = _dicStageInfo.ContainsKey(iStage);

      if (bContainsKey)
      {
        stageInfo = _dicStageInfo[iStage];
      }

      return stageInfo;
    }
  }

}
