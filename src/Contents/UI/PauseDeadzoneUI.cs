/*
 * Pause page for editing Daydream controller dead zones. Show pauses the game and narrows the
 * camera to UI layers. SetAxis then picks the forward, backward, right and boost axis mappings
 * from the Daydream device. Each up or down button moves that mapping's deadZone by 0.01 within 0
 * to 1 and refreshes its label. Back, from the button or from OnBack, hides the page, which
 * unpauses and restores the camera mask, then reopens the pause main page.
 */
using UnityEngine;
using TELRATO.Input.Device;
using TELRATO.Input.Device.Mapping;

namespace TELRATO.Contents.UI
{
    public class PauseDeadzoneUI : TELRATO.UI.Base<Panel_Deadzone>
    {
        /// <summary>
        /// Filled by SetAxis from the device's axis list; the up and down handlers read and change
        /// their deadZone.
        /// </summary>
        private DaydreamAxisMapping _axisForward;
        private DaydreamAxisMapping _axisBackward;
        private DaydreamAxisMapping _axisRight;
        private DaydreamAxisMapping _axisBoost;
        private int _orgCullingMask;
        private int iLayerMask;
        public PauseDeadzoneUI()
        {
            panelName = "ui_Panel_PauseDeadzone";
            panelVRName = "ui_Panel_Deadzone_WS";
            // Bit mask of the three named layers, used as the camera's culling mask while the page
            // is shown.
            iLayerMask = (1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("WS UI CORVED") | 1 << LayerMask.NameToLayer("Ignore Raycast"));
        }

        #region override
        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Each handler is removed before being added so a repeated OnLoadPanel does not
            // subscribe it twice.
            _panel._forwardDownBtn -= OnDownForward;
            _panel._forwardDownBtn += OnDownForward;

            _panel._forwardUpBtn -= OnUpForward;
            _panel._forwardUpBtn += OnUpForward;

            _panel._boostDownBtn -= OnDownBoost;
            _panel._boostDownBtn += OnDownBoost;

            _panel._boostUpBtn -= OnUpBoost;
            _panel._boostUpBtn += OnUpBoost;

            _panel._rightDownBtn -= OnDownRight;
            _panel._rightDownBtn += OnDownRight;

            _panel._rightUpBtn -= OnUpRight;
            _panel._rightUpBtn += OnUpRight;

            _panel._backwardDownBtn -= OnDownBackward;
            _panel._backwardDownBtn += OnDownBackward;

            _panel._backwardUpBtn -= OnUpBackward;
            _panel._backwardUpBtn += OnUpBackward;

            _panel._backBtn -= OnDownBack;
            _panel._backBtn += OnDownBack;

            // The panel is placed once at load time, in front of the camera as it stands then, not
            // again on each Show.
            UpdatePanelPosition();
        }

        #region Show & Hide
        public override void Show()
        {
            // The pause flag is raised here and cleared in Hide.
            GameEnviroment.instance.isPauseGame = true;

            base.Show();

            _orgCullingMask = Camera.main.cullingMask;
            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;

            _panel.GoLastSibling();

            // Axes and labels are re-read on every Show, so the page reflects the device mapping
            // as it is now.
            SetAxis();
        }

