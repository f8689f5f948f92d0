/*
 * Passes the disabled units carrying UnitTag, as a new list copy, to CampaignManager.CreateUnit
 * together with _dealy (0.2 by default). The task then ends without waiting for that call's
 * outcome.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Linq;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitEnableByGroup : ActionTask 
	{
		public BBParameter<string> UnitTag;

		public BBParameter<float> _dealy = 0.2f;

		protected override void OnExecute() {

			//{260801} : 비활성화 되어있는 유닛의 넣어 주도록 수정함.
			//{260801} : 함수명이랑 다르게 비활성화된 대상만 가져온다.
			List<Unit> listTarget = UnitManager.instance.GetDisableUnitTag(UnitTag.value);
			Singleton<CampaignManager>.instance.CreateUnit(listTarget.ToList(),_dealy.value);

			EndAction();
		}
	}
}
