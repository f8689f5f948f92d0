/*
 * Plays the stage start sequence and then hands control to the player. ShowFromStart plays the
 * panel animation and the pilot's start animation and turns on the cockpit start effect. The
 * panel's end callback, OnDirectingEnd, opens the shutter and radar outside special stages,
 * unpauses, hides the shutter UI, resets canvas order, restores input, turns the effect off and
 * hides this panel. ShowFromPause skips the animation and runs that end step at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO.Contents.UI
{
	public class StartDirectingUI : TELRATO.UI.Base<Panel_StartDirecting>
	{
		
		Pilot _pilot;
		CockpitLink _cockpitLink;
		public StartDirectingUI()
		{
			panelName = "Panel_StartDirecting";
			panelVRName = "ui_Panel_StartDirecting_WS";
		}

		public override void OnLoadPanel()
		{
			// Does not call base.OnLoadPanel; it only wires the end callback.
			_panel._onDirectingEnd = OnDirectingEnd;
		}
		
		public override void Show()
		{			
			base.Show();	
		}
		
		public void ShowFromPause()
		{			
			Show();	
			
			OnDirectingEnd();
		}

		public void ShowFromStart()
		{
			Show();

			if(_panel != null)
			{
				_panel.Play();
				
				GameObject gunship = GameManager.instance._gunshipObject;
				if(gunship != null)
				{
					_pilot = gunship.GetComponentInChildren<Pilot>();
					if(_pilot != null)
					{
						_pilot.PlayStartDirecting();
					}
					
					// Kept in a field so OnDirectingEnd can turn the effect off later.
					_cockpitLink = gunship.GetComponentInChildren<CockpitLink>();
					if(_cockpitLink != null && _cockpitLink.fxStartUIPanel != null)
					{
						_cockpitLink.fxStartUIPanel.gameObject.SetActive(true);						
					}
				}
			}
		}

		public void OnDirectingEnd()
		{					
			if(GameManager.instance.StageType != EStageType.Special)
			{
				User curPlayer = GameManager.instance.GetCurPlayer();
							
				if(curPlayer != null && curPlayer._cockpitShutter != null)
				{
					curPlayer._cockpitShutter.SetState(CockpitShutter.STATE.OPEN);
				}
				
				TSingleton<ContentsManager>.instance._radarUI.SetActive(true);
			}
			
			TSingleton<GameEnviroment>.instance.isPauseGame = false;
			TSingleton<ContentsManager>.instance._shutterUI.Hide();			
			UIManager.instance.SetWorldCanvasOrderInLayer(0);
			TSingleton<CommandManager>.instance.UIInput(false, false, true);
			TSingleton<CommandManager>.instance.UIOption(true);
			
			// Reached from ShowFromPause, _cockpitLink may be null or left from an earlier start.
			if(_cockpitLink != null && _cockpitLink.fxStartUIPanel != null)
			{
				_cockpitLink.fxStartUIPanel.gameObject.SetActive(false);
			}

			// On Daydream only, the VR axis input is reinitialised.
			if(Framework.instance._platform == Framework.Platform.Daydream)
			{
				InputManager.instance.InitGoogleVRAxis();
			}
			
			Hide();		

			TSingleton<GameEnviroment>.instance.isCheckAdjust = true;
			
		}
	}
}
