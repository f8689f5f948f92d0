/*
 * Runs the cloud save/load options popup. Save and Load each ask UserData's save handler to start
 * a cloud operation with a callback. If the start is refused, a system message appears; otherwise
 * the panel shows a progress message and enters message state, during which Back is ignored. A
 * finished save returns the panel to its buttons. A finished load shows the loading overlay,
 * reloads user data, flags ContentsManager, re-runs the scene state and hides the popup.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 옵션-저장/불러오기 UI
	/// </summary>
	public class OptionSaveLoadUI : TELRATO.UI.Base<Panel_OptionSaveLoad>
	{
		/// <summary>
		/// 생성자
		/// </summary>
		public OptionSaveLoadUI()
		{
			panelVRName		= "ui_Panel_OptionSaveLoad_CURVED";
			panelName		= "ui_Panel_OptionSaveLoad";
			layerName				= "Popup";
		}
		
		/// <summary>
		/// Panel load시 호출
		/// </summary>
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();

			_panel._selectedSave	= SelectedSave;
			_panel._selectedLoad	= SelectedLoad;
		}

		/// <summary>
		/// 활성화
		/// </summary>
		public override void Show()
		{
			base.Show();

			AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Options_SaveLoad);
			// Default, Top Layer 없애기
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");
			_panel.StateButton();
			_panel.GoLastSibling();
		}

		/// <summary>
		/// 비활성화
		/// </summary>
		public override void Hide()
		{
			base.Hide();

			// Default, Top Layer 살리기
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(true, _canvasType, "Top");
		}

		/// <summary>
		/// last인 UI에서 Back키를 눌렀을 때 호출
		/// </summary>
		public override void OnLast()
		{
			base.OnLast();

			TSingleton<CommandManager>.instance.UIInput(true, true, false);
		}

		/// <summary>
		/// Back 호출
		/// </summary>
		public override bool OnBack()
		{
			// 메시지 상태인 경우 return
			if (_panel._stateMessage == true)
				return false;

			Hide();
			TSingleton<ContentsManager>.instance._optionUI.Show();
			return true;
		}

		/// <summary>
		/// 저장
		/// </summary>
		private void SelectedSave()
		{
			// False means the save never started. Message 11015 is shown, and the panel stays in
			// button state.
			if (Singleton<UserData>.instance.SaveHandler.SaveGoogleCloudData(OnSave) == false)
			{
				TSingleton<ContentsManager>.instance._systemMsgUI.Message(11015);
				return;
			}

			string message = Singleton<TableManager>.instance.language.GetLanguage(11017);
			_panel.Message(message);
			_panel.StateMessage();
		}

		/// <summary>
		/// 저장
		/// </summary>
		private void OnSave(bool rt)
		{
			// The result flag is ignored, so success and failure both return the panel to its
			// buttons.
			_panel.StateButton();
		}

		/// <summary>
		/// 불러오기
		/// </summary>
		private void SelectedLoad()
		{
			if (Singleton<UserData>.instance.SaveHandler.LoadGoogleCloudData(OnLoad) == false)
			{
				TSingleton<ContentsManager>.instance._systemMsgUI.Message(11016);
				return;
			}

			string message = Singleton<TableManager>.instance.language.GetLanguage(11018);
			_panel.Message(message);
			_panel.StateMessage();
		}

		/// <summary>
		/// 불러오기
		/// </summary>
		private void OnLoad(bool rt)
		{
			// The result flag is ignored. The reload runs inside the overlay's completion
			// callback, and Hide and StateButton run only after RechangeState.
			TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(delegate
			{
				Singleton<UserData>.instance.OnLoad(false);
				TSingleton<ContentsManager>.instance._reserveOptionSaveLoadUI = true;
				Singleton<IXRENIXSceneManager>.instance.RechangeState();
				Hide();
				_panel.StateButton();
			}, false);
		}
	}
}
