/*
 * Runtime wrapper for one stage of an episode. Init copies the stage base index and builds one
 * DifficultyInfo for each of the first three entries of the stage's difficulty list. It looks each
 * entry up in the difficulty table, and GetDifficultyInfo returns them by slot 0 to 2.
 */
using System.Collections.Generic;

namespace TELRATO
{
    public class StageInfo
    {
        public int _iEpisode;
        public int _iStage;
        /// <summary>
        /// Not set by Init; stays 0 unless changed from outside.
        /// </summary>
        public int _openDiffculty = 0;
        public StageBaseData _stageBaseData;
        public Dictionary<int, DifficultyInfo> _dicDifficultyInfo = new Dictionary<int, DifficultyInfo>();

        /// <summary>
        /// Needs DifficultyIndexList to hold at least three entries, or the index throws. A second
        /// call on the same object throws on the duplicate dictionary key.
        /// </summary>
        public void Init(int iEpisode, StageBaseData stageBaseData)
        {
            _iEpisode = iEpisode;
            _iStage = stageBaseData.StageBaseIndex;
            _stageBaseData = stageBaseData;

            for (int i = 0; i < 3; ++i)
            {
                int iDifficultyIndex = stageBaseData.DifficultyIndexList[i];
                DifficultyData data = Singleton<TableManager>.instance.difficultyTable.GetDifficultyData(iDifficultyIndex);

                DifficultyInfo info = new DifficultyInfo();
                info.Init(_iEpisode, _iStage, data);
                // The key is the slot position 0 to 2, not the difficulty index read from the
                // table.
                _dicDifficultyInfo.Add(i, info);
            }
        }

        /// <summary>
        /// Returns null for any slot outside 0 to 2 or before Init has run.
        /// </summary>
        public DifficultyInfo GetDifficultyInfo(int iDifficulty)
        {
            DifficultyInfo info = null;
            if ( _dicDifficultyInfo.ContainsKey(iDifficulty) == true )
            {
                info = _dicDifficultyInfo[iDifficulty];
            }

            return info;
        }
    }
}
