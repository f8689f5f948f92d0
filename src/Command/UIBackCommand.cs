/*
 * Handles the back button on release. Outside the campaign play scene it always calls
 * UIManager.OnBack. Inside that scene it reacts only for the two Daydream device types, closing
 * whichever overlay is open.
 */
using TELRATO.Scene;
using TELRATO.Input;
using TELRATO.Input.Device;

namespace TELRATO.Command
{
    public class UIBackCommand : UICommand
    {
        public UIBackCommand(ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void ButtonUp()
        {
            if (Singleton<IXRENIXSceneManager>.instance._currScene.sceneType == TELRATO.Scene.EType.CampaignPlay)
            {
                // During campaign play, any other input device gets no back action at all.
                if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream ||
                    InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
                {
                    // If any one of these five overlays is visible, the press goes to the general
                    // back handling, which takes precedence over the pause main menu.
                    if(TSingleton<ContentsManager>.instance._pauseControlUI.IsVisible() ||
                        TSingleton<ContentsManager>.instance._pauseGeneralUI.IsVisible() ||
                        TSingleton<ContentsManager>.instance._controlDescUI.IsVisible() ||
                        TSingleton<ContentsManager>.instance._dialogUI.IsVisible() ||
                        TSingleton<ContentsManager>.instance._shutterUI.IsVisible())
                    {
                        UIManager.instance.OnBack();
                    }
                    else if(TSingleton<ContentsManager>.instance._pauseMainUI.IsVisible())
                    {
                        // Only the Daydream_v2 controller hides the pause main menu's options; the
                        // first Daydream type leaves the menu as it is.
                        if(InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
                        {
                            TSingleton<ContentsManager>.instance._pauseMainUI.OptionHide();
                        }
                    }
                }
            }
            else
            {
                UIManager.instance.OnBack();
            }
        }
    }
}
