using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	/// <summary>
	/// Holds only the button reference; no behaviour of its own.
	/// </summary>
	public class PartnerCardPackSlot : MonoBehaviour
	{
		#region Public Fields
		public Button _pButton;
		#endregion

		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{

		}
	}
}
