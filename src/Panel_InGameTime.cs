using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	/// <summary>
	/// Shows a preformatted match time string as it is given.
	/// </summary>
	public class Panel_InGameTime : TELRATO.UI.Panel   
	{
		public Text _timeText;
		
		public void Display(string value)
		{
			_timeText.text = value;
		}
	}
}
