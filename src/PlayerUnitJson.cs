/*
 * Mirrors one JSON row of the player unit table as LitJson maps it. PlayerUnitTable copies it into
 * PlayerUnitData and turns the string group and price fields into int lists through
 * TableManager.ConvertStringToIntList. RadarGroupIndex and EngineGroupIndex land in RadarIndexs
 * and EngineIndexs.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitJson
	{
		public int PlayerUnitIndex;
		public int ModelNum;
		public int UnitName;
		public int UnitType;
		public int UnitClass;
		public int UnitTierRank;
		public int HP;
		public int ArmorPower;
		public int VehicleMoveIndex;
		public string WeaponBaseGroupIndex;
		public string RadarGroupIndex;
		public string EngineGroupIndex;
		public string PlayerUnitLevelGroupIndex;
		public string CockPitIndex;
		public string MobileResourcePath;
		public string CockpitResourcePath;
		public int Icon;
		public int UnitInfo;
		public string RotorSound;
		public int ShieldGroupIndex;
		public int SkinGroupIndex;
		public float GunUpMaxDegree;
		public float GunDownMaxDegree;
		public float GunHorizontalMaxDegree;
		public int ModuleSlotCount;
		public string ModuleSlotPriceKind;
		public string ModuleSlotPriceValue;
		public int PlayerUnitSkillGroupIndex;
	}
}
