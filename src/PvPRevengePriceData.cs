/*
 * JSON row shape and stored data for a revenge price: a PriceKind and a PriceValue under one
 * RevengePriceIndex.
 */
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PvPRevengePriceJson
	{
		public int RevengePriceIndex;
		public int PriceKind;
		public int PriceValue;
	}

	public class PvPRevengePriceData
	{
		public int RevengePriceIndex;
		public int PriceKind;
		public int PriceValue;
	}
}
