/*
 * Shows the main options popup. Show converts the stored music and sound volumes into button
 * indices, applies a fixed controller mode if one is set, refreshes the toggles and hides the
 * Default and Top layers. Volume buttons write index × 20 back to OptionMgr and the sound manager.
 * Every other button calls Hide and then opens another popup through ContentsManager. So any
 * action set with SetCloseAction also runs when moving to those popups.
 */
using UnityEngine;
using TELRATO;
using TELRATO.Contents;
using TELRATO.Contents.UI;

namespace TELRATO.Contents.UI
{
	/// <summary>
	/// 옵션
	/// </summary>
	public class OptionUI : TELRATO.UI.Base<Panel_Option>
	{
		/// <summary>
		/// Holds one action, which SetCloseAction replaces. It is invoked at the end of every Hide,
		/// including Hides done to switch to another popup.
		/// </summary>
		protected System.Action _closeAction;

		/// <summary>
		/// 생성자
		/// </summary>
		public OptionUI()
		{
			panelVRName		= "ui_Panel_Option_CURVED";
			panelName 		= "ui_Panel_Option";
			layerName				= "Popup";
		}
		
		/// <summary>
		/// Panel load시 호출
		/// </summary>
		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			
			// These use +=, so loading the panel again would add each handler a second time.
			_panel._onSoundBtn		+= OnSound;
			_panel._onBgmBtn		+= OnBGM;
			_panel._onLanguageBtn	+= OnLanguageBtn;
			_panel._onControlBtn	+= OnControlBtn;
			_panel._onCreditBtn	+= OnCreditBtn;
			_panel._onSaveLoadBtn	+= OnSaveLoadBtn;
			_panel._onArcadeBtn += OnArcadeBtn;
			_panel._onSimulationBtn += OnSimulationBtn;
		}

		public void SetCloseAction(System.Action action)
		{
			_closeAction = action;
		}
		/// <summary>
		/// 활성화
		/// </summary>
		public override void Show()
		{
			base.Show();

			AnalysisController.instance.LogScreen(AnalysisController.EScreen.Lobby_Options_General);

			// Integer division by 20 gives the index: 60 → 3, and 0 stays 0. A volume of 15 gives
			// 0, which is bumped to 1 so a nonzero volume never selects index 0.
			int bgmIndex	= Singleton<OptionMgr>.instance.MusicVolume / 20;
			if (bgmIndex == 0 && Singleton<OptionMgr>.instance.MusicVolume > 0)
				bgmIndex = 1;

			_panel.SelectBGM(bgmIndex);

			int soundIndex	= Singleton<OptionMgr>.instance.SoundVolume / 20;
			if (soundIndex == 0 && Singleton<OptionMgr>.instance.SoundVolume > 0)
				soundIndex = 1;

			_panel.SelectSound(soundIndex);

			// Only a non-AUTO mode is sent to InputManager; AUTO leaves the device unchanged. The
			// stored int is cast straight to the device enum, so the two enums' values must line
			// up.
			if (Singleton<UserData>.instance.User.Data.controllerMode != (int)EControllerMode.AUTO)
			{
				InputManager.instance.SetInputDevice((TELRATO.Input.Device.EType)Singleton<UserData>.instance.User.Data.controllerMode);
			}

			_panel.RefreshToggle();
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

			if( _closeAction != null )
			{
				_closeAction();
			}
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
			// Back closes the popup but returns false, while the language and save/load popups
			// return true.
			Hide();
			return false;
		}

		/// <summary>
		///  사운드 설정
		/// </summary>
		private void OnSound(int index, bool selected)
		{
			// Only a selection event changes the volume. Index 3, for example, stores 60 before
			// the sound manager receives it.
			if (selected == false)
				return;

			Singleton<OptionMgr>.instance.SoundVolume = index * 20;
			Singleton<OptionMgr>.instance.OnChangeOption();
			Singleton<SoundManager>.instance.SetVolumePer(EAudioGroup.Sound, Singleton<OptionMgr>.instance.SoundVolume);
		}

		/// <summary>
		///  bgm 설정
		/// </summary>
		private void OnBGM(int index, bool selected)
		{
			if (selected == false)
				return;

			Singleton<OptionMgr>.instance.MusicVolume = index * 20;
			Singleton<OptionMgr>.instance.OnChangeOption();
			Singleton<SoundManager>.instance.SetVolumePer(EAudioGroup.Music, Singleton<OptionMgr>.instance.MusicVolume);
		}

		/// <summary>
		/// 세이브로드 버튼
		/// </summary>
		private void OnSaveLoadBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._optionSaveLoadUI.Show();
		}

		/// <summary>
		/// 언어 버튼
		/// </summary>
		private void OnLanguageBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._optionLanguageUI.Show();
		}

		/// <summary>
		/// 조작버튼
		/// </summary>
		private void OnControlBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._optionControlUI.Show();
		}

		/// <summary>
		/// Credit 버튼
		/// </summary>
		private void OnCreditBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._optionCreditUI.Show();
		}

		/// <summary>
		/// Both mode buttons open the same control popup and then choose which of its views to
		/// display.
		/// </summary>
		private void OnArcadeBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._controlPopupUI.Show();
			TSingleton<ContentsManager>.instance._controlPopupUI.ShowArcadePopup();
		}

		private void OnSimulationBtn()
		{
			Hide();
			TSingleton<ContentsManager>.instance._controlPopupUI.Show();
			TSingleton<ContentsManager>.instance._controlPopupUI.ShowSimulationPopup();
		}

		public void OnRefreshToggle()
		{
			_panel.RefreshToggle();
		}
	}
}
