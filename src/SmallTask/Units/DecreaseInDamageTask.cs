/*
 * Scales the damage a unit takes for a while, either from every weapon type or from one. Start
 * appends a scaling delegate to the unit's list of damage pre-processors, creating the list when
 * needed. UnApply removes that same delegate and nulls the list once it is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.SmallTask.Units
{
	public class DecreaseInDamageTask : DefaultTask
	{
		protected System.Func<float, EWeaponType, float> _decreaseFunction;
		protected EWeaponType _weaponType;
		
		public DecreaseInDamageTask(Unit unit, EWeaponType typeTarget, float value, float time)
			: base(unit, value, time)
		{
			_weaponType = typeTarget;

			// The multiplier is _value * 0.0001, so a value of 10000 leaves damage unchanged.
			// Example with _value 5000 and incoming damage 200: 200 * 5000 * 0.0001 = 100.
			_decreaseFunction = ( float v, EWeaponType wType)=>
			{
				bool isEffect = true;
				// EWeaponType.None matches every weapon type. Any other type only scales damage of
				// exactly that type and passes other damage through unchanged.
				if( _weaponType != EWeaponType.None )
				{
					if( _weaponType != wType )
					{
						isEffect = false;
					}
				}

				if(isEffect)
				{
					return v * _value * 0.0001f;
				}
				else
				{
					return v;
				}
			};
		}

		public override void Start ()
		{
			if(_unit._ListPrevDamageProcessor == null)
			{
				_unit._ListPrevDamageProcessor = new List<System.Func<float, EWeaponType, float>>(); 
			}
			
			// Inserting at Count appends the delegate, so it runs after any processors already in
			// the list.
			_unit._ListPrevDamageProcessor.Insert(_unit._ListPrevDamageProcessor.Count, _decreaseFunction);

			_state = EState.Update;
		}
		
		protected override void UnApply ()
		{
			if(_unit._ListPrevDamageProcessor != null && _decreaseFunction != null)
			{
				_unit._ListPrevDamageProcessor.Remove(_decreaseFunction);
				
				// The empty list is dropped, and the next Start builds a new one.
				if(_unit._ListPrevDamageProcessor.Count == 0)
				{
					_unit._ListPrevDamageProcessor = null;
				}
			}
			
			_decreaseFunction = null;
		}
	}
}
