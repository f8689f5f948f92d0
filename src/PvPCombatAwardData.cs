/*
 * Pairs the JSON row shape of a PvP combat award with the data class that PvPCombatAwardTable
 * stores. Both classes have the same fields, keyed by CombatAwardIndex: gold values and award
 * group indexes for normal wins and losses, and extra gold and award groups for revenge wins and
 * losses.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PvPCombatAwardJson
	{
		public int CombatAwardIndex;
		public int NormalWinGoldValue;
		public int NormalWinAwardGroupIndex;
		public int NormalLoseGoldValue;
		public int NormalLoseAwardGroupIndex;
		public int RevengeWinGoldExtraValue;
		public int RevengeWinAwardGroupIndex;
		public int RevengeLoseGoldExtraValue;
		public int RevengeLoseAwardGroupIndex;
	}

	public class PvPCombatAwardData
	{
		public int CombatAwardIndex;
		public int NormalWinGoldValue;
		public int NormalWinAwardGroupIndex;
		public int NormalLoseGoldValue;
		public int NormalLoseAwardGroupIndex;
		public int RevengeWinGoldExtraValue;
		public int RevengeWinAwardGroupIndex;
		public int RevengeLoseGoldExtraValue;
		public int RevengeLoseAwardGroupIndex;
	}
}
