/*
 * Changes one unit's HP by a fraction of its maximum, _count times: once on execute and then every
 * _timeInterval seconds, ending after the last change. HPChange heals for a positive _ratio,
 * clamped to maxHP, and applies a negative one through Unit.Damage.
 */
using TELRATO.Common;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using LitJson;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitHPChange : ActionTask {

		public BBParameter<GameObject> _unitObject;
		public BBParameter<float> _ratio;
		public BBParameter<float> _timeInterval;
		public BBParameter<int> _count;
		private Unit _unit;
		
		private float _accumTime;
		private int _accumCount;

		protected override void OnExecute() {

			_unit = _unitObject.value.GetComponent<Unit>();
			
			_accumTime = 0;
			_accumCount = 0;

			// Without a Unit, this first tick is not counted, so OnUpdate runs _count further
			// intervals before ending.
			if (_unit != null)
			{
				HPChange(_unit, _ratio.value);
			
				_accumCount++;
				// With _count 3 and _timeInterval 2, changes happen at 0 s, 2 s and 4 s and then
				// the task ends; a _count of 1 or less ends here.
				if (_accumCount >= _count.value)
				{
					EndAction();
					return;
				}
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
				
				if (_unit != null)
				{
					HPChange(_unit, _ratio.value);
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
			if(unit == null)
				return;
				
			if (_ratio.value == 0)
			{
				// 아무것도 실행하지 않음.
			}
			else if (_ratio.value > 0)
			{
				// Example: maxHP 200 and ratio 0.25 add 50, so hp 180 becomes 230 and is clamped
				// to 200. The int cast truncates, so maxHP 99 at 0.05 adds 4.
				unit.hp += (int)(unit.maxHP * ratio);
				if (unit.hp > unit.maxHP)
				{
					unit.hp = unit.maxHP;
				}
			}
			else if (_ratio.value < 0)
			{
				UnitDamage param = new UnitDamage();
				// Example: maxHP 200 and ratio -0.1 give a damage value of 20.
				param._fDamage = unit.maxHP * -ratio;
				param._vPos = Vector3.zero;
				
				unit.Damage(param);					
			}
		}
	}
}
