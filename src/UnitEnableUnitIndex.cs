/*
 * Calls EnableUnit on every disabled unit the UnitManager returns for _unitIndex, all in one
 * frame, then ends.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitEnableUnitIndex : ActionTask 
	{
		public BBParameter<int> _unitIndex;

		protected override void OnExecute() {

			//{260801} : 비활성화 되어있는 유닛의 넣어 주도록 수정함.
			List<Unit> listTarget = UnitManager.instance.GetDisableUnitIndex(_unitIndex.value);
			
			for (int i = 0; i < listTarget.Count; i++)
			{
                listTarget[i].EnableUnit();
			}

			EndAction();
		}
	}
}
