/*
 * Registers a mission-assist area centred where the guide object is at execution time, with
 * _zoneRange as its radius. Later movement of that object is not followed.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.UI;


namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetZoneOn : ActionTask {

		public BBParameter<GameObject> _guideObject;
		public BBParameter<float> _zoneRange;



		protected override void OnExecute() {

			ContentsManager.instance._missionAssistUI.AddMissionAssistArea(_guideObject.value.transform.position, _zoneRange.value);
			EndAction();
		}
	}
}
