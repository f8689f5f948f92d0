/*
 * Binds the in-game debug window to one world-space panel on the Popup layer, used for both normal
 * and VR display.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 디버그 창
	/// </summary>
	public class DebugWindowUI : TELRATO.UI.Base<Panel_DebugWindow>
	{
		/// <summary>
		/// 생성자
		/// </summary>
		public DebugWindowUI()
		{
			panelName 		= "ui_Panel_DebugWindow_WS";
			panelVRName 	= "ui_Panel_DebugWindow_WS";

			layerName				= "Popup";
		}
	}
}
