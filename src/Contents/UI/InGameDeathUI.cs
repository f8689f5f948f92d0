/*
 * Wraps the death-effect panel: FadeIn and FadeOut show it and start that fade, EffectEnd reports
 * whether the fade is done, and the panel's end callback calls StageEnd(false) on the campaign
 * manager.
 */
using UnityEngine;
using TELRATO;

namespace TELRATO.Contents.UI
{
    public class InGameDeathUI : TELRATO.UI.Base<Panel_DeathEffect>
    {
        public InGameDeathUI()
        {
            this.panelName = "ui_Panel_DeathEffect";
            this.panelVRName = "ui_Panel_DeathEffect_SSC";
        }

        public override void Show()
        {
            base.Show();

            // Set on every Show, so the callback is in place before either fade starts.
            _panel._callbackEndEvent = EndEvent;
        }

        public void FadeIn()
        {
            Show();

            if (_panel == null)
            {
                return;
            }

            _panel.FadeIn();
        }

        public void FadeOut()
        {
            Show();

            if (_panel == null)
            {
                return;
            }

            _panel.FadeOut();
        }

        public bool EffectEnd()
        {
            if (_panel == null)
            {
                // Without a panel there is nothing to wait for, so the effect counts as finished.
                return true;
            }
            return _panel.FadeEnd;
        }

        public bool FadeAllStop
        {
            set
            {
                _panel.FadeAllStop = value;
            }
        }

        public void EndEvent()
        {
            Singleton<CampaignManager>.instance.StageEnd(false);
        }
    }
}
