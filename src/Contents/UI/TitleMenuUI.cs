/*
 * Shows the title menu panel, which has only a VR panel name, and passes a game mode to it as the
 * title.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class TitleMenuUI : TELRATO.UI.Base<Panel_TitleMenu>
	{
		
		public TitleMenuUI()
		{
			panelName = string.Empty;
			panelVRName = "ui_Panel_TitleMenu_WS";
		}
				
		public override void Show()
		{
			base.Show();
			
			if(_panel == null)
			{
				return;
			}
		}
		
		public void SetTitle(EGameMode mode)
		{			
			_panel.SetTitle(mode);
		}
	}
}
