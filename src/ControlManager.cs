/*
 * Picks one of five inspector-assigned input controllers as the active one and runs it each frame.
 * Start initialises all five, selects one from GameManager's stored input type, then hands the
 * gunship's UserController to it. Update calls OnExecute on the active controller only while the
 * adjust UI is closed, the game is not paused and user control is on. Change runs OnExit on the
 * old controller and OnEnter on the new one, then writes the type back to GameManager so both stay
 * in step.
 */
using UnityEngine;

namespace TELRATO
{
	public class ControlManager : MonoBehaviour
	{
		public AnalogUI Controller_Analog;

		public ClassicController Controller_Classic;

		public KeyboardController Controller_Keyboard;

		public GamePadController Controller_GamePad;

		public TouchCameraController Controller_Touch;

		/// <summary>
		/// The controller that receives OnExecute. It is null until Start calls Change. A type that
		/// no case matches leaves it unchanged, so OnExit and then OnEnter run on the same
		/// controller.
		/// </summary>
		public ControllerBase _CurrentController;

		private void Start()
		{
			Controller_Analog.Init();
			Controller_Classic.Init();
			Controller_Keyboard.Init();
			Controller_Touch.Init();
			Controller_GamePad.Init();
			// Change must come before SetUserController, which only writes to whatever controller
			// is current. Change does not copy userController onto a newly chosen controller.
			Change(GameManager.instance._eInputType);
			UserController userController = null;
			if (GameManager.instance._gunshipObject != null)
			{
				userController = GameManager.instance._gunshipObject.GetComponent<UserController>();
			}
			if (userController != null)
			{
				SetUserController(userController);
			}
		}

		public void Reset()
		{
			if (_CurrentController != null)
			{
				_CurrentController.Reset();
			}
		}

		public void Update()
		{
			// Each check returns early, so any one of them skips input for the whole frame.
			if (InGameUI.adjustUI != null && InGameUI.adjustUI.isActiveAndEnabled)
			{
				return;
			}
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}
			if (!GameManager.instance._bUserControl)
			{
				return;
			}
			if (_CurrentController == null)
			{
				return;
			}
			_CurrentController.OnExecute();
		}

		/// <summary>
		/// For non-touch types, true hides all five controller objects and false shows all five,
		/// not only the current one. For TouchCamera the controller object stays active and only
		/// its three images follow b.
		/// </summary>
		public void SetSpecialStageControl(bool b)
		{
			switch (GameManager.instance._eInputType)
			{
			case EInputType.Classic:
			case EInputType.Analog:
			case EInputType.Keyboard:
			case EInputType.XBoxGamepad:
			case EInputType.PSGamepad:
			case EInputType.SamsungGamepad:
				Controller_Analog.gameObject.SetActive(!b);
				Controller_Classic.gameObject.SetActive(!b);
				Controller_Keyboard.gameObject.SetActive(!b);
				Controller_GamePad.gameObject.SetActive(!b);
				Controller_Touch.gameObject.SetActive(!b);
				break;
			case EInputType.TouchCamera:
				Controller_Touch.gameObject.SetActive(true);
				Controller_Touch._touchImage.gameObject.SetActive(!b);
				Controller_Touch._effectImage.gameObject.SetActive(!b);
				Controller_Touch.image.gameObject.SetActive(!b);
				break;
			}
		}

		public void Change(EInputType type)
		{
			if (null != _CurrentController)
			{
				_CurrentController.OnExit();
			}
			switch (type)
			{
			case EInputType.Analog:
				_CurrentController = Controller_Analog;
				break;
			case EInputType.Classic:
				_CurrentController = Controller_Classic;
				break;
			case EInputType.Keyboard:
				_CurrentController = Controller_Keyboard;
				break;
			case EInputType.XBoxGamepad:
			case EInputType.PSGamepad:
			case EInputType.SamsungGamepad:
				_CurrentController = Controller_GamePad;
				break;
			// This is the only case that re-enables objects. It undoes what
			// SetSpecialStageControl(true) hid for the touch type.
			case EInputType.TouchCamera:
				_CurrentController = Controller_Touch;
				Controller_Touch.gameObject.SetActive(true);
				Controller_Touch._touchImage.gameObject.SetActive(true);
				Controller_Touch._effectImage.gameObject.SetActive(true);
				Controller_Touch.image.gameObject.SetActive(true);
				break;
			}
			if (null != _CurrentController)
			{
				_CurrentController.OnEnter();
			}
			// The type is stored even when no case matched it.
			GameManager.instance._eInputType = type;
		}

		public ControllerBase GetControllerBase()
		{
			return _CurrentController;
		}

		public void SetUserController(Controller userController)
		{
			if (_CurrentController != null)
			{
				// Nothing is assigned when no controller is current. The cast throws if the
				// argument is not a UserController.
				_CurrentController.userController = (UserController)userController;
			}
		}
	}
}
