/*
 * Switches the player's cockpit shutter to the OPEN state when both the player and its shutter
 * exist, then ends.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 유저 셔터 열기 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO GamePlay")]
	public class UserShutterOpen : NodeCanvas.Framework.ActionTask
	{	
		protected override void OnExecute() 
		{
			if(GameManager.Player != null && GameManager.Player._cockpitShutter != null)
			{
				GameManager.Player._cockpitShutter.SetState(CockpitShutter.STATE.OPEN);
			}

			EndAction();
		}
	}
}
