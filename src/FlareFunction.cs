/*
 * Launches flares on a single input: type 100 arms _invoke only when the condition is usable, the
 * next type 101 requests the invoke and clears both flags, and Cancel disarms.
 */
using UnityEngine;

namespace TELRATO
{
	public class FlareFunction : ActiveSkillCondition.InvokeFunction
	{
		private bool _pressed;
		public FlareFunction(ActiveSkillCondition condition, int tableIndex, params System.Object[] args) : 
			base(condition, tableIndex, args)
		{
		}

		public override void InputProcess(int type)
		{
			switch(type)
			{
			case 100:
				if (_pressed == false &&
					_condition.IsUseable())
				{
					_pressed = true;
					_invoke = true;
				}
				break;
			case 101:
				if (_invoke)
				{
					if(_condition != null)
						_condition.RequestInvoke();
					_invoke = false;
				}

				if (_pressed)
				{
					_pressed = false;
				}
				break;
			}
		}

		public override void Cancel()
		{
			_invoke = false;
			_pressed = false;
		}
	}
}
