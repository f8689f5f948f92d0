/*
 * Binds the login panel by the name Panel_Login, with no extra behaviour.
 */
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class LoginUI : TELRATO.UI.Base<Panel_Login>
	{
		public LoginUI()
		{
			this.panelName = "Panel_Login";
		}
	}
}
