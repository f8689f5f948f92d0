/*
 * Gives a unit a temporary bonus to its shield maximum. Start looks up a shield table row using
 * the task value as its index, attaches a Plus attribute with that row's MaxSP to the shield's
 * maximum, and fills the shield by the same amount. UnApply releases the attribute and clamps the
 * current shield value to the maximum.
 */
using UnityEngine;

namespace TELRATO.SmallTask.Units
{
	public class AddShieldTask : DefaultTask
	{
		protected AttributeUnit _aUnit;

		public AddShieldTask(Unit unit, float value, float time)
			: base(unit, value, time)
		{
		}

		public override void Start ()
		{
			// A unit without a shield completes at once and never enters Update.
			if( _unit._UnitShield != null )
			{
				ShieldBaseElem elem = Singleton<TableManager>.instance.shieldBaseTable.FindData( (int)_value );
				if( elem != null )
				{
					_aUnit = new AttributeUnit.Plus(elem.MaxSP);
					_unit._UnitShield._maxValueData.AddUnit(_aUnit);
					// A broken shield is refilled through Recorvery, an intact one through Regen,
					// both with the row's MaxSP.
					if( _unit._UnitShield.IsBroken() )
					{
						_unit._UnitShield.Recorvery(elem.MaxSP);
					}
					else
					{
						_unit._UnitShield.Regen(elem.MaxSP);
					}
				}
				// If no table row matches, the task still enters Update, but _aUnit stays null, so
				// UnApply has nothing to undo.
				_state = Task.EState.Update;
			}
			else
			{
				_state = Task.EState.Complete;
			}
		}

		protected override void UnApply ()
		{
			if(_aUnit != null)
			{
				_aUnit.Release();
				_aUnit = null;

				// After the bonus is released the current value may be above the maximum, so it is
				// clamped down to it.
				if(_unit._UnitShield._CurValue > _unit._UnitShield._MaxValue)
				{
					_unit._UnitShield._CurValue = _unit._UnitShield._MaxValue;
				}
			}
		}
	}
}
