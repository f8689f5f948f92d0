/*
 * Options popup that shows the control pages for the current input device and pages through them.
 * At load the panel gets delegates for page moves and resets, and this class keeps and clamps the
 * current page index. While the popup is shown it hides the Default and Top layers, and Hide
 * restores them. Backing out returns to the options screen.
 */
using UnityEngine;

using TELRATO.Input;

namespace TELRATO.Contents.UI
{
    public class OptionControlUI : TELRATO.UI.Base<Panel_OptionControl>
    {
        /// <summary>
        /// Page the panel is showing, kept by OnMovePage between 0 and the panel's control count
        /// minus one.
        /// </summary>
        int _index = 0;

		public OptionControlUI()
        {
            base.panelVRName = "ui_Panel_OptionControl_CURVED";
            base.panelName = "ui_Panel_OptionControl";
            base.layerName = "Popup";
        }
        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            base._panel._movePage = OnMovePage;
            base._panel._initIndex = OnInitIndex;
        }

        void OnInitIndex()
        {
            _index = 0;
        }
        void OnMovePage(int curser)
        {
            // Example: with 3 controls at index 2, a move of +1 gives 3, which steps back to 2. A
            // move of -1 from 0 gives -1, which clamps to 0.
            _index += curser;

            if (_index < 0) _index = 0;
            if (_index >= _panel.GetControlCount()) _index--;

            _panel.SetVisible(_index);
        }


        public override void Show()
        {
            bool isSettingControl = false;

            // If the panel is already loaded, the mode and first page are set before base.Show.
            // Otherwise they are set after base.Show, the only point where that path uses _panel.
            if (IsLoaded() == true)
            {
                _panel.SetMode(InputManager.instance.GetCurrentType());
                _panel.SetVisible(0);
                isSettingControl = true;
            }
            
            base.Show();

            if (isSettingControl == false)
            {
                _panel.SetMode(InputManager.instance.GetCurrentType());
                _panel.SetVisible(0);
                isSettingControl = true;

            }

            AnalysisController.instance.LogScreen(AnalysisController.EScreen.InGame_Pause_Control);

            _panel.GoLastSibling();

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");            
        }
        public override void Hide()
        {
            base.Hide();

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");            
        }

		public override void OnLast ()
		{
			base.OnLast ();

			CommandManager.instance.UIInput (true, true);
		}
		public override bool OnBack ()
		{
			Hide();

            ContentsManager.instance._optionUI.Show();

            return true;
		}
    }
}
