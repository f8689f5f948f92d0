/*
 * Removes the mission-assist area from the ContentsManager assist UI and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetZoneOff : ActionTask {


		protected override void OnExecute() {

			ContentsManager.instance._missionAssistUI.RemoveMissionAssistArea();
			EndAction();
		}
	}
}
