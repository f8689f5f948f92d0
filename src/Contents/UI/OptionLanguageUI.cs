/*
 * Shows the language options popup with the current language selected, and hides the Default and
 * Top layers while it is open. Choosing Korean (index 1) or English (index 2), when that language
 * is not already set, asks for confirmation. On yes, input updating stops and the loading overlay
 * starts. Its completion then stores the index, broadcasts the language, calls OnChangeOption,
 * sets ContentsManager's language flag and re-runs the scene state. On no, the highlight returns
 * to the stored language. Back reopens the main options popup.
 */
using UnityEngine;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 옵션-언어 UI
	/// </summary>
	public class OptionLanguageUI : TELRATO.UI.Base<Panel_OptionLanguage>
	{
		/// <summary>
		/// 생성자
		/// </summary>
		public OptionLanguageUI()
		{
			panelVRName		= "ui_Panel_OptionLanguage_CURVED";
			panelName 		= "ui_Panel_OptionLanguage";
			layerName				= "Popup";
		}

		/// <summary>
		/// Panel load시 호출
		/// </summary>
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();

			_panel._onKorea		= OnKorea;
			_panel._onEnglish	= OnEnglish;
		}

		/// <summary>
		/// 활성화
		/// </summary>
		public override void Show()
		{
			base.Show();

			AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Options_Language);
			_panel.SelectedButton(Singleton<OptionMgr>.instance.LanguageIndex);

			// Default, Top Layer 없애기
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Default");
			UIManager.instance.SetVisibleLayer(false, _canvasType, "Top");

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
			Hide();
			TSingleton<ContentsManager>.instance._optionUI.Show();
			return true;
		}

		/// <summary>
		/// 한국어 버튼 선택
		/// </summary>
		private void OnKorea(bool result)
		{
			// A false result does nothing. Picking the language that is already set also does
			// nothing.
			if (result == false)
				return;

			if (Singleton<OptionMgr>.instance.LanguageIndex == 1)
				return;

			// 언어설정 메세지
			string message = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Popup_ChangeLanguage);

			// 팝업
			TSingleton<ContentsManager>.instance._messageBoxUI.MessageBoxYesNo(null, message, delegate (bool select)
			{
				if (select)
				{
					// 입력 업데이트 중지
					InputManager.instance.IsUpdate = false;
					TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(delegate
					{
						// This block is the ShowEffect completion callback, so it runs only after
						// the overlay finishes, with the state change last.
						Singleton<OptionMgr>.instance.LanguageIndex = 1;
						Singleton<Languages.LanguageManager>.instance.BroadcastLanguage(ELanguage.Korean);
						Singleton<OptionMgr>.instance.OnChangeOption();
						// The flag is set before RechangeState, so it is already in place when the
						// state is re-run.
						TSingleton<ContentsManager>.instance._reserveLanguageUI = true;
						Singleton<IXRENIXSceneManager>.instance.RechangeState();
					}, false);
				}
				else
				{
					// The clicked button is already selected at this point, so declining moves the
					// highlight back to the stored language.
					_panel.SelectedButton(Singleton<OptionMgr>.instance.LanguageIndex);
				}

			}, null);
		}

		/// <summary>
		/// 영어 버튼 선택
		/// </summary>
		private void OnEnglish(bool result)
		{
			if (result == false)
				return;

			// English uses index 2 and follows the same confirm-then-reload flow as OnKorea.
			if (Singleton<OptionMgr>.instance.LanguageIndex == 2)
				return;

			// 언어설정 메세지
			string message = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Popup_ChangeLanguage);

			// 팝업
			TSingleton<ContentsManager>.instance._messageBoxUI.MessageBoxYesNo(null, message, delegate (bool select)
			{
				if (select)
				{
					// 입력 업데이트 중지
					InputManager.instance.IsUpdate = false;
					TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(delegate
					{
						Singleton<OptionMgr>.instance.LanguageIndex = 2;
						Singleton<Languages.LanguageManager>.instance.BroadcastLanguage(ELanguage.English);
						Singleton<OptionMgr>.instance.OnChangeOption();
						TSingleton<ContentsManager>.instance._reserveLanguageUI = true;
						Singleton<IXRENIXSceneManager>.instance.RechangeState();
					}, false);
				}
				else
				{
					_panel.SelectedButton(Singleton<OptionMgr>.instance.LanguageIndex);
				}
			}, null);
		}
	}
}
