/*
 * Header widget showing the player's serial number, level, experience, dollars and gold. Show
 * binds the profile, dollar and gold buttons once each and fills every field. UpdateProperty
 * refreshes only the two currencies, and the AnimationDollar overloads pass straight through to
 * the panel.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class UserInfoUI : TELRATO.UI.Base<Panel_UserInfo>
    {
        public UserInfoUI()
        {
            base.panelName = "ui_Panel_UserInfo";
            base.panelVRName = "ui_Panel_UserInfo_CURVED";
        }

        public override void Show()
        {
            base.Show();
            if (null == base._panel)
            {
                return;
            }

            base._panel._onProfileBtn -= new System.Action(this.OnProfileBtn);
            base._panel._onProfileBtn += new System.Action(this.OnProfileBtn);
            base._panel._onDollarBtn -= new System.Action(this.OnDollarBtn);
            base._panel._onDollarBtn += new System.Action(this.OnDollarBtn);
            base._panel._onGoldBtn -= new System.Action(this.OnGoldBtn);
            base._panel._onGoldBtn += new System.Action(this.OnGoldBtn);

            // The experience requirement is looked up for the current level, so the panel receives
            // the current exp together with what that level requires.
            base._panel.SetInfo(UserData.instance.User.UserSN.ToString(),

                UserData.instance.User.Level,

                UserData.instance.User.Exp,

                TableManager.instance.userLevelTable.GetRequiredExp(UserData.instance.User.Level),

                InventoryManager.instance.GetDollar(),

                InventoryManager.instance.GetGold());

            // Exp info is always turned on here. On the buy and hangar screens, the lobby's
            // ChangeMode calls ActiveExpInfo(false) right after Show to hide it.
            base._panel.ActiveExpInfo(true);
        }

        public void UpdateProperty()
        {
            // The null check makes a currency refresh that arrives before the panel exists do
            // nothing.
            if (null != _panel)
            {
                _panel.SetProperty(InventoryManager.instance.GetDollar(), InventoryManager.instance.GetGold());
            }
        }
                
        public void ActiveExpInfo(bool isActive)
        {
            base._panel.ActiveExpInfo(isActive);
        }

        void OnProfileBtn()
        {            
        }
        void OnDollarBtn()
        {                      
        }

        public void AnimationDollar( System.Action action)
        {
            _panel.AnimationDollar(action);
        }
        public void AnimationDollar(int start, int end)
        {
            _panel.AnimationDollar(start,end);
        }
        void OnGoldBtn()
        {         
        }       
    }
}
