/*
 * Mirrors one JSON row of the table_PlayerUnitSkill asset. RechargePeriod is read as an int here
 * and becomes a float scaled by 0.001 when PlayerUnitSkillTable copies the row into
 * PlayerUnitSkillData.
 */
using System;
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitSkillJson
	{
		public PlayerUnitSkillJson()
		{

		}

		public int Index { get; set; }
		public string SkillType { get; set; }
		public int SkillIndex { get; set; }
		public int AbilityPointQuantity { get; set; }
		public int InitAbilityPointQuantity { get; set; }
		public int AbilityPointConsumption { get; set; }
		public int RechargeType { get; set; }
		public int PerformRestrictionType { get; set; }
		public int RechargePeriod { get; set; }
		public int RechargeAmount { get; set; }
		public int RechargeCount { get; set; }
		public int CumsumptionPolicy { get; set; }
		public int TitleCaptionIndex { get; set; }
		public int ProfileStringIndex { get; set; }
		public int DescCaptionIndex { get; set; }
		public string Icon { get; set; }
		public int SystemPopUpStringIndex { get; set; }
	}
}
