/*
 * Runs a fade overlay that hides the cursor while it is shown. ShowEffect passes the caller's
 * callback straight to the panel's alpha curve and leaves the overlay visible. HideEffect stores
 * its callback and routes completion through OnEffectComplete, which hides the overlay and fires
 * that callback once.
 */
using UnityEngine;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	//페이드 효과 보여줌
	public class FadeUI : TELRATO.UI.Base<Panel_Fade>
	{
		System.Action _complete;
		System.Action _hideComplete;

		public FadeUI()
		{
			panelName = "ui_Panel_Fade";
			panelVRName = "ui_Panel_Fade_SSC";
			layerName = "Popup";
		}

		protected override void LoadPanel(string fullPath)
		{
			// A Panel_Fade already in the scene is reused. The resource is loaded only if none is
			// found.
			_panel = (Panel_Fade)UnityEngine.Object.FindObjectOfType(typeof(Panel_Fade));

			if (_panel == null)
				_panel = Singleton<ResourceManager>.instance.LoadResource<Panel_Fade>(fullPath);
		}

		public override void Show()
		{
			base.Show();

			UIManager.instance.ShowCursor(false);
			GoLastSibling();
		}

		public void GoLastSibling()
		{
			_panel.GoLastSibling();
		}

		public override void Hide()
		{
			base.Hide();
			UIManager.instance.ShowCursor(true);
		}

		public void ShowEffect(System.Action complete, bool info = true)
		{
			Show();
			_complete = complete;
			_panel.StartAlphaCurve(0, _complete);
		}
		public void HideEffect(System.Action _complete = null)
		{
			Show();
			_hideComplete = _complete;
			_panel.StartAlphaCurve(1, OnEffectComplete);
		}

		public void OnEffectComplete()
		{
			Hide();

			if (_hideComplete != null)
			{
				_hideComplete();
				_hideComplete = null;
			}
		}
	}
}
