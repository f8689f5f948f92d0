/*
 * JSON row shape and stored data for the PvP rank points won or lost, one pair per CombatType.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PvPNationRankScoreJson
	{
		public int CombatType;
		public int WinPoint;
		public int LosePoint;
	}

	public class PvPNationRankScoreData
	{
		public int CombatType;
		public int WinPoint;
		public int LosePoint;
	}
}
