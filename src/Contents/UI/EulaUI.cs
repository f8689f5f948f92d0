/*
 * Runs a two-checkbox agreement screen. Each toggle updates its own flag, and the join button is
 * active only while both flags are set; joining invokes the callback given to Show(Action). The
 * description buttons switch the panel to a detail view, and their OK buttons both return to the
 * main view. Every Show resets the panel to the main view and clears both flags, so agreement must
 * be given again on each showing.
 */
using System;
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class EulaUI : TELRATO.UI.Base<Panel_Eula>
    {
        public EulaUI()
		{
			this.panelName = "ui_Panel_Eula";
		    this.panelVRName = "ui_Panel_Eula_WS";
		}

        protected override void LoadPanel(string fullPath)
        {
            _panel = UnityEngine.Object.FindObjectOfType(typeof(Panel_Eula)) as Panel_Eula;

            if (_panel == null)
            {
                _panel = Singleton<ResourceManager>.instance.LoadResource<Panel_Eula>(fullPath);
            }
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            _panel._onAllow1 += OnAllow1;
            _panel._onAllow2 += OnAllow2;
            _panel._onDesc1 += OnDesc1;
            _panel._onDesc2 += OnDesc2;
            _panel._onDesc1Ok += OnDescOk;
            _panel._onDesc2Ok += OnDescOk;
            _panel._onJoin += OnJoin;
        }

        public override void Show()
        {
            base.Show();
            _panel.SetMain();
            InitAllow();
        }

        public void Show(Action allow)
        {
            // The parameterless Show keeps whatever _allow an earlier call stored.
            base.Show();
            _allow = allow;
            _panel.SetMain();
            InitAllow();
        }

        protected void InitAllow()
        {
            _panel.InitAllow();
            _allow1 = false;
            _allow2 = false;
        }

        private bool _allow1 = false;
        private void OnAllow1(bool on)
        {
            _allow1 = on;
            _panel.ActiveJoin(_allow1 && _allow2);
        }

        private bool _allow2 = false;
        private void OnAllow2(bool on)
        {
            _allow2 = on;
            _panel.ActiveJoin(_allow1 && _allow2);
        }

        private void OnDesc1()
        {
            _panel.SetDesc1();
        }

        private void OnDesc2()
        {
            _panel.SetDesc2();
        }

        private void OnDescOk()
        {
            _panel.SetMain();
        }

        private Action _allow = null;
        private void OnJoin()
        {
            // Both flags are checked again here, not just through the button state, and a null
            // callback makes the press do nothing.
            if (_allow1 && _allow2 && _allow != null)
                _allow();
        }
    }
}
