/*
 * Loads the stage table from a JSON text resource and answers lookups by episode, stage and act.
 * LoadJson reads each array element into StageBaseJson, whose list columns arrive as delimited
 * strings. It converts those with TableManager helpers into StageBaseData, appends the result to
 * one in-memory list, and raises the maxima kept in OpenStageInfo as it goes. Every getter then
 * filters or scans that list in file order, so LoadJson must run before any lookup returns data.
 */
using TELRATO;
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// One parsed table row; the list properties hold the values that were delimited strings in the
    /// JSON.
    /// </summary>
    public class StageBaseData
    {
        public int StageIndex { get; set; }
        public int ActIndex { get; set; }
        public int EpisodeIndex { get; set; }
        public int StageBaseIndex { get; set; }
        public string Name { get; set; } //이름
        public List<int> StageTypeList { get; set; }
        public List<int> TitleCaptionIndexList { get; set; }
        public List<int> DescCaptionIndexList { get; set; }
        public string CutScenePathPrePlay { get; set; }
        public string CutScenePathAfterPlay { get; set; }
        public List<string> ScenePathList { get; set; }
        public List<string> MissionObjList { get; set; }
        public List<int> RequiredLevelList { get; set; }
        public List<int> ForcedGunshipIndexList { get; set; }
        public List<int> DifficultyIndexList { get; set; }
        public List<int> ClearRandomAwardIndexList { get; set; }
        public List<int> ClearFixedAwardIndexList { get; set; }
        public int FailureRandomAwardGroupIndex { get; set; }
        public int FailureFixedAwardIndex { get; set; }
        public List<int> CombatExpIndexList { get; set; }
        public int HighPassCutOffFreq { get; set; }
        public int ButtonImage { get; set; }
        
        /// <summary>
        /// Purchase indices grouped in threes: key 0 holds entries 0 to 2, key 1 holds entries 3 to
        /// 5, and so on, and one key can hold several values.
        /// </summary>
        public MultiSortedDictionary<int, int> BuyItemIndexList = new MultiSortedDictionary<int, int>();

    }

    /// <summary>
    /// Highest act, episode and difficulty slot seen in the table; LoadJson only raises the act,
    /// episode and difficulty fields, and _openStage keeps its initial value here.
    /// </summary>
    public class OpenStageInfo
    {
        public int _openAct = 0;
        public int _openEpisode = 0;
        public int _openStage = 10;
        public int _openDiff = 0;
    }

    public class StageBaseTable
    {
        /// <summary>
        /// Shape JsonMapper fills from one row; list columns stay strings until LoadJson converts
        /// them.
        /// </summary>
        class StageBaseJson
        {
            public int StageIndex { get; set; }
            public int ActIndex { get; set; }
            public int EpisodeIndex { get; set; }
            public int StageBaseIndex { get; set; }
            public string Name { get; set; } //이름
            public string StageTypeList { get; set; }
            public string TitleCaptionIndexList { get; set; }
            public string DescCaptionIndexList { get; set; }
            public string CutScenePathPrePlay { get; set; }
            public string CutScenePathAfterPlay { get; set; }
            public string ScenePathList { get; set; }
            public string MissionObjList { get; set; }
            public string RequiredLevelList { get; set; }
            public string ForcedGunshipIndexList { get; set; }
            public string DifficultyIndexList { get; set; }
            public string ClearRandomAwardIndexList { get; set; }
            public string ClearFixedAwardIndexList { get; set; }
            public int FailureRandomAwardGroupIndex { get; set; }
            public int FailureFixedAwardIndex { get; set; }
            public string CombatExpIndexList { get; set; }
            public int HighPassCutOffFreq { get; set; }
            public int ButtonImage { get; set; }

            public string BuyItemIndexList { get; set; }
        }

        /// <summary>
        /// Rows in the order they appear in the file; FindAct and FindLastEpisode depend on that
        /// order.
        /// </summary>
        List<StageBaseData> _listStageBaseData = new List<StageBaseData>();
        OpenStageInfo _openStageInfo = new OpenStageInfo();

        /// <summary>
        /// Does nothing if the resource is not found; each call appends to the existing rows, so a
        /// second load duplicates them and can only raise the open maxima.
        /// </summary>
        public void LoadJson(string strFileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if (textAsset != null)
            {
                try
                {
                    // The resource text must be a JSON array; each element is re-serialized and
                    // mapped to StageBaseJson one at a time.
                    JsonData dataList = JsonMapper.ToObject(textAsset.text);

                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        StageBaseJson sb = JsonMapper.ToObject<StageBaseJson>(dataList[i].ToJson());
                        StageBaseData data = new StageBaseData();
                        data.StageIndex = sb.StageIndex;
                        data.ActIndex = sb.ActIndex;
                        // Running maximum, so after loading _openAct is the largest ActIndex in
                        // the file, or 0 if every row is lower.
                        if (_openStageInfo._openAct < data.ActIndex)
                        {
                            _openStageInfo._openAct = data.ActIndex;
                        }
                        data.EpisodeIndex = sb.EpisodeIndex;
                        if (_openStageInfo._openEpisode < data.EpisodeIndex)
                        {
                            _openStageInfo._openEpisode = data.EpisodeIndex;
                        }
                        data.StageBaseIndex = sb.StageBaseIndex;
                        data.Name = sb.Name;
                        data.StageTypeList = TableManager.ConvertStringToIntList(sb.StageTypeList);
                        data.TitleCaptionIndexList = TableManager.ConvertStringToIntList(sb.TitleCaptionIndexList);
                        data.DescCaptionIndexList = TableManager.ConvertStringToIntList(sb.DescCaptionIndexList);
                        data.CutScenePathPrePlay = sb.CutScenePathPrePlay;
                        data.CutScenePathAfterPlay = sb.CutScenePathAfterPlay;
                        data.ScenePathList = TableManager.ConvertStringToStringList(sb.ScenePathList);
                        data.MissionObjList = TableManager.ConvertStringToStringList(sb.MissionObjList);
                        data.RequiredLevelList = TableManager.ConvertStringToIntList(sb.RequiredLevelList);
                        data.ForcedGunshipIndexList = TableManager.ConvertStringToIntList(sb.ForcedGunshipIndexList);
                        data.DifficultyIndexList = TableManager.ConvertStringToIntList(sb.DifficultyIndexList);
                        // A row listing three difficulties gives 3 - 1 = 2, the highest slot
                        // index. An empty list gives -1 and never lowers the value below its
                        // initial 0.
                        if (_openStageInfo._openDiff < data.DifficultyIndexList.Count - 1)
                        {
                            _openStageInfo._openDiff = data.DifficultyIndexList.Count - 1;
                        }
                        data.ClearRandomAwardIndexList = TableManager.ConvertStringToIntList(sb.ClearRandomAwardIndexList);
                        data.ClearFixedAwardIndexList = TableManager.ConvertStringToIntList(sb.ClearFixedAwardIndexList);
                        data.FailureRandomAwardGroupIndex = sb.FailureRandomAwardGroupIndex;
                        data.FailureFixedAwardIndex = sb.FailureFixedAwardIndex;
                        data.CombatExpIndexList = TableManager.ConvertStringToIntList(sb.CombatExpIndexList);
                        data.HighPassCutOffFreq = sb.HighPassCutOffFreq;
                        data.ButtonImage = sb.ButtonImage;

                        List<int> buyIndexList = TableManager.ConvertStringToIntList(sb.BuyItemIndexList);
                        for (int j = 0, cnt = buyIndexList.Count; j < cnt; ++j)
                        {
                            // Integer division groups the flat list; seven entries get keys
                            // 0,0,0,1,1,1,2.
                            int key = j / 3;
                            int AwardIndex = buyIndexList[j];
                            data.BuyItemIndexList.Add(key, AwardIndex);
                        }

                        _listStageBaseData.Add(data);
                    }
                }
                catch (Exception exception)
                {
                    // A bad row stops the loop here; rows added before it stay in the list, later
                    // rows are skipped.
                    Debug.LogError("StageBaseManager Exception caught: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Returns the first row matching both episode and stage base index. If nothing matches, it
        /// returns the table's first row rather than null; null comes back only when the table is
        /// empty.
        /// </summary>
        public StageBaseData GetStageBaseData(int iEpisode, int iStage)
        {
            StageBaseData data = null;
            List<StageBaseData> listStageData = _listStageBaseData.Where(x => x.EpisodeIndex == iEpisode && x.StageBaseIndex == iStage).ToList();
            
            if (listStageData.Count > 0)
            {
                data = listStageData[0];
            }
			else if( listStageData.Count == 0 && _listStageBaseData.Count > 0 )
			{
				data = _listStageBaseData[0];
			}

            return data;
        }

        /// <summary>
        /// Returns a new list on each call, so the caller can change it without touching the table,
        /// but the row objects are shared.
        /// </summary>
        public List<StageBaseData> GetListStageBaseData(int iEpisode)
        {
            List<StageBaseData> listStageData = _listStageBaseData.Where(x => x.EpisodeIndex == iEpisode).ToList();
            return listStageData;
        }

        /// <summary>
        /// Counts rows for the episode, which equals GetListStageBaseData(iEpisode).Count.
        /// </summary>
        public int GetCountStage(int iEpisode)
        {
            return _listStageBaseData.Where(x => x.EpisodeIndex == iEpisode).Count();

        }

        /// <summary>
        /// Returns the shared instance, so changes made by the caller are seen by every later
        /// caller.
        /// </summary>
        public OpenStageInfo GetOpenStageInfo()
        {
            return _openStageInfo;
        }

        /// <summary>
        /// ActIndex of the first row in file order with this episode, or -1 when no row has it.
        /// </summary>
        public int FindAct(int episode)
        {
            for(int i=0; i < _listStageBaseData.Count; ++i)
            {
                if (_listStageBaseData[i].EpisodeIndex == episode)
                    return _listStageBaseData[i].ActIndex;
            }

            return -1;
        }

        /// <summary>
        /// Scans every row and keeps overwriting, so the result is the episode of the last row in
        /// file order for this act, not the largest index, or -1 if the act is absent.
        /// </summary>
        public int FindLastEpisode(int act)
        {
            int episode = -1;
            for (int i = 0; i < _listStageBaseData.Count; ++i)
            {
                if (_listStageBaseData[i].ActIndex == act)
                    episode = _listStageBaseData[i].EpisodeIndex;
            }

            return episode;
        }
    }
}
