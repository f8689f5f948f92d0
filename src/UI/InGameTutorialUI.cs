using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// In-game tutorial caption with the image of the current step: the step image on GearVR,
    /// the controller icon on Daydream with its controller, the arcade image on Daydream with
    /// another pad.
    /// </summary>
    public class InGameTutorialUI : Base<Panel_InGameTutorial>
    {
        public enum eTutorialStep
        {
            NONE,
            TAKEOFF,
            ROTATION,
            HEADSET_TILT,
            GUN_FIRE,
        }

        public enum eDaydreamStep
        {
            NONE,
            TAKEOFF,
            CLICK,
        }

        public enum eDaydreamArcadeStep
        {
            NONE,
            GUN_FIRE,
        }

        public InGameTutorialUI()
        {
            panelVRName = "ui_Panel_InGameTutorial_WS";
        }

        public void SetMessage(string message)
        {
            if (_panel == null)
                return;

            _panel.SetMessage(message);
        }

        /// <summary>
        /// Shows only the image for the current platform and pad; a step of NONE or one with no
        /// sprite hides that image.
        /// </summary>
        public void SetImage(eTutorialStep step, eDaydreamStep daydreamStep, eDaydreamArcadeStep arcadeStep, float daydreamIconAngle)
        {
            if (_panel == null)
                return;

            bool daydream = Framework.instance._platform == Framework.Platform.Daydream;
            bool daydreamController = daydream && TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream;
            TELRATO.UI.Resources resources = UIManager.instance._uiResources;

            Sprite stepSprite = (daydream == false && step != eTutorialStep.NONE) ? GetSprite(resources._spriteTutorialStep, (int)step) : null;
            if (stepSprite != null)
            {
                _panel.SetImage(stepSprite);
            }
            else
            {
                _panel.SetVisible(false);
            }

            Sprite daydreamSprite = (daydreamController && daydreamStep != eDaydreamStep.NONE) ? GetSprite(resources._spriteTutorialDaydreamStep, (int)daydreamStep) : null;
            _panel.SetVisibleDaydreamController(daydreamSprite != null);
            if (daydreamSprite != null)
            {
                _panel.SetDaydreamIcon(daydreamSprite, daydreamIconAngle);
            }

            Sprite arcadeSprite = (daydream && daydreamController == false && arcadeStep != eDaydreamArcadeStep.NONE) ? GetSprite(resources._spriteTutorialArcadeStep, (int)arcadeStep) : null;
            if (arcadeSprite != null)
            {
                _panel.SetGroupVisible_Sprite(arcadeSprite);
            }
            _panel.SetGroupVisible(arcadeSprite != null);
        }

        /// <summary>
        /// Visible(false) leaves only the caption: every image is hidden.
        /// </summary>
        public void Visible(bool visible)
        {
            if (_panel == null)
                return;

            _panel.SetVisible(visible);
            _panel.SetVisibleDaydreamController(visible);
            _panel.SetGroupVisible(visible);
        }

        private Sprite GetSprite(Sprite[] sprites, int index)
        {
            if (sprites == null || index < 0 || index >= sprites.Length)
                return null;

            return sprites[index];
        }
    }
}
