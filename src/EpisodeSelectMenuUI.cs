/** 
 * @brief   포탈이나 Title로 이동할 수 있는 패널을 관리하는 모듈
 */
using UnityEngine;

namespace TELRATO
{
	namespace Contents
	{
		namespace UI
		{
			/** 
			 * @brief	포탈이나 Title로 이동할 수 있는 패널을 관리하는 클래스
			 */
			public class EpisodeSelectMenuUI : TELRATO.UI.Base<Panel_EpisodeSelectMenu>
			{
				public EpisodeSelectMenuUI()
				{
					panelName = "ui_Panel_EpisodeSelectMenu";
					panelVRName = "ui_Panel_EpisodeSelectMenu_CURVED";
				}

				/// <summary>
				/// Hands the panel's episode select, episode change and buy-all callbacks to this
				/// class's private handlers.
				/// </summary>
				public override void OnLoadPanel()
				{
					_panel._onSelectEpisode = OnSelectEpisode;
					_panel._onChangeEpisode = OnChangeEpisode;
					_panel._onBuyAllPackage = OnBuyAllPackage;
				}

				public override void Show()
				{
					base.Show();

					if (null == _panel)
						return;

					// Every Show starts from the user's last played episode and difficulty and
					// discards any episode browsed before.
					Singleton<CampaignManager>.instance.episode		= Singleton<UserData>.instance.User.Data.lastPlayEpisode;
					Singleton<CampaignManager>.instance.difficulty	= Singleton<UserData>.instance.User.Data.lastPlayDifficulty;
					UpdateData();

					_panel.GoLastSibling();
					// Swipe input is on only while the panel is shown, so OnSwipeX can change
					// episodes; Hide turns it off.
					TSingleton<CommandManager>.instance.UISwipe(true);
				}

				public override void Hide()
				{
					base.Hide();
					TSingleton<CommandManager>.instance.UISwipe(false);
				}

				private void UpdateData()
				{
					string		episodeTitle		= string.Empty;
					string		episodeDesc			= string.Empty;
					string		episodeName			= string.Empty;
					Sprite		episodeImage		= null;
					bool		episodeLock			= false;



					episodeTitle					= Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_EpisodeButton);
					// The episode number is padded to two digits, so episode 3 becomes "03".
					episodeTitle					+= " " + Singleton<CampaignManager>.instance.episode.ToString("D2");

					// The current episode must have an entry in _dicEpisodeInfo. The chosen info
					// is also stored back in _episodeInfo on the campaign manager.
					Singleton<CampaignManager>.instance._episodeInfo	= Singleton<CampaignManager>.instance._dicEpisodeInfo[Singleton<CampaignManager>.instance.episode];
					episodeDesc							= Singleton<TableManager>.instance.language.GetLanguage(Singleton<CampaignManager>.instance._episodeInfo._episodeData.DescCaptionIndex);
					episodeName							= Singleton<TableManager>.instance.language.GetLanguage(Singleton<CampaignManager>.instance._episodeInfo._episodeData.TitleCaptionIndex);
					episodeLock							= Singleton<UserData>.instance.Stage.GetEpisodeIsLock(Singleton<CampaignManager>.instance._episodeInfo._episodeData.EpisodeIndex);

					// The sprite arrays are indexed from zero while EpisodeIndex starts at 1, so
					// episode 1 uses element 0. A locked episode uses the lock sprite.
					if (episodeLock)
						episodeImage					= UIManager.instance._uiResources._spriteEpisodeLockImage[Singleton<CampaignManager>.instance._episodeInfo._episodeData.EpisodeIndex - 1];
					else
						episodeImage					= UIManager.instance._uiResources._spriteEpisodeImage[Singleton<CampaignManager>.instance._episodeInfo._episodeData.EpisodeIndex - 1];

					// The panel receives the highest open episode, the current episode index, the
					// description and the chosen sprite.
					_panel.SetData(Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo()._openEpisode, Singleton<CampaignManager>.instance._episodeInfo._episodeData.EpisodeIndex, episodeDesc, episodeImage);

					CheckPurchaseUI();
				}

				public void CheckPurchaseUI()
				{
					if(!IsLoaded())
						return;

					// The purchase offer shows only when the product is not owned and the current
					// episode is not 1. Nothing happens before the panel is loaded.
					bool	bShow	= !Singleton<IAPManager>.instance.HasProduct();

					if (Singleton<CampaignManager>.instance.episode == 1)
						bShow	= false;

					_panel.ShowPurchase(bShow);
				}
				
				public override void OnLast()
				{
					TSingleton<CommandManager>.instance.UIInput(false, true, false);
				}

				public override bool OnBack()
				{
					// After the base handling this switches the lobby back to lobby mode and
					// returns false.
					base.OnBack();
					
					TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(global::EGameMode.lobby);
					return false;
				}

				public override bool OnSwipeX(float intensity)
				{
					// The intensity is truncated toward zero, so 0.9 moves nothing and -1.5 moves
					// back one episode.
					OnChangeEpisode((int)intensity);
					return true;
				}


				/// @brief	등뒤에 있는 슬라이드 에피소드 패널을 보여주고, 해당 패널을 조작할 수 있게 된다.
				private void OnSelectEpisode()
				{
					TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(global::EGameMode.campaignStage);
				}

				private void OnChangeEpisode(int moveIndex)
				{
					if (moveIndex == 0)
						return;

					// The result is clamped between 1 and the highest open episode; e.g. with 4
					// open, episode 3 plus 2 becomes 4.
					Singleton<CampaignManager>.instance.episode += moveIndex;

					if (Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo()._openEpisode < Singleton<CampaignManager>.instance.episode)
						Singleton<CampaignManager>.instance.episode = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo()._openEpisode;
					else if (Singleton<CampaignManager>.instance.episode < 1)
						Singleton<CampaignManager>.instance.episode = 1;

					UpdateData();
				}
				
				
				
				/// @brief	전체 패키지 구입하기(과금) 패널 호출 
				private void OnBuyAllPackage()
				{
					// 과금 화면 호출(모든 스테이지 오픈)
					TSingleton<ContentsManager>.instance._purchaseUI.Show();
					// Opens the purchase UI with its purchase part on and its notice part off.
					TSingleton<ContentsManager>.instance._purchaseUI.SetActivePurchaseUI(true);
					TSingleton<ContentsManager>.instance._purchaseUI.SetActiveNoticeUI(false);
				}
			}
		}
	}
}
