/*
 * Controls whether the radar panel's image is visible, starting it hidden on load, and exposes the
 * panel's radar component, which is null before the panel exists.
 */
using UnityEngine;
using TELRATO;

using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class tmpRadarUI : TELRATO.UI.Base<Panel_Radar>
    {
        public tmpRadarUI()
		{
			this.panelName = "ui_panel_Radar";
			this.panelVRName = "ui_panel_Radar_WS";
		}

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            _panel.RadarImage.enabled = false;
        }

        public void SetActive(bool active)
        {
            // Skips the assignment when the image is already in the requested state.
            if (_panel.RadarImage.enabled == active)
                return;
            _panel.RadarImage.enabled = active;
        }

        public RadarUI Radar
        {
            get { return _panel != null ? _panel.radar : null; }
        }
    }
}
