/*
 * Holds one unit upgrade row. PlayerUnitData adds HP_addValue and ArmorPower_addValue to the base
 * stats, measured in ten-thousandths of the base value.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitUpgradeData
	{
		public PlayerUnitUpgradeData()
		{
		}

		public int PlayerUnitUpgradeIndex;
		public int UpgradeType;
		public int SkinNum;
		public int HP_addValue;
		public int ArmorPower_addValue;
		public int AmmoTotalCount_addValue;
		public int PriceKind;
		public int PriceValue;

	}
}
