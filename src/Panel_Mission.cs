using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	/// <summary>
	/// Holds the mission entries that are set in the editor.
	/// </summary>
	public class Panel_Mission : TELRATO.UI.Panel
	{
		public MissionItem2[] _listItem;
	}
}
