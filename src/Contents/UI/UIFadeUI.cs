/*
 * Drives a screen fade panel: FadeIn and FadeOut each call Show first and then call the matching
 * fade method on _panel.
 */
namespace TELRATO.Contents.UI
{
    using UnityEngine; using System.Collections; using System.IO; using System.Linq;

    public class UIFadeUI : TELRATO.UI.Base<Panel_UIFade>
    {
        public UIFadeUI() : base()
        {
            base.panelName = "ui_Panel_UIFade";
            base.panelVRName = "ui_Panel_UIFade_SSC";
        }

        public void FadeIn()
        {
            Show();
            _panel.FadeIn();
        }
        public void FadeOut()
        {
            Show();
            _panel.FadeOut();
        }
    }
}
