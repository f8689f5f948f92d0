/*
 * Each OnExecute, if the shared user controller's movement is not moving, calls MoveNoneFB on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO
{
	public class KeyboardController : ControllerBase
	{
		public override void OnEnter()
		{
			base.OnEnter();
		}

		public override void OnExecute()
		{
			base.OnExecute();
			if (_userController == null || _userController.movement == null)
				return;
			
			Movement movement = _userController.movement;
			if (!movement.ismoveing)
			{
				movement.MoveNoneFB();
			}
		}
	}
}