        private void SetAxis()
        {
            

            // If no Daydream device is found, nothing is looked up and the axis fields keep
            // whatever an earlier Show set.
            TELRATO.Input.Device.Base cb = InputManager.instance.FindDevice(TELRATO.Input.Device.EType.Daydream);
            if (cb != null)
            {
                DaydreamEntity e = (DaydreamEntity)cb._device;
                DaydreamController mapping = (DaydreamController)e.GetInputMapping();
                var count = mapping.axisMappings.Count;
                for (int i = 0; i < count; ++i)
                {
                    // Commands other than these four are ignored; if two mappings share a command,
                    // the later one in the list wins.
                    switch (mapping.axisMappings[i].command)
                    {
                        case TELRATO.Input.ECommand.MoveForward:
                            _axisForward = mapping.axisMappings[i];
                            _panel.UpdateForwardText(_axisForward.deadZone);
                            break;
                        case TELRATO.Input.ECommand.MoveBackward:
                            _axisBackward = mapping.axisMappings[i];
                            _panel.UpdateBackwardText(_axisBackward.deadZone);
                            break;
                        case TELRATO.Input.ECommand.MoveRight:
                            _axisRight = mapping.axisMappings[i];
                            _panel.UpdateRightText(_axisRight.deadZone);
                            break;
                        case TELRATO.Input.ECommand.Boost:
                            _axisBoost = mapping.axisMappings[i];
                            _panel.UpdateBoostText(_axisBoost.deadZone);
                            break;
                    }
                }
            }

        }

        public override void Hide()
        {
            base.Hide();

           GameEnviroment.instance.isPauseGame = false;

            // Restores the mask saved in Show.
            Camera.main.cullingMask = _orgCullingMask;
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        #endregion

        public override void OnLast()
        {
            CommandManager.instance.UIInput(true, true, false);
            CommandManager.instance.UIOption(false);
        }

        public override bool OnBack()
        {
            OnDownBack();
            return false;
        }

        #endregion

        #region private
        public void UpdatePanelPosition()
        {
            var cam = Camera.main;
            if (cam == null)
                return;
            var vrPos = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");
            // The target is PositionOffset units along the camera's forward direction, measured
            // from the camera's position.
            Vector3 target = Camera.main.transform.position + Camera.main.transform.forward * _panel.PositionOffset;
            // The root is reset to its parent's origin so only the VR_POS child carries the
            // placement.
            _panel.transform.localPosition = Vector3.zero;
            vrPos.transform.position = target;
            // Forward points from the camera towards the panel. For example, a camera at the
            // origin looking along +z with an offset of 2 gives a target of (0,0,2) and a forward
            // of (0,0,1).
            vrPos.transform.forward = -(Camera.main.transform.position - vrPos.transform.position).normalized;
        }

        private void OnDownBack()
        {
            Hide();
            ContentsManager.instance._pauseMainUI.ShowFromBack();
        }

        private void OnUpForward()
        {
            Plus(ref _axisForward.deadZone);
            _panel.UpdateForwardText(_axisForward.deadZone);
        }

        private void OnDownForward()
        {
            Minus(ref _axisForward.deadZone);
            _panel.UpdateForwardText(_axisForward.deadZone);
        }

        private void OnUpBoost()
        {
            Plus(ref _axisBoost.deadZone);
            _panel.UpdateBoostText(_axisBoost.deadZone);
        }

        private void OnDownBoost()
        {
            Minus(ref _axisBoost.deadZone);
            _panel.UpdateBoostText(_axisBoost.deadZone);
        }

        private void OnUpRight()
        {
            Plus(ref _axisRight.deadZone);
            _panel.UpdateRightText(_axisRight.deadZone);
        }

        private void OnDownRight()
        {
            Minus(ref _axisRight.deadZone);
            _panel.UpdateRightText(_axisRight.deadZone);
        }

        private void OnUpBackward()
        {
            Plus(ref _axisBackward.deadZone);
            _panel.UpdateBackwardText(_axisBackward.deadZone);
        }

        private void OnDownBackward()
        {
            Minus(ref _axisBackward.deadZone);
            _panel.UpdateBackwardText(_axisBackward.deadZone);
        }

        private void Plus(ref float value)
        {
            // Steps are 0.01 with a ceiling of 1: 0.995 becomes 1.005 and is clamped to 1.0.
            value += 0.01f;

            if (value > 1.0f)
                value = 1.0f;
        }

        private void Minus(ref float value)
        {
            // Floor of 0: 0.005 becomes -0.005 and is clamped to 0.
            value -= 0.01f;

            if (value < 0.0f)
                value = 0.0f;
        }
        #endregion
    }
}
