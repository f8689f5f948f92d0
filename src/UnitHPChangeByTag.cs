/*
 * Changes the HP of every unit carrying UnitTag by a fraction of each unit's maximum, _count
 * times: once on execute and then every _timeInterval seconds. It ends after the last tick. A
 * positive _ratio heals up to maxHP, a negative one applies damage through Unit.Damage, and zero
 * changes nothing.
 */
using System.Collections.Generic;
using UnityEngine;

using TELRATO.Common;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitHPChangeByTag : ActionTask 
	{
		public BBParameter<string> UnitTag;
		public BBParameter<float> _ratio;
		public BBParameter<float> _timeInterval;
		public BBParameter<int> _count;
		
		private float _accumTime;
		private int _accumCount;

		protected override void OnExecute() 
		{
			_accumTime = 0;
			_accumCount = 0;
			
			List<Unit> listTarget = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
			
			for (int i = 0; i < listTarget.Count; i++)
			{
				HPChange(listTarget[i], _ratio.value);
			}
			

			// A tick counts even when no unit has the tag; a _count of 1 or less ends after this
			// first pass.
			_accumCount++;					
			if (_accumCount >= _count.value)
			{
				EndAction();
				return;
			}
		}

		protected override void OnUpdate() {
			base.OnUpdate();

			_accumTime += Time.deltaTime;
			if (_accumTime >= _timeInterval.value)
			{
				// Resetting to zero drops the overshoot, so each interval lasts at least
				// _timeInterval.
				_accumTime = 0;
				
				// Fetched again on every tick, so units that gain or lose the tag between ticks
				// are included or dropped.
				List<Unit> listTarget = UnitManager.instance.GetUnitTagUnitList(UnitTag.value);
		
				for (int i = 0; i < listTarget.Count; i++)
				{
					HPChange(listTarget[i], _ratio.value);
				}
				
				_accumCount++;					
				if (_accumCount >= _count.value)
				{
					EndAction();
					return;
				}
			}
		}
		
		void HPChange(Unit unit, float ratio)
		{
			// Null entries are skipped without stopping the rest of the pass.
			if(unit == null)
				return;
				
			if (_ratio.value == 0)
			{
				// 아무것도 실행하지 않음.
			}
			else if (_ratio.value > 0)
			{
				// Example: maxHP 150 and ratio 0.1 add 15; an hp above maxHP afterwards is clamped
				// back to maxHP.
				unit.hp += (int)(unit.maxHP * ratio);
				if (unit.hp > unit.maxHP)
				{
					unit.hp = unit.maxHP;
				}
			}
			else if (_ratio.value < 0)
			{
				UnitDamage param = new UnitDamage();
				// Example: maxHP 150 and ratio -0.2 give a damage value of 30 with a zero hit
				// position.
				param._fDamage = unit.maxHP * -ratio;
				param._vPos = Vector3.zero;
				
				unit.Damage(param);					
			}
		}
	}
}
