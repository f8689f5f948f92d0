using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// The pause window of the VR platforms. _Instance holds the last awakened copy and is cleared
	/// on destroy; _IsActive tells whether the window is open, and OnClose hides it.
	/// </summary>
	public class VRPauseUI : MonoBehaviour
	{
		static public VRPauseUI _Instance = null;

		public bool _IsActive = false;

		void Awake()
		{
			_Instance = this;
		}

		void OnDestroy()
		{
			_Instance = null;
		}

		public void OnClose()
		{
			gameObject.SetActive(false);
		}
	}
}
