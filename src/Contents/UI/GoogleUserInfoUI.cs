/*
 * Shows the account panel backed by the GPGSManager singleton. Show initialises the manager and
 * brings the panel to the first sibling position. The login button logs in or out depending on
 * bLogin. A successful login callback, or any UpdateFromPanel call while logged in, pushes the
 * profile image and name onto the panel.
 */
using TELRATO.UI;
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class GoogleUserInfoUI : TELRATO.UI.Base<Panel_GoogleUserInfo>
    {
        public GoogleUserInfoUI()
        {
            this.panelName = "ui_Panel_GoogleUserInfo_CURVED";
            this.panelVRName = "ui_Panel_GoogleUserInfo_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Removing each handler before adding it keeps exactly one subscription per handler,
            // even if OnLoadPanel runs more than once.
            _panel._onLoginBtn -= OnLoginBtn;
            _panel._onLoginBtn += OnLoginBtn;
            _panel._onSaveBtn -= OnSaveBtn;
            _panel._onSaveBtn += OnSaveBtn;
            _panel._onLoadBtn -= OnLoadBtn;
            _panel._onLoadBtn += OnLoadBtn;
        }

        public override void Show()
        {
            base.Show();
            _panel.GoFirstSibling();
            global::Singleton<GPGSManager>.GetInstance.InitializeGPGS();
        }

        public override void UpdateFromPanel()
        {
            // The profile is refreshed on every base update call while logged in; the _panel check
            // covers calls made before the panel exists.
            if(global::Singleton<GPGSManager>.GetInstance.bLogin && _panel != null)
                _panel.SetProfile(global::Singleton<GPGSManager>.GetInstance.GetImageGPGS(), global::Singleton<GPGSManager>.GetInstance.GetNameGPGS());
        }

        public override void OnLast()
        {
            UIManager.instance.LastPanel(_panel);
        }

        private void OnLoginBtn()
        {   
            if(!global::Singleton<GPGSManager>.GetInstance.bLogin)
                global::Singleton<GPGSManager>.GetInstance.LoginGPGS(LoginCallback);
            else
                global::Singleton<GPGSManager>.GetInstance.LogoutGPGS();
        }

        private void LoginCallback(bool result)
        { 
            // A failed login leaves the panel's profile unchanged.
            if (!result)
                return;

            _panel.SetProfile(global::Singleton<GPGSManager>.GetInstance.GetImageGPGS(),
                        global::Singleton<GPGSManager>.GetInstance.GetNameGPGS());
        }

        private void OnSaveBtn()
        { 
        }

        private void OnLoadBtn()
        {
        }

        private void OnLoadResult(bool rt, string data)
        {
        }

        private void OnSaveResult(bool rt)
        {
        }
    }
}
