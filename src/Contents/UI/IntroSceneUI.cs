/*
 * Manages the intro panel shown during startup loading. Callers push description text and a
 * percentage, then PleaseTouch stores a continuation and arms the screen. The first OK or touch
 * after that disarms the screen, hides the panel and runs the continuation from the loading UI's
 * ShowEffect callback. Before PleaseTouch, both inputs are ignored.
 */
using System;
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
	public class IntroSceneUI : TELRATO.UI.Base<Panel_IntroScene>
	{
	    public IntroSceneUI()
		{
			this.panelName = "ui_Panel_IntroScene";
			this.panelVRName = "ui_Panel_IntroScene_WS";
		}

        protected override void LoadPanel(string fullPath)
        {
            _panel = UnityEngine.Object.FindObjectOfType(typeof(Panel_IntroScene)) as Panel_IntroScene;

            if (_panel == null)
            {
                _panel = Singleton<ResourceManager>.instance.LoadResource<Panel_IntroScene>(fullPath);
            }
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            _panel._touchBtn += OnTouch;
        }

        public override void OnLast()
        {
            CommandManager.instance.UIInput(true, false, false);
        }

        public override void Show()
        {
            base.Show();
            _panel.GoFirstSibling();
            _panel.SoundBGM();
            // Each Show disarms touch, so PleaseTouch has to be called after Show to accept input
            // on this showing.
            _canTouch = false;
        }

        public void SetDesc(string desc)
        {
            _panel.SetDesc(desc);
        }

        public void SetDesc(int descIndex)
        {
            // descIndex is a key into the language table; the localized string is what the panel
            // shows.
            string desc = Singleton<TableManager>.instance.language.GetLanguage(descIndex);
            _panel.SetDesc(desc);
        }

        public void SetProgress(int progress)
        {
            // For example, 42 is shown as "42%".
            _panel.SetProgress(progress.ToString() + "%");
        }

        public void PleaseTouch(Action onOk)
        {
            _onOK = onOk;
            _panel.SetProgress(string.Empty);
            _canTouch = true;
        }

        public override bool OnOK()
        {
            // Returns true even when the input is ignored. _canTouch is cleared before Hide, so a
            // second press during the effect cannot start it again.
            if (!_canTouch)
                return true;

            _canTouch = false;
            Hide();
            ContentsManager.instance._loadingUI.ShowEffect(() =>
            {
                if (_onOK != null)
                    _onOK();
            }, true);
            return true;
        }

        private void OnTouch()
        {
            if (!_canTouch)
                return;

            _canTouch = false;
            Hide();
            ContentsManager.instance._loadingUI.ShowEffect(() =>
            {
                if (_onOK != null)
                    _onOK();
            }, true);
        }

        private bool _canTouch = false;
        private Action _onOK = null;
	}
}
