/*
 * Holds one part's table entry: its index key, part type, model path and socket bone name.
 */
using UnityEngine;

namespace TELRATO
{
	public class PartsData
	{
		public int			_iIndex							= 0;
		public EPartsType 	_ePartsType						= EPartsType.Weapon;
		public string		_strModelPath					= string.Empty;
		public string		_strBoneName					= string.Empty;

		public PartsData()
		{

		}
	}
}
