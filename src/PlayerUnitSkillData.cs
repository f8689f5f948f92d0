/*
 * Holds one skill row after PlayerUnitSkillTable has converted it, keyed by Index. It differs from
 * PlayerUnitSkillJson in two ways: RechargePeriod is already scaled by 0.001 into a float, and the
 * property is named AbilitypointQuantity.
 */
using System;
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitSkillData
	{
		public PlayerUnitSkillData()
		{

		}

		public int Index { get; set; }
		public string SkillType { get; set; }
		public int SkillIndex { get; set; }
		public int AbilitypointQuantity { get; set; }
		public int InitAbilityPointQuantity { get; set; }
		public int AbilityPointConsumption { get; set; }
		public int RechargeType { get; set; }
		public int PerformRestrictionType { get; set; }
		public float RechargePeriod { get; set; }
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
