/*
 * Wrapper that forwards mission assist targets and visibility to the world-space target indicator
 * panel, doing nothing while the panel isn't loaded.
 */
using TELRATO.UI;
using UnityEngine;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            public class TargetIndicatorWS : TELRATO.UI.Base<Panel_TargetIndicatorWS>
            {
                public TargetIndicatorWS()
                {
                    // The same world-space panel name is used for both variants.
                    panelName = "ui_Panel_TargetIndicator_WS";
                    panelVRName = "ui_Panel_TargetIndicator_WS";
                }

                public void AddMissionAssistObj(GameObject obj, ETeam team, bool isIn)
                {
                    if(_panel == null) { return; }

                    _panel.AddMissionAssistObj(obj, team, isIn);
                }

                public void RemoveMissionAssistObj(GameObject obj)
                {
                    if (_panel == null) { return; }

                    _panel.RemoveMissionAssistObj(obj);
                }

                public void SetActive(bool active)
                {
                    if (_panel == null) { return; }

                    // Visible is written only when it differs from the requested state.
                    if(_panel.Visible != active)
                        _panel.Visible = active;
                }

                public override void Clear()
                {
                    // Base state is cleared first, then the panel's own Clear runs when the panel
                    // exists.
                    base.Clear();
                    if (_panel != null)
                    {
                        _panel.Clear();
                    }
                }
            }
        }
    }
}
