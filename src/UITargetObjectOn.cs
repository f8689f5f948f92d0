/*
 * Adds mission-assist markers for each object in a blackboard list that has a Unit component,
 * passing the unit's team and its RenderVisible value as the flag.
 */
using System.Collections.Generic;
using TELRATO.Contents.UI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetObjectOn : ActionTask 
	{

		public BBParameter<List<GameObject>> _listObject;

		protected override void OnExecute() 
		{
			Contents.UI.MissionAssistUI assistUI = ContentsManager.instance._missionAssistUI;
			// If the assist UI is missing, the task ends without adding markers.
			if(assistUI == null)
			{
				EndAction();
				return ;
			}

			AddMissionAssistObj(assistUI);

			EndAction();
		}

		void AddMissionAssistObj(Contents.UI.MissionAssistUI missionAssistUI)
		{
			int nCount = _listObject.value.Count;
			for ( int i = 0; i < nCount; ++i )
			{
				// Null entries and objects without a Unit are passed over without a marker.
				if( _listObject.value[i] != null )
				{
					Unit unit	=	_listObject.value[i].GetComponent<Unit>();
					if( unit != null )
					{
						missionAssistUI.AddMissionAssistObj( _listObject.value[i], unit.teamEnum, unit.RenderVisible );
					}
				}
				else
				{
				}
			}
		}
	}
}
