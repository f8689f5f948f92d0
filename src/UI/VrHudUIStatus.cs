/*
 * Forwards HP, shield, damage and skill-gauge calls to the Panel_VRHUDStatus that Base loads, and
 * each call does nothing while _panel is null. The skill gauge is initialized lazily:
 * CheckSkillGauge runs Init only when _SkillData is a different object from the last one given to
 * the gauge. OnLoadPanel clears that record so a newly loaded panel gets Init again.
 */
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// Health, shield and active-skill gauges of the normal-stage VR HUD.
    /// </summary>
    public class VrHudUIStatus : Base<Panel_VRHUDStatus>
    {
        /// <summary>
        /// Skill of the gunship; the gauge takes it on Show or on its next update.
        /// </summary>
        public PlayerUnitSkillData _SkillData;
        private PlayerUnitSkillData _gaugeSkillData;

        public VrHudUIStatus()
        {
            panelVRName = "ui_Panel_VRHUDStatus_WS";
        }

        public override void OnLoadPanel()
        {
            _gaugeSkillData = null;
        }

        public override void Show()
        {
            base.Show();

            if (_panel == null)
                return;

            CheckSkillGauge();
        }

        public void SetGauge(float hpRate, float shieldRate)
        {
            if (_panel == null)
                return;

            _panel.UpdateHP(hpRate);
            _panel.UpdateShield(shieldRate);
        }

        public void OnDamageEffect()
        {
            if (_panel == null)
                return;

            _panel.OnDamageAnimation();
        }

        public void SetSkillGaugeState(int state)
        {
            if (_panel == null)
                return;

            // The gauge must be initialized with the current skill before a state or rate is
            // applied to it.
            CheckSkillGauge();
            _panel.SkillGauge.SetState(state);
        }

        public void SetSkillRate(float rate)
        {
            if (_panel == null)
                return;

            CheckSkillGauge();
            _panel.SkillGauge.SetRate(rate);
        }

        private void CheckSkillGauge()
        {
            // This is a reference comparison, so setting the same data object twice runs Init only
            // once, and a null _SkillData leaves the gauge as it is.
            if (_SkillData == null || _SkillData == _gaugeSkillData)
                return;

            _panel.SkillGauge.Init(_SkillData);
            _gaugeSkillData = _SkillData;
        }

        public void SetActive(bool active)
        {
            if (_panel == null)
                return;

            // Skips the assignment when the visibility already matches.
            if (_panel.Visible == active)
                return;

            _panel.Visible = active;
        }
    }
}
