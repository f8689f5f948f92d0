/*
 * Shows the control-description page from the pause menu. Show pauses play, sets the panel's mode
 * from the current input type, opens its first page and logs the screen. It also makes the main
 * camera draw only UI layers on a solid color, keeping the old culling mask for Hide to restore.
 * Back hides the page and returns to the pause main UI.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class ControlDescUI : TELRATO.UI.Base<Panel_ControlDesc> 
    {
        int _orgCullingMask;
        int iLayerMask = 0;

        public ControlDescUI()
        {
            this.panelName = "ui_Panel_ControlDesc";
            this.panelVRName = "ui_Panel_ControlDesc_WS";

            // Each layer index from NameToLayer becomes one bit, so the camera keeps exactly these
            // three layers.
            iLayerMask = 1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("WS UI CORVED") | 1 << LayerMask.NameToLayer("Ignore Raycast");
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
        }

        public override void Show()
        {
            TSingleton<GameEnviroment>.instance.isPauseGame = true;

            bool bShow = false;
            if (IsLoaded())
            {
                _panel.SetMode(InputManager.instance.GetCurrentType());
                _panel.InitPage();
                bShow = true;
            }

            base.Show();

            // If the panel was not loaded before base.Show, the same mode and page setup runs here
            // once _panel exists.
            if (bShow == false)
            {
                _panel.SetMode(InputManager.instance.GetCurrentType());
                _panel.InitPage();
                bShow = true;
            }

            AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Pause_Control);

            // Hide puts this mask back; the clear flags are not saved, and Hide always sets
            // Skybox.
            _orgCullingMask = Camera.main.cullingMask;

            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

            _panel.GoLastSibling();

            UpdatePanelPosition();
        }

        public void UpdatePanelPosition()
        {
            _panel.transform.localPosition = Vector3.zero;
            _panel.transform.localRotation = Quaternion.identity;
            if (GameManager.Player == null)
            {
                return;
            }

            // The child named VR_POS takes the pause main UI's VR position and rotation, so this
            // page appears where the pause menu stands.
            Transform vrPos = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");

            Transform T_VRPOS = TSingleton<ContentsManager>.instance._pauseMainUI.GetTransformVrPos();
            vrPos.position = T_VRPOS.position;
            vrPos.rotation = T_VRPOS.rotation;
        }

        public override void Hide()
        {
            base.Hide();
            TSingleton<GameEnviroment>.instance.isPauseGame = false;
            Camera.main.cullingMask = _orgCullingMask;
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }

        public override void OnLast()
        {
            TSingleton<CommandManager>.instance.UIInput(true, true, false);
            TSingleton<CommandManager>.instance.UIOption(false);
        }

        public override bool OnBack()
        {
            Hide();

            TSingleton<ContentsManager>.instance._pauseMainUI.ShowFromBack();

            return false;
        }
    }
}
