/*
 * Removes mission-assist markers from a blackboard list of objects, using the VR assist UI or the
 * in-game assist UI for each object, then ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetObjectOff : ActionTask {

		public BBParameter<List<GameObject>> _listObject;
        


		protected override void OnExecute() {
			
			int nCount = _listObject.value.Count;
			for ( int i = 0; i < nCount; ++i ) {
				if( _listObject.value[i] == null ) continue;
				Unit unit	=	_listObject.value[i].GetComponent<Unit>();
				// Objects with no Unit component are skipped even if they carry a marker.
				if( unit != null )
				{
					// Outside VR, when the in-game assist UI is absent, nothing is removed for
					// that object.
					if( UIManager.instance.IsVRMode() == true )		//	VR_MissionAssist
					{
						ContentsManager.instance._missionAssistUI.RemoveMissionAssistObj( _listObject.value[i] );
					}
					else if( InGameUI.missionAssistUI != null )
					{
						InGameUI.missionAssistUI.RemoveMissionObj( _listObject.value[i] );
					}
					else
					{
				
					}
				}
			}
			EndAction();
		}
	}
}
