/*
 * Calls MakeVulnerable on every unit the UnitManager returns for UnitTag, then ends in the same
 * frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;
using UnityEngine;


namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitVulnerableByGroup : ActionTask 
	{
		public BBParameter<string> UnitTag;

		protected override void OnExecute() {

			List<Unit> listTarget = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);

			for (int i = 0; i < listTarget.Count; i++)
			{
                listTarget[i].MakeVulnerable();
			}

			EndAction();
		}
	}
}
