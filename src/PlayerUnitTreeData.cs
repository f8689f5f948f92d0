/*
 * Holds one unit tree slot row, mapped directly from JSON by PlayerUnitTreeTable and keyed by
 * UnitTreeSlotIndex.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitTreeData
	{
		public PlayerUnitTreeData()
		{

		}

		public int UnitTreeSlotIndex;
		public int PlayerUnitIndex;
		public int OpenType;
		public int UseLimitGroupIndex;
		public int PriceKind;
		public int PriceValue;
	}
}
