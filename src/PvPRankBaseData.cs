/*
 * JSON row shape and stored data for a PvP rank. The string fields of PvPRankBaseJson become int
 * lists in PvPRankBaseData, while RankNum and SeasonAwardIndex stay single ints.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

 

namespace TELRATO
{
	public class PvPRankBaseJson
	{
		public int RankNum;
		public string UpDownSetIndex;
		public string CombatAwardIndex;
		public int SeasonAwardIndex;
		public string RevengePriceIndex;
	}

	public class PvPRankBaseData
	{
		public int RankNum;
		public List<int> UpDownSetIndexs;
		public List<int> CombatAwardIndexs;
		public int SeasonAwardIndex;
		public List<int> RevengePriceIndexs;
	}
}
