/*
 * Button-based movement scheme. The forward and backward buttons send MoveForward Down with 1 or
 * -1, and the release button sends 0 with Up. Entering the scheme sets the swipe type to
 * horizontal.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TELRATO
{
	public class ClassicController : ControllerBase
	{
		public override void OnEnter()
		{
			base.OnEnter();
			InGameUI.swipeUI.SwipeType = ESwipeType.Horizontal;
		}

		public void OnButtonForward()
		{
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, 1.0f, TELRATO.Input.Device.EButtonStatus.Down);
		}

		public void OnButtonBackward()
		{
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, -1.0f, TELRATO.Input.Device.EButtonStatus.Down);
		}


		public void OnButtonMoveNone()
		{
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, 0.0f, TELRATO.Input.Device.EButtonStatus.Up);
		}

		public override void Reset()
		{
			base.Reset();
			// Sending Up on reset keeps a held forward or backward command from persisting.
			InputManager.instance.SetUIInputCommand(TELRATO.Input.ECommand.MoveForward, 0.0f, TELRATO.Input.Device.EButtonStatus.Up);
		}
	}
}
