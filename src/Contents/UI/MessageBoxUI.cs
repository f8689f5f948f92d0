using UnityEngine;
using TELRATO.UI;
using TELRATO.Command;

namespace TELRATO.Contents.UI
{
    public class MessageBoxUI : Base<Panel_MessageBoxOK>
    {
        public System.Action _onOK = null;
        public System.Action<bool> _onYesNo = null;

        /// <summary>
        /// Layer visibility saved on Show and put back on Hide.
        /// </summary>
        private bool _visibleDefault = false;
		private bool _visiblePopup = false;
		private bool _visibleTop = false;

        public MessageBoxUI()
        {
            panelName = "ui_Panel_MessageBoxOK";
            panelVRName = "ui_Panel_MessageBoxOK_CURVED";
			layerName = "System";
        }

		public override void Show()
        {
            bool shown = IsVisible();
            base.Show();

            // Visibility is read before it is switched off, so Hide can restore each layer to how
            // it was; a box shown over a box keeps what the first one read.
            if (!shown)
            {
                _visibleDefault = UIManager.instance.GetVisibleLayer(_canvasType, "Default");
                _visiblePopup = UIManager.instance.GetVisibleLayer(_canvasType, "Popup");
                _visibleTop = UIManager.instance.GetVisibleLayer(_canvasType, "Top");
            }
            UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Popup");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");
            _panel.GoLastSibling();
        }

        public override void Hide()
        {
            base.Hide();

            UIManager.instance.SetVisibleLayer(_visibleDefault, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(_visiblePopup, _canvasType, "Popup");
			UIManager.instance.SetVisibleLayer(_visibleTop, _canvasType, "Top");
        }

        public override void OnLast()
        {
			base.OnLast();
            // Sent whenever this box becomes the top panel.
            TSingleton<CommandManager>.instance.UIInput(true, true, false);
        }

        /// <summary>
        /// Raises whichever callback the current box type set; a Yes/No box counts OK as yes.
        /// Clicks are locked afterward.
        /// </summary>
        public override bool OnOK()
        {
            if (_panel._onOk != null)
            {
                _panel._onOk();
            }
            else if (_panel._onYesNo != null)
            {
                _panel._onYesNo(true);
            }

	        UICommand.lockClick();

			return false;
        }

        /// <summary>
        /// Back counts as "no" on a Yes/No box; on an OK box it does nothing.
        /// </summary>
        public override bool OnBack()
        {
            if (_panel._onYesNo != null)
            {
                _panel._onYesNo(false);
            }
            return false;
        }

        public void MessageBoxOK(string title, string msg, System.Action action = null, Sprite sprite = null)
        {
            Show();

            _panel._onOk = OnOk;
            _panel._onYesNo = null;
            _panel.MessageBoxOKType(sprite);
            _panel.SetOffset(sprite);
            _onOK = action;
            _panel.GoLastSibling();
            // Title is not passed to the panel.
            _panel.Message(msg);
        }

        public void MessageBoxYesNo(string title, string msg, System.Action<bool> action = null, Sprite sprite = null)
        {
            Show();

            _panel._onOk = null;
            _panel._onYesNo = OnYesNo;
            _panel.MessageBoxYesNoType(sprite);
            _panel.SetOffset(sprite);
            _onYesNo = action;
            _panel.GoLastSibling();
            _panel.Message(msg);
            
        }

        void OnOk()
        {
            // The action is cleared and the box hidden before the call, so it runs at most once
            // even if OK is sent again, and a box that the action opens stays open.
            System.Action action = _onOK;
            _onOK = null;
            Hide();
            if(action != null)
            {
                action();
            }
        }

        void OnYesNo(bool result)
        {
            // Cleared and hidden before the call, as in OnOk, so the same answer is not sent twice.
            System.Action<bool> action = _onYesNo;
            _onYesNo = null;
			Hide();
            if (action != null)
            {
                action(result);
            }
        }
    }
}
