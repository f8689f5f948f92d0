/*
 * Holds one attribute row of a card panel and shows the description text passed to OnSetAttribute.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
	public class PartnerCardAttribute : MonoBehaviour {
		#region Public Fields
		public Image	_ImgIcon;
		public Text		_TxtDesc;
		#endregion

		#region Public Methods
		void Start () {
		
		}

		void Update () {
		
		}

		public void OnSetAttribute(int index, string strDescription)
		{
			_TxtDesc.text = strDescription;
		}
		#endregion
	}
}
