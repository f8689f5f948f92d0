/*
 * Binds the lobby debug window to one curved panel on the Popup layer, used for both normal and VR
 * display.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	public class DebugWindowLobbyUI : TELRATO.UI.Base<Panel_DebugWindow_Lobby>
	{
		public DebugWindowLobbyUI()
		{
			panelName = "ui_Panel_DebugWindow_Lobby_CURVED";
			panelVRName = "ui_Panel_DebugWindow_Lobby_CURVED";
			layerName = "Popup";
		}
	}
}
