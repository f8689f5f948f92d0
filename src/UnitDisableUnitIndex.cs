/*
 * Calls DisableUnit on every unit the UnitManager returns for _unitIndex, then ends in the same
 * frame; an empty list simply ends.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitDisableUnitIndex : ActionTask 
	{
		public BBParameter<int> _unitIndex;

		protected override void OnExecute() {

			List<Unit> listTarget = UnitManager.instance.GetUnitIndex(_unitIndex.value);

			for (int i = 0; i < listTarget.Count; i++)
			{
                listTarget[i].DisableUnit();
			}

			EndAction();
		}
	}
}
