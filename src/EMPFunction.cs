/*
 * Charges an EMP by holding input. Type 100 sets _pressed, and FunctionUpdate adds frame time
 * while the condition is usable, arming _invoke once the total exceeds the table's
 * InputTimeRequirement. Type 101 requests the invoke only if it is armed.
 */
using UnityEngine;

namespace TELRATO
{
	public class EMPFunction : ActiveSkillCondition.InvokeFunction
	{
		private bool _pressed = false;
		private float _elapsedTime = 0.0f;

		protected SkillEffectEMPData _tableData = null;

		public EMPFunction(ActiveSkillCondition condition, int tableIndex, params System.Object[] args) : 
			base(condition, tableIndex, args) 
		{
			_Updater = FunctionUpdate;

			_tableData = 
				TableManager.instance.skillEffectEmpTable.FindData(tableIndex);
		}

		public override void InputProcess(int type)
		{
			switch (type)
			{
			case 100:
				if (_pressed == false)
				{
					_pressed = true;
				}
				break;
			case 101:
				if (_invoke)
				{
					if (_condition != null)
						_condition.RequestInvoke();
					_invoke = false;
				}

				if (_pressed)
				{
					_pressed = false;

					_elapsedTime = 0.0f;
				}
				break;
			}
		}

		/// <summary>
		/// With a 2.0 s requirement, releasing after 1.5 s resets the timer without invoking;
		/// losing usability mid-hold also resets it.
		/// </summary>
		public void FunctionUpdate()
		{
			if (_pressed &&
				_condition.IsUseable())
			{
				_elapsedTime += Time.deltaTime;
				if (_elapsedTime > _tableData.InputTimeRequirement)
				{
					_invoke = true;
				}
			}
			else
			{
				_elapsedTime = 0.0f;
			}
		}

		public override void Cancel()
		{
			_pressed = false;
			_invoke = false;

			_elapsedTime = 0.0f;
		}
	}
}
