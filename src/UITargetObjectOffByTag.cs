/*
 * Removes mission-assist markers from every unit and every world object carrying UnitTag, then
 * ends in the same frame. Both tag lookups feed RemoveMissionAssistObj, which picks the assist UI
 * from the running platform.
 */
using System.Collections.Generic;
using UnityEngine;

using TELRATO.Common;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetObjectOffByTag : ActionTask 
	{
		public BBParameter<string> UnitTag;

		protected override void OnExecute() 
		{	
			MissionAssistUnit();
			MissionAssistWorldObject();		
			EndAction();
		}
		
		void MissionAssistUnit()
		{
			List<Unit> listTarget = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
			
			for(int i = 0; i < listTarget.Count; i++)
			{
				// Null entries in the manager's list are skipped.
				if(listTarget[i] == null)
					continue;

				RemoveMissionAssistObj(listTarget[i].gameObject);
			}
		}
		
		void MissionAssistWorldObject()
		{
			List<WorldObject> listWorldTarget = WorldObjectManager.instance.GetUnitTagList(UnitTag.value);
			int worldObjectCnt = listWorldTarget.Count;
			for(int i = 0; i < worldObjectCnt; i++)
			{
				if(listWorldTarget[i] == null)
					continue;

				RemoveMissionAssistObj(listWorldTarget[i].gameObject);
			}				
		}

		void RemoveMissionAssistObj(GameObject obj)
		{
			// GearVR and Daydream use the ContentsManager assist UI. Every other platform uses the
			// in-game one and does nothing if it is absent. UITargetObjectOff instead asks
			// UIManager whether VR mode is on.
			switch (Framework.instance._platform) 
			{
				case Framework.Platform.GearVR:
				case Framework.Platform.Daydream:
				{
					ContentsManager.instance._missionAssistUI.RemoveMissionAssistObj(obj);
				}
				break;
				default:
				{
					if( InGameUI.missionAssistUI != null )
					{
						InGameUI.missionAssistUI.RemoveMissionObj(obj);                
					}
					else
					{

					}

				}
				break;
			}

     

		}
	}
}
