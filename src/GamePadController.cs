/*
 * Activates its GameObject on enter; OnExecute is empty and skips the base call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO
{
	public class GamePadController : ControllerBase
	{
		public override void OnEnter()
		{
			base.OnEnter();
		}

		public override void OnExecute()
		{
		}
	}
}
