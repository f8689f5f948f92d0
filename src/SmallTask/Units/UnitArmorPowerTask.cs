/*
 * Raises a unit's armor power by a share of its head value while the task runs, and releases that
 * attribute in UnApply.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Units
{
	public class UnitArmorPowerTask : DefaultTask
	{
		protected AttributeUnit _aUnit;
		
		public UnitArmorPowerTask(Unit unit, float value, float time)
			: base(unit, value, time)
		{
		}

		public override void Start ()
		{
			// Example: a head value of 50 with _value 2000 gives 50 * 2000 * 0.0001 = 10 extra
			// armor power.
			_aUnit = new AttributeUnit.Plus(_unit._CurArmorPowerData.GetHeadValue() * _value * 0.0001f);
			_unit._CurArmorPowerData.AddUnit(_aUnit);
			_state = EState.Update;
		}

		protected override void UnApply ()
		{
			if(_aUnit != null)
			{
				_aUnit.Release();
				_aUnit = null;
			}
		}
	}
}
