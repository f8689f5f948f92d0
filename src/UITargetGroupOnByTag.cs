/*
 * Keeps mission-assist markers for every unit and world object carrying UnitTag in step with how
 * close the player is to that group. Every UpdateDelay seconds CheckedTarget rebuilds the group
 * and measures from its first member to the player transform captured at start. Only when the
 * in/out state flips does it clear the previous markers and add new ones: in range every member
 * gets a true flag, out of range only the first does. No path here calls EndAction, so the task
 * runs until the graph stops it.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;
using TELRATO.Common;
using TELRATO.Contents.UI;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UITargetGroupOnByTag : ActionTask {

		public BBParameter<string> UnitTag;
		public BBParameter<float> expandingDistance;//expandingDistance
		public BBParameter<float> collapsesDistance;//collapsesDistance
		public BBParameter<float> UpdateDelay;
		public BBParameter<bool> expandOnStart;

		/// <summary>
		/// Receives the latest measured distance on each check, for viewing only.
		/// </summary>
		[ShowOnly] public BBParameter<float> DistDisplay;

		/// <summary>
		/// Seconds since the last check; set back to zero after each one.
		/// </summary>
		private float delayUpdate = 0f;
		/// <summary>
		/// Starts at eNone, so the first check that finds a group always differs from it and places
		/// markers.
		/// </summary>
		private ERangeState eRangeState = ERangeState.eNone;

		private class TargetGroupOnByTagElement
		{
			public GameObject gameObject = null;
			public ETeam teamEnum = ETeam.Team1;

			public TargetGroupOnByTagElement(GameObject obj, ETeam team)
			{
				gameObject = obj;
				teamEnum = team;
			}
		}
		/// <summary>
		/// Replaced by a new list on every check rather than cleared, so older references keep the
		/// old batch.
		/// </summary>
		List<TargetGroupOnByTagElement> listGameObject = new List<TargetGroupOnByTagElement>();
		/// <summary>
		/// Markers currently placed. After each clear it points at the same list object as
		/// listGameObject, so the next clear removes exactly that batch.
		/// </summary>
		List<TargetGroupOnByTagElement> listMarkedObject = new List<TargetGroupOnByTagElement>();

		/// <summary>
		/// Set once in OnExecute; while null, CheckedTarget does nothing.
		/// </summary>
		private Transform gunshipTF = null;

		enum ERangeState
		{
			eNone = 0,
			eInRange = 1,
			eOutRange = 2,
		}

		protected override void OnExecute()
		{

			gunshipTF = GameManager.instance.GetCurPlayer().gameObject.transform;
			CheckedTarget();
		}

		protected override void OnUpdate()
		{
			delayUpdate += Time.deltaTime;
			// With UpdateDelay 0.5 at 60 fps a check runs about every 30 frames; a value of 0 or
			// less checks every frame.
			if (delayUpdate >= UpdateDelay.value)
			{
				delayUpdate = 0f;
				CheckedTarget();
			}
		}

		void CombineGameObject()
		{
			// Units are added before world objects, so index 0 is the first tagged unit whenever
			// one exists.
			listGameObject = new List<TargetGroupOnByTagElement>();

			List<Unit> listTarget = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
			int unitCnt = listTarget.Count;
			for (int i = 0; i < unitCnt; i++)
			{
				TargetGroupOnByTagElement element = new TargetGroupOnByTagElement(listTarget[i].gameObject, listTarget[i].teamEnum);
				listGameObject.Add(element);
			}
			List<WorldObject> listWorldTarget = WorldObjectManager.instance.GetUnitTagList(UnitTag.value);
			int worldObjectCnt = listWorldTarget.Count;
			for (int i = 0; i < worldObjectCnt; i++)
			{
				TargetGroupOnByTagElement element = new TargetGroupOnByTagElement(listWorldTarget[i].gameObject, listWorldTarget[i].teamEnum);
				listGameObject.Add(element);
			}
		}

		void RemoveAssistUI()
		{
			int cnt = listMarkedObject.Count;
			for (int i = 0; i < cnt; i++)
			{
				ContentsManager.instance._missionAssistUI.RemoveMissionAssistObj(listMarkedObject[i].gameObject);
			}
			// Sharing the reference is enough because CombineGameObject assigns a new list instead
			// of emptying this one.
			listMarkedObject = listGameObject;
		}


		void InRangeTarget()
		{
			RemoveAssistUI();
			int total = listGameObject.Count;

			Contents.UI.MissionAssistUI assistUI = ContentsManager.instance._missionAssistUI;
			if(assistUI == null)
				return ;
			
			TargetGroupOnByTagElement nextElement = null;
			for (int i = 0; i < total; i++)
			{
				nextElement = listGameObject[i];
				// Every member gets true here, unlike OutRangeTarget.
				assistUI.AddMissionAssistObj(nextElement.gameObject, nextElement.teamEnum, true);
			}
		}

		void OutRangeTarget()
		{
			RemoveAssistUI();

			int total = listGameObject.Count;
			
			Contents.UI.MissionAssistUI assistUI = ContentsManager.instance._missionAssistUI;
			if(assistUI == null)
				return ;
			
			TargetGroupOnByTagElement nextElement = null;
			for (int i = 0; i < total; i++)
			{
				nextElement = listGameObject[i];
				if (i == 0)
					assistUI.AddMissionAssistObj(nextElement.gameObject, nextElement.teamEnum, true);	// 그룹의 첫번째 오브젝트만 미니맵에 표시
				else
					assistUI.AddMissionAssistObj(nextElement.gameObject, nextElement.teamEnum, false);	// 그룹의 첫번째 오브젝트만 미니맵에 표시
			}
		}

		void CheckedTarget()
		{
            if (gunshipTF == null)
            {
                return;
            }

			CombineGameObject();
            // An empty group leaves both the state and the existing markers as they are until
            // members reappear.
            if (listGameObject.Count == 0)
            {
                return;
            }


			// Only the first member's position is measured; where the other members are has no
			// effect on the state.
			float fDistance = Vector3.Distance(listGameObject[0].gameObject.transform.position, gunshipTF.position);
			DistDisplay.value = fDistance;

			// Strict comparison: with expandingDistance 100, a distance of 99.9 is in range and
			// exactly 100 is out of range.
			ERangeState eNextState = fDistance < expandingDistance.value ? ERangeState.eInRange : ERangeState.eOutRange;
			// Markers are rebuilt only on a flip, so members that gain the tag while the state
			// holds get no marker until the next flip.
			if (eRangeState != eNextState)
			{
				eRangeState = eNextState;
				switch (eRangeState)
				{
					case ERangeState.eInRange:
						InRangeTarget();
						break;
					case ERangeState.eOutRange:
						OutRangeTarget();
						break;

				}
			}
        }
	}
}
