/*
 * Holds one parsed parts-table row before PartsManager converts its integer type to EPartsType.
 */
using UnityEngine;

namespace TELRATO
{
	public class JsonPartsData
	{
		public int					_iIndex;
		public int					_iPartsType;
		public string				_strModelPath = string.Empty;
		public string				_strBoneName = string.Empty;

		public JsonPartsData()
		{
		}
	}
}
