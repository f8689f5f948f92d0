/*
 * Wraps the popup dialog panel on the Popup layer. While it is shown, game input updates stop, the
 * controller UI and UI raycasting are on, and the panel is moved by ApplyDistance. Hide undoes
 * each step and calls RestoreDistance, so Show and Hide must stay paired. The setters pass text,
 * sprite and button labels straight to the panel.
 */
using System;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// 다이얼로그 팝업 UI.
    /// </summary>
    public class DialogPopupUI : TELRATO.UI.Base<Panel_DialogPopup>
    {
        public DialogPopupUI() : base()
        {
            this.panelVRName = "ui_Panel_DialogPopup_WS";
            this.layerName = "Popup";
        }

        public override void Show()
        {
            base.Show();
            InputManager.instance.IsUpdate = false;
            Framework.instance.SetActiveControllerUI(true);
            UIManager.instance.SetUseRaycast(true);
            this._panel.ApplyDistance();
        }
        public override void UpdateFromPanel()
        {
            InputManager.instance.RunGameCommandExecuteValueZero();
        }
        public override void Hide()
        {
            base.Hide();
            InputManager.instance.IsUpdate = true;
            Framework.instance.SetActiveControllerUI(false);
            UIManager.instance.SetUseRaycast(false);
            this._panel.RestoreDistance();
        }

        public void SetText(string text)
        {
            this._panel.SetText(text);
        }
        public void SetSprite(UnityEngine.Sprite spr)
        {
            this._panel.SetSprite(spr);
        }
        public void SetButton01Text(string text)
        {
            this._panel.SetButton01Text(text);
        }
        public void SetButton02Text(string text)
        {
            this._panel.SetButton02Text(text);
        }
        /// <summary>
        /// Assigning replaces any earlier callback for the button rather than adding to it.
        /// </summary>
        public void CallbackButton01(Action callback)
        {
            this._panel._callbackButton01 = callback;
        }
        public void CallbackButton02(Action callback)
        {
            this._panel._callbackButton02 = callback;
        }
    }
}
