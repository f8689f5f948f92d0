/*
 * Base for the on-screen control schemes. OnEnter activates the GameObject and OnExit deactivates
 * it, so Init leaves each scheme hidden until it is entered. OnExecute, UpdateSwipe and Reset are
 * empty hooks for subclasses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
	public class ControllerBase : MonoBehaviour
	{
		/// <summary>
		/// Static, so all schemes share one user controller, and destroying any of them clears it
		/// for all.
		/// </summary>
		protected static UserController _userController = null;
		public  UserController userController
		{
			get { return _userController; }
			set
			{
				_userController = value;
			}
		}

		void OnDestroy()
		{
			_userController = null;
		}

		public virtual void Init()
		{
			OnExit();
		}

		public virtual void OnEnter()
		{
			gameObject.SetActive(true);
		}

		public virtual void OnExecute()
		{

		}

		public virtual void OnExit()
		{
			gameObject.SetActive(false);
		}

		public virtual void UpdateSwipe()
		{

		}

		public virtual void Reset()
		{

		}
	}
}
