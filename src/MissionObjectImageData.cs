/*
 * Plain record tying an instance ID to a Unit and its Image.
 */
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	#region UI 클래스 모음
	public class MissionObjectImageData
	{
		public int			_iInstanceID;
		public Unit			_unit;
		public Image		_image;
	}
	#endregion
}
