/*
 * JSON row shape and stored data for a season reset entry: a RankNum with its SeasonMedal and
 * SeasonResetRank values.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PvPSeasonResetJson
	{
		public int RankNum;
		public int SeasonMedal;
		public int SeasonResetRank;
	}

	public class PvPSeasonResetData
	{
		public int RankNum;
		public int SeasonMedal;
		public int SeasonResetRank;
	}
}
