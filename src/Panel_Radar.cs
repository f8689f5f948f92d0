/*
 * Panel holding references to a RadarUI and an Image, with no behavior of its own.
 */
using TELRATO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO 
{
	public class Panel_Radar : TELRATO.UI.Panel   
	{
		public RadarUI radar;
		public Image RadarImage;
	}
}
