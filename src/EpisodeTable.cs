/*
 * Loads episode rows from a JSON array into a dictionary keyed by EpisodeIndex and offers lookups
 * by index. CampaignManager iterates EpisodeList once at startup to build its EpisodeInfo objects,
 * so LoadJson has to run first.
 */
using TELRATO;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class EpisodeTable
    {
        Dictionary<int, EpisodeData> _dicEpisodeData = new Dictionary<int, EpisodeData>();

        /// <summary>
        /// An exception, such as a duplicate EpisodeIndex rejected by Add, is logged and stops the
        /// loop with earlier rows kept; a missing asset leaves the table empty.
        /// </summary>
        public void LoadJson(string strFileName)
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>(strFileName, false, true);
            if ( textAsset != null )
            {
                try
                {
                    JsonData dataList = JsonMapper.ToObject(textAsset.text);

                    for (int i = 0; i < dataList.Count; ++i)
                    {
                        EpisodeData p = JsonMapper.ToObject<EpisodeData>(dataList[i].ToJson());
                        _dicEpisodeData.Add(p.EpisodeIndex, p);
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogError("EpisodeManager Exception caught: " + exception.Message);
                }
            }
        }

        /// <summary>
        /// Exposes the table's own dictionary, so changes made through it change the table.
        /// </summary>
        public Dictionary<int, EpisodeData> EpisodeList
        {
            get { return _dicEpisodeData; }
        }

        public int GetEpisodeCount()
        {
            return _dicEpisodeData.Count;
        }

        /// <summary>
        /// Returns null for an unknown episode.
        /// </summary>
        public EpisodeData GetEpisode(int iEpisode)
        {
            EpisodeData Episode = null;

            if ( _dicEpisodeData.ContainsKey(iEpisode) == true )
            {
                Episode = _dicEpisodeData[iEpisode];
            }

            return Episode;
        }
    }

}
