/*
 * Ends on the same call that starts it; OnUpdate adds nothing to the base behaviour.
 */
using UnityEngine;
namespace TELRATO.FSM
{
	public class ResetToIdle : ActionTask<AIAgent>
	{

		public ResetToIdle()
		{
		}

		/// <summary>
		/// 动作执行一次
		/// </summary>
		protected override void OnExecute()
		{
            base.OnExecute();

			EndAction();
		}

		/// <summary>
		/// 动作跟新
		/// </summary>
		protected override void OnUpdate()
		{
            base.OnUpdate();

		}
	}
}
