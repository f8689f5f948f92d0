/*
 * Wraps the joystick-connect panel, using an instance already in the scene if one exists and
 * otherwise loading the named prefab through ResourceManager; Show only defers to the base class.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public sealed class ConnectJoysticUI : TELRATO.UI.Base<Panel_ConnectJoystick>
	{
		public ConnectJoysticUI()
		{
			this.panelName = "ui_panel_ConnectJoystick";
		    this.panelVRName = "ui_panel_ConnectJoystick_SSC";
		}

		protected override void LoadPanel(string fullPath)
		{
			_panel = UnityEngine.Object.FindObjectOfType(typeof(Panel_ConnectJoystick)) as Panel_ConnectJoystick;

			if(_panel == null)
			{
				_panel = Singleton<ResourceManager>.instance.LoadResource<Panel_ConnectJoystick>(fullPath);
			}
		}

	    public System.Action _onEffectEnd;

	    public override void Show()
	    {
            base.Show();
	    }
	}
}
