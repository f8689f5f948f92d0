/*
 * Credits popup opened from the options menu. On show it logs the screen, brings the panel to the
 * front, resets its scroll and hides the Default and Top layers, which Hide restores. An OK press
 * is passed to the panel as true and its release as false. Backing out reopens the options screen.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class OptionCreditUI : TELRATO.UI.Base<Panel_OptionCredit>
    {
        public OptionCreditUI()
        {
            base.panelVRName = "ui_Panel_OptionCredit_CURVED";
            base.panelName = "ui_Panel_OptionCredit";
            base.layerName = "Popup";
        }
		public override void Show ()
		{
			base.Show ();

			AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Options_Credits);

			_panel.GoLastSibling ();

			_panel.ResetScrollPos();

			UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");			
		}
		public override void Hide ()
		{
			base.Hide ();

			UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");

            UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");			
		}
		public override void OnLast ()
		{
			base.OnLast ();

			CommandManager.instance.UIInput(true, true);
		}

		/// <summary>
		/// Returns true on the press and false on the release, and the panel holds its pressed
		/// state in between.
		/// </summary>
		public override bool OnOK ()
		{
			base._panel.Press (true);

			return true;
		}

		public override bool OnOkUp ()
		{
			base._panel.Press (false);

			return false;
		}
		public override bool OnBack ()
		{
			Hide();

			ContentsManager.instance._optionUI.Show();

			return true;
		}
    }
}
