/*
 * Holds the mission type and mission info text references for one briefing mission line.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class MissionBriefingMissionItem : MonoBehaviour
	{
		public Text missionType;
		public Text missionInfo;

		void Start()
		{
		}

		public void SetMission()
		{
			
		}
	}
}
