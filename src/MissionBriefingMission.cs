/*
 * A mission entry that holds star images; Start fetches the Button on the same object and replaces
 * any Inspector reference.
 */
using UnityEngine;
using System.Collections; using System.Collections.Generic;
using UnityEngine.UI;

using TELRATO;

namespace TELRATO
{
	public class MissionBriefingMission : MonoBehaviour
	{
		public Button button;
		public Image[] stars;

		void Start()
		{
			button = GetComponent<Button>();
		}

		public void SetMission()
		{
			
		}
	}
}
