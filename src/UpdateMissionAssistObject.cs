/*
 * Asks the MissionManager to refresh its mission-assist objects once, then ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UpdateMissionAssistObject : ActionTask {


		protected override void OnExecute() {

			Singleton<MissionManager>.instance.UpdateMissionAssistObject();
			EndAction();
		}
	}
}
