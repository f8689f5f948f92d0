/*
 * Registers a mission-assist area at a fixed blackboard position and radius with the
 * ContentsManager assist UI, then ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetPositionOn : ActionTask {

		public BBParameter<Vector3> _postion;
		public BBParameter<float> _radius;

		protected override void OnExecute() {
				
			
			ContentsManager.instance._missionAssistUI.AddMissionAssistArea(_postion.value, _radius.value);
			EndAction();
		}
	}
}
