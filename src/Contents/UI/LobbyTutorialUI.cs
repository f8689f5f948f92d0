/*
 * Shows one lobby tutorial page at a time on the popup layer. ShowTutorial refuses while the shop,
 * any option screen or the level-up effect is visible; otherwise it turns off the second canvas
 * and opens the requested page. ActiveTutorial shows or hides the panel, toggles the matching
 * section, and records which tutorial is active along with the command states at opening. Back
 * ends the tutorial, restores the controller info for the lobby mode and turns the second canvas
 * back on.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class LobbyTutorialUI : TELRATO.UI.Base<Panel_LobbyTutorial>
    {
        public enum eTUTORIAL
        {
            /// <summary>
            /// NONE means no tutorial is open; the pages count up from 0.
            /// </summary>
            NONE = -1,
            LOBBY = 0,
            GUNSHIP_TREE,
            HANGAR_WEAPON,
            HANGAR_MATERIAL,
            HANGAR_LEVELUP,
            CAMPAIGN_SELECT,
            CAMPAIGN_SETTING,
        };
        
        /// <summary>
        /// Copies of the back, OK and option command states taken when a page opens.
        /// </summary>
        protected bool _bPreOK     = false;
        protected bool _bPreOption = false;
        protected bool _bPreBack   = false;

        /// <summary>
        /// Holds NONE whenever no page is shown; IsActive tests this.
        /// </summary>
        protected eTUTORIAL _curTutorial   = eTUTORIAL.NONE;

        public LobbyTutorialUI() : base()
        {
            // Only the curved panel has a resource name; the flat name is empty.
            panelName = string.Empty;
            panelVRName = "ui_Panel_LobbyTutorial_CURVED";
			layerName = "Popup";
        }

        public void    ShowTutorial(eTUTORIAL eTutorial)
        {
            // Any of these screens being visible makes the call return silently, so the tutorial
            // never opens above them.
            if(TSingleton<ContentsManager>.instance._wholeShopUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._optionUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._optionLanguageUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._optionControlUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._optionCreditUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._optionSaveLoadUI.IsVisible()
                 || TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.IsVisible())
            {
                return;
            }

            UIManager.instance.ActiveCanvas2(false);
            
            ActiveTutorial(eTutorial, true);
        }

        public void    HideTutorial()
        {
            // Hides whatever page is current; with NONE no case matches, and the state stays NONE.
            ActiveTutorial(_curTutorial, false);
        }

        private void    Active(bool action)
        {
            if(action)  Show();
            else        Hide();
        }

        private void    ActiveTutorial(eTUTORIAL eTutorial, bool bActive)
        {
            // Each case shows or hides the panel and toggles its own section; NONE matches no
            // case, so the panel is left as it is.
            switch(eTutorial)
            {
                case eTUTORIAL.LOBBY:
                    Active(bActive);
                    _panel.ToggleLobby(bActive);
                    break;
                case eTUTORIAL.GUNSHIP_TREE:
                    Active(bActive);
                    _panel.ToggleGunshipTree(bActive);
                    break;
                case eTUTORIAL.HANGAR_WEAPON:
                    Active(bActive);
                    _panel.ToggleHangarWeapon(bActive);
                    break;
                case eTUTORIAL.HANGAR_MATERIAL:
                    Active(bActive);
                    _panel.ToggleHangarMaterial(bActive);
                    break;
                case eTUTORIAL.HANGAR_LEVELUP:
                    Active(bActive);
                    _panel.ToggleHangarLevelUp(bActive);
                    break;
                case eTUTORIAL.CAMPAIGN_SELECT:
                    Active(bActive);
                    _panel.ToggleCampaignSelect(bActive);
                    break;
                case eTUTORIAL.CAMPAIGN_SETTING:
                    Active(bActive);
                    _panel.ToggleCampaignSetting(bActive);
                    break;
            }

            // Opening snapshots the command states and records the page; closing only clears the
            // record.
            if(bActive == true)
            {
                _bPreBack   = TSingleton<CommandManager>.instance.GetStateBack();
                _bPreOK     = TSingleton<CommandManager>.instance.GetStateOK();
                _bPreOption = TSingleton<CommandManager>.instance.GetStateOption();

                _curTutorial = eTutorial;
            }
            else
            {
                _curTutorial = eTUTORIAL.NONE;
            }
        }

        public bool IsActive()
        {
            return !(_curTutorial == eTUTORIAL.NONE);
        }

        public override bool OnOK()
        {
            // OK does nothing here but return true, while Back below returns false.
            return true;
        }

        public override bool OnBack()
        {
            // Restores the controller info for the current lobby mode before hiding, and
            // re-enables the second canvas that ShowTutorial turned off.
            TSingleton<ContentsManager>.instance._controllerInfoUI.ShowController(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode);
            HideTutorial();
            UIManager.instance.ActiveCanvas2(true);
            return false;
        }

        public override bool OnPageUp()
        {
            return false;
        }

        public override bool OnPageDown()
        {
            return false;
        }

        public override void OnLast()
        {
            // Registers this panel as the last one with the UI manager and sets the command
            // manager's UI input flags.
            UIManager.instance.LastPanel(_panel);
            TSingleton<CommandManager>.instance.UIInput(false, true, false);
        }

    }

}
