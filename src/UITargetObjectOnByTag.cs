/*
 * Adds mission-assist markers for all units and world objects carrying UnitTag, each with a true
 * flag, and ends in the same frame.
 */
using System.Collections.Generic;
using UnityEngine;

using TELRATO.Common;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetObjectOnByTag : ActionTask 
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
			Unit target = null;
			for(int i = 0; i < listTarget.Count; i++)
			{
				target = listTarget[i];
				if(target == null)
					continue;

				// Inactive units get no marker, while world objects below are added without this
				// check.
				if(target.gameObject.activeSelf == false)
					continue;

				AddMissionAssistObj(target.gameObject, target.teamEnum);
			}
		}
		
		void MissionAssistWorldObject()
		{
			List<WorldObject> listWorldTarget = WorldObjectManager.instance.GetUnitTagList(UnitTag.value);
			int cnt = listWorldTarget.Count;
			
			WorldObject target = null;
			
			for(int i = 0; i < cnt; i++)
			{
				target = listWorldTarget[i];
				if(target == null)
					continue;
				
				AddMissionAssistObj(target.gameObject, target.teamEnum);
			}				
		}
		
		void AddMissionAssistObj(GameObject obj, ETeam teamEnum)
		{
			// Always uses the ContentsManager assist UI, whatever the platform.
			ContentsManager.instance._missionAssistUI.AddMissionAssistObj(obj, teamEnum, true);
		}
	}
}
