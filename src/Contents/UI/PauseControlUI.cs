/*
 * Pause page for look settings. On show it loads both sensitivity sliders from OptionMgr and
 * narrows the main camera to world-space UI layers on a solid background; on hide it restores the
 * saved mask. Slider and invert handlers write straight into OptionMgr. The back and control-type
 * buttons play the panel's end animation, then hide this page and open the pause main page or the
 * control description page.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class PauseControlUI : TELRATO.UI.Base<Panel_PauseControl>
    {
        private int _orgCullingMask;
        private int iLayerMask;
        public PauseControlUI()
        {
            panelName = "Panel_PauseControl";
            // Bit mask of the three named layers; the camera renders only these while the page is
            // shown.
            iLayerMask = (1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("WS UI CORVED") | 1 << LayerMask.NameToLayer("Ignore Raycast"));
        }

        #region override
        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // Removing each handler before adding it keeps a repeated OnLoadPanel call from
            // subscribing it twice.
            _panel._backBtn -= OnBackBtn;
            _panel._backBtn += OnBackBtn;

            _panel._invertLookBtn -= OnInvertLookBtn;
            _panel._invertLookBtn += OnInvertLookBtn;

            _panel._controltypeBtn -= OnControltypeBtn;
            _panel._controltypeBtn += OnControltypeBtn;

            _panel._horizontalSlider -= OnHorizontalSlider;
            _panel._horizontalSlider += OnHorizontalSlider;

            _panel._verticalSlider -= OnVerticalSlider;
            _panel._verticalSlider += OnVerticalSlider;
        }
        #region Show & Hide
        public override void Show()
        {
            base.Show();

            _panel.VerticalSlider(OptionMgr.instance.VerticalSensitivity, 1.0f, 5.0f);
            _panel.HorizontalSlide(OptionMgr.instance.HorizontalSensitivity, 1.0f, 5.0f);
            _panel.StartAnimation();

            //backup culling mask
            _orgCullingMask = Camera.main.cullingMask;
            // Hide restores the value saved on the line above, so Show and Hide must alternate; a
            // second Show would back up this narrowed mask instead.
            Camera.main.cullingMask = iLayerMask;
            Camera.main.clearFlags = CameraClearFlags.SolidColor;
            
        }

        public override void Hide()
        {
            base.Hide();

            //restore culling mask
            Camera.main.cullingMask = _orgCullingMask;
            // Clear flags are set to Skybox rather than restored from a saved value.
            Camera.main.clearFlags = CameraClearFlags.Skybox;
        }
        #endregion

        public override void OnLast()
        {
            CommandManager.instance.UIInput(true, true, false);
            CommandManager.instance.UIOption(false);
        }
        #endregion

        #region private
        private void OnHorizontalSlider(float value)
        {
            // Convert.ToInt32 rounds to nearest with halves to even, so a slider value of 2.5 is
            // stored as 2 and 3.5 as 4.
            OptionMgr.instance.HorizontalSensitivity = System.Convert.ToInt32(value);
        }

        private void OnVerticalSlider(float value)
        {
            OptionMgr.instance.VerticalSensitivity = System.Convert.ToInt32(value);
        }

        private void OnInvertLookBtn()
        {
            OptionMgr.instance.Inverse = !OptionMgr.instance.Inverse;
        }

        private void OnControltypeBtn()
        {
            // The page switch waits for the end animation's callback, so this page stays up until
            // the animation finishes.
            _panel.EndAnimation(OnControltypeEndAniamtion);
        }

        private void OnControltypeEndAniamtion()
        {
            Hide();

            ContentsManager.instance._controlDescUI.Show();
        }

        private void OnBackBtn()
        {
            _panel.EndAnimation(OnBackEndAniamtion);
        }

        private void OnBackEndAniamtion()
        {
            Hide();

            ContentsManager.instance._pauseMainUI.Show();
        }
        #endregion

    }
}
