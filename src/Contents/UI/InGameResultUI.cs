/*
 * Runs the end-of-stage result screen as a state machine with Result, Exp, Reward and Unlock
 * stages, ticked by UpdateFromPanel and advanced mostly by OnOK. SetInfo must fill the ResultInfo
 * before Show, which freezes play, limits the main camera to UI layers and enters Result. Exp
 * animates user and unit experience, Reward lets the player pick one of three reward boxes, and
 * Unlock shows a notice prepared by ShowUnlockUI. Menu buttons hand the choice to the campaign
 * manager and load the lobby.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TELRATO.Contents.UI
{
    public class InGameResultUI : TELRATO.UI.Base<Panel_InGameResult>
    {
		private enum EState
		{
			None,
			Result,
			Exp,
			Reward,
			Unlock,
		}

		/// <summary>
		/// Each state has enter and execute callbacks but no exit callback; None has no callbacks
		/// and is where the machine waits until Show.
		/// </summary>
		private FuncStateMachine<EState> _fsm = new FuncStateMachine<EState>();

		/// <summary>
		/// _timer gives each stage a fixed delay, and OnOK ignores input until it reports timed
		/// out; _progressTimer drives the half-second experience animation.
		/// </summary>
		StopWatchTimer _timer = new StopWatchTimer();
		StopWatchTimer _progressTimer = new StopWatchTimer();
		protected float _processExp = 0f;
        protected int _processLv = -1;
        protected float _prevExp = 0;

		/// <summary>
		/// _bItemBoxSelected blocks a second reward pick; _bShowUnlock, set by ShowUnlockUI, means
		/// an unlock notice is pending; _bShowButtons decides whether the Reward stage shows
		/// buttons itself or moves on to Unlock.
		/// </summary>
		bool _bItemBoxSelected;
		bool _bShowButtons;
		bool _bShowUnlock;
		int _getMoney;
		int _oriMask = -1;

		private ResultInfo _resultInfo = new ResultInfo();

		/// <summary>
		/// Outcome of one stage, filled by SetInfo; _dicCalculateExpResult is keyed by user level
		/// and gives each level's start and total experience.
		/// </summary>
		public class ResultInfo
		{
			public bool _success;

			public int _startUnitLv;
			public int _endUnitLv;
			public int _startUnitExp;
			public int _endUnitExp;

            public int _maxUnitExp;

            public int _startUserLv;
            public int _endUserLv;
            public int _resultExp;

			public int _money;

            public int _unitLv;

            public Dictionary<int, CalculateExpResult> _dicCalculateExpResult;
			public List<AwardResultInfo> _awardResultData = new List<AwardResultInfo>();
        }

		public InGameResultUI()
		{
            this.panelName = "ui_Panel_InGameResult";
            this.panelVRName = "ui_Panel_InGameResult_WS";

            _fsm.AddState(EState.None,		null,						null,						null);
			_fsm.AddState(EState.Result,	EnterResult,				ExecuteResult,				null);
			_fsm.AddState(EState.Exp,		EnterExp,					ExecuteExp,					null);
			_fsm.AddState(EState.Reward,	EnterReward,				ExecuteReward,				null);
			_fsm.AddState(EState.Unlock,	EnterDifficultyUnlock,		ExecuteDifficultyUnlock,	null);

			_fsm.ChangeState(EState.None);
		}

		public override void OnLoadPanel()
		{
			base.OnLoadPanel();
			_panel._itemSelectAction = SetSelectItemBox;
            _panel._onMenuButtonClick = OnMenuButtonClick;
		}

		public override void Show()
		{
			base.Show();

            TSingleton<ContentsManager>.instance._inGameDeathUI.Hide();
			TSingleton<ContentsManager>.instance._missionUI.Clear();

            if (Camera.main != null)
            {
                _oriMask = Camera.main.cullingMask;
                Camera.main.cullingMask = 1 << LayerMask.NameToLayer("WS UI") | 1 << LayerMask.NameToLayer("WS UI CORVED") | 1 << LayerMask.NameToLayer("Ignore Raycast");
                Camera.main.clearFlags = CameraClearFlags.SolidColor;
            }

			if (GameManager.Player != null)
			{
				if (GameManager.Player._weaponManager != null)
				{
					GameManager.Player._weaponManager.AllWeaponsHoldFire();
				}
			}

			if (GameManager.instance.GetCurPlayer()._cockpitShutter != null)
			{
				GameManager.instance.GetCurPlayer()._cockpitShutter.SetState(CockpitShutter.STATE.CLOSE);
			}
			TSingleton<GameEnviroment>.instance.isPauseGame = true;

            _fsm.ChangeState(EState.Result);

			if (_panel != null)
			{
				_panel.GoLastSibling();
			}
            UpdatePanelPosition();

            Framework.instance.SetActiveControllerUI(true);

            ParadoxNotion.Services.MonoManager.pause = true;
        }

        /// <summary>
        /// For 0.15 seconds after a controller recenter the panel is repositioned every frame;
        /// starting at 10 means no repositioning until the first recenter.
        /// </summary>
        const float _fUpdateTime = 0.15f;
        float _fElapsedTime = 10f;
        public void UpdatePanelPosition()
        {
            if (_panel == null)
            {
                return;
            }

            _panel.transform.localPosition = Vector3.zero;
            _panel.transform.localRotation = Quaternion.identity;
            if (GameManager.Player == null)
            {
                return;
            }

            Transform CameraTransform = Camera.main.transform;
            // Camera forward with its height removed and renormalized, so the panel sits level
            // ahead of the viewer. Example: forward (0, 0.6, 0.8) becomes (0, 0, 1), placing
            // VR_POS 450 units straight ahead and turning it toward a point 500 units ahead.
            Vector3 flat = new Vector3(CameraTransform.forward.x, 0f, CameraTransform.forward.z).normalized;

            vrPos = Utility.SearchHierarchyForTransform(_panel.transform, "VR_POS");

            vrPos.transform.position = CameraTransform.transform.position + flat * 450.0f;

            vrPos.transform.LookAt(CameraTransform.transform.position + flat * 500.0f);
        }
        public override void UpdateFromPanel()
        {
            if (GvrController.Recentered)
            {
                _fElapsedTime = 0f;
            }
            if (_fElapsedTime < _fUpdateTime)
            {
                UpdatePanelPosition();
                _fElapsedTime += Time.deltaTime;
            }

            _fsm.UpdateProcess();
        }

        /// <summary>
        /// Must run before Show, since the Result and Exp stages read _resultInfo; the award list
        /// is kept by reference, not copied.
        /// </summary>
        public void SetInfo(bool success,
							int		startUserLv,
							int		endUserLv,
							Dictionary<int, CalculateExpResult> dicCalculateExpResult,
							int startUnitLv,
							int endUnitLv,
							int startUnitExp,
							int endUnitExp,
							int resultExp,
							int money,
                            int maxUnitExp,
                            int unitLv,
							ref List<AwardResultInfo> awardList)
		{
			_resultInfo._success = success;
			_resultInfo._startUnitLv = startUnitLv;
			_resultInfo._endUnitLv = endUnitLv;
			_resultInfo._startUserLv = startUserLv;
			_resultInfo._endUserLv = endUserLv;
			_resultInfo._dicCalculateExpResult = dicCalculateExpResult;
			_resultInfo._startUnitExp = startUnitExp;
			_resultInfo._endUnitExp = endUnitExp;
			_resultInfo._resultExp = resultExp;
			_resultInfo._money = money;
            _resultInfo._maxUnitExp = maxUnitExp;
            _resultInfo._unitLv = unitLv;
            _resultInfo._awardResultData = awardList;
        }

		public override void Hide()
		{
			base.Hide();
			TSingleton<GameEnviroment>.instance.isPauseGame = false;
            ParadoxNotion.Services.MonoManager.pause = false;
        }

		private void EnterResult()
        {
			Singleton<SoundManager>.instance.MuteMusic();
			Singleton<SoundManager>.instance.MuteResult();
            _panel.SetResult(_resultInfo._success);
			// OK cannot move on to Exp for two seconds; input is blocked now and re-enabled by
			// ExecuteResult, which stops the timer so that happens once.
			_timer.Start(2.0f);

			TSingleton<CommandManager>.instance.UIInput(false, false, false);
        }

		private void ExecuteResult()
		{
			if (_timer.IsStarted() && _timer.IsTimedOut())
			{
				_timer.Stop();

				TSingleton<CommandManager>.instance.UIInput(true, false, false);
			}
		}

		private void EnterExp()
        {
            _timer.Start(2.0f);
			// 병기 지출
			int iWeaponCost = 0;
			if (Singleton<CampaignManager>.IsExist())
				iWeaponCost = Singleton<CampaignManager>.instance._AmmoCost;
			_panel.SetWeaponCost(iWeaponCost);

			// 미션 보상
			_panel.SetMissionAward(_resultInfo._money, GameManager.instance._getItemMoney);

			// 최종 보상
			_getMoney = _resultInfo._money - iWeaponCost + GameManager.instance._getItemMoney;
			// Final money is mission money minus ammo cost plus money picked up in play, e.g. 1000
			// - 300 + 50 = 750; the pickup total is then zeroed so it is not counted again.
			_panel.SetAwardMoney(_getMoney);
			GameManager.instance._getItemMoney = 0;

			// 부대 아이콘 설정
			_panel.SetIconLevel(_resultInfo._unitLv);
            _panel.ShowExpBox(_resultInfo._success);

            // The animation starts from the start level's entry, which must be a dictionary key;
            // _prevExp of 0 means none of the result experience has been added yet.
            _processExp = _resultInfo._dicCalculateExpResult[_resultInfo._startUserLv]._StartExp;
            _prevExp = 0f;
            _processLv = _resultInfo._startUserLv;
            _panel.SetUserInfo(_resultInfo._startUserLv, _resultInfo._dicCalculateExpResult[_resultInfo._startUserLv]._StartExp, _resultInfo._dicCalculateExpResult[_resultInfo._startUserLv]._TotalExp);
            _panel.SetUnitInfo(_resultInfo._startUnitLv, _resultInfo._startUnitExp, _resultInfo._maxUnitExp);

            TSingleton<CommandManager>.instance.UIInput(false, false, false);
        }

		private void ExecuteExp()
		{
			// After two seconds _timer is paused rather than stopped and the half-second progress
			// timer starts; the paused flag then marks that the animation phase has begun.
			if (_timer.IsStarted() && _timer.IsTimedOut() && (_timer.IsPaused() == false))
			{
				_timer.Pause();
				_progressTimer.Start(0.5f);

				_panel.PlaySoundExp();
			}

            if(_timer.IsPaused() == false)
            {
                return;
            }

			// After the half second, values snap to their end numbers every frame; repeated
			// UpdateUserExp(1.0f) calls add nothing once _prevExp equals the full result.
			if (_progressTimer.IsStarted() && (_progressTimer.IsTimedOut() == false))
			{
				UpdateExp();
			}
			else
			{
				UpdateUserExp(1.0f);

				_panel.SetUnitInfo(_resultInfo._endUnitLv, _resultInfo._endUnitExp, _resultInfo._maxUnitExp);

				TSingleton<CommandManager>.instance.UIInput(true, false, false);
			}
		}

		void UpdateExp()
        {
            UpdateUserExp(_progressTimer.GetProgressWeight());

			// Linear interpolation, truncated: levels 3 to 5 at weight 0.6 give 3 + (int)1.2 = 4,
			// and experience 100 to 400 gives 100 + 180 = 280.
			int newLevel = _resultInfo._startUnitLv + (int)((_resultInfo._endUnitLv - _resultInfo._startUnitLv) * _progressTimer.GetProgressWeight());
			int newExp = _resultInfo._startUnitExp + (int)((_resultInfo._endUnitExp - _resultInfo._startUnitExp) * _progressTimer.GetProgressWeight());
			_panel.SetUnitInfo(newLevel, newExp, _resultInfo._maxUnitExp);
		}

        /// <summary>
        /// Adds only the gain since the last call, ratio times _resultExp minus _prevExp. Reaching
        /// the level total rolls over at most one level per call, so a large gain crosses further
        /// levels on later frames, and each level reached must be a dictionary key. Example: total
        /// 1000, running 900, result 300, ratio 0.5 gives 1050, so the next level with 50. A level
        /// whose total is 0 shows as 0 of 1 and adds nothing.
        /// </summary>
        void UpdateUserExp(float ratio)
        {
            if (_resultInfo._dicCalculateExpResult[_processLv]._TotalExp == 0)
            {
                _panel.SetUserInfo(_processLv, 0, 1);
            }
            else
            {
                float exp = _resultInfo._resultExp * ratio;
                float processExp = exp - _prevExp;
                _processExp += processExp;

                if (_processExp >= _resultInfo._dicCalculateExpResult[_processLv]._TotalExp)
                {
                    _processExp -= _resultInfo._dicCalculateExpResult[_processLv]._TotalExp;
                    ++_processLv;
                }

                _prevExp = exp;

                _panel.SetUserInfo(_processLv, Convert.ToInt32(_processExp), _resultInfo._dicCalculateExpResult[_processLv]._TotalExp);
            }
        }

        /// <summary>
        /// No timer is started here; the Reward stage waits on the two-second timer that
        /// SetSelectItemBox starts.
        /// </summary>
        private void EnterReward()
		{
            _panel.ShowRewardUI();

			TSingleton<CommandManager>.instance.UIInput(false, false, false);
        }

		private void ExecuteReward()
		{
			// _bShowUnlock is set before the switch, so entering Unlock from here always plays the
			// notice.
			if (_timer.IsTimedOut() && _bItemBoxSelected)
			{
				_bShowUnlock = true;
				if (_bShowButtons)
				{
					_panel.OnShowButtons(2);
				}
				else
				{
					_fsm.ChangeState(EState.Unlock);
				}
			}
		}

		#region

		private void EnterDifficultyUnlock()
		{
			// The flag is cleared after use, and a fresh two-second timer delays the buttons shown
			// by ExecuteDifficultyUnlock.
			if (_bShowUnlock)
			{
				_panel.UnlockUI();
				_timer.Start(2.0f);

				TSingleton<CommandManager>.instance.UIInput(false, false, false);

				_bShowUnlock = false;
			}
		}

		private void ExecuteDifficultyUnlock()
		{
			if (_timer.IsTimedOut())
			{
				_panel.OnShowButtons(3);
			}
		}

		#endregion

		/// <summary>
		/// While _timer has not timed out it returns true with no state change. From Result it
		/// moves to Exp and returns false; from Exp a success goes to Reward, with direct buttons
		/// only when no unlock notice is pending, and a failure shows buttons with 1. Every other
		/// path returns true.
		/// </summary>
		public override bool OnOK()
        {
            base.OnOK();
            
            if (_timer.IsTimedOut() == false)
            {
                return true;
            }

			EState current = _fsm.GetCurrKey();
			if (current == EState.Result)
			{
				_fsm.ChangeState(EState.Exp);
				return false;
			}
			else if (current == EState.Exp)
			{
				if (_resultInfo._success)
				{
					if (_bShowUnlock)
					{
						_bShowButtons = false;
					}
					else
					{
						_bShowButtons = true;
					}
					_fsm.ChangeState(EState.Reward);
					return true;
				}
				else
				{
					_panel.OnShowButtons(1);
					return true;
				}
			}

			return true;
        }

		/// <summary>
		/// Ignored while the panel reports the reward UI shown or once a box is picked. It reveals
		/// all three boxes, highlights the picked one, logs weapon picks, adds a picked dollar
		/// amount to the logged total, registers the pick and starts the timer ExecuteReward waits
		/// on.
		/// </summary>
		private void SetSelectItemBox(int index)
		{
			if (_panel.IsShowRewardUI())
			{
				return;
			}

			if (_bItemBoxSelected)
			{
				return;
			}

			int iTotalMoney = _getMoney;
			List<AwardResultInfo> listAward = null;
			if (_resultInfo._awardResultData != null)
			{
				listAward = _resultInfo._awardResultData;

				// Exactly three entries are read, so the award list must hold at least three.
				for (int i = 0; i < 3; i++)
				{
					int icon = 0;
					string textName = string.Empty;
					switch ((EItemType)listAward[i].awardType)
					{
						case EItemType.Weapon:
							icon = Singleton<TableManager>.instance.weaponbasetable.FindIndex(listAward[i].awardValue)._iHangar_Icon;
							textName = Singleton<TableManager>.instance.language.GetLanguage(Singleton<TableManager>.instance.weaponbasetable.FindIndex(listAward[i].awardValue)._iNameStringIndex);
							break;
						case EItemType.Gold:
							textName = "골드";
							break;
						case EItemType.Dollar:
							textName = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.ToolTip_Dollar);
							break;
					}
					if (i == index)
					{
						switch ((EItemType)listAward[i].awardType)
						{
							case EItemType.Weapon:
								AnalysisController.instance.LogEvent(	"reward",
																		"weapon acquired",
																		Singleton<TableManager>.instance.language.GetLanguage(Singleton<TableManager>.instance.weaponbasetable.FindIndex(listAward[i].awardValue)._iNameStringIndex),
																		listAward[i].AwardValueCount);
								AnalysisController.instance.LogEvent(	"campaignPlayAssetReward",
																		Singleton<TableManager>.instance.language.GetLanguage(Singleton<TableManager>.instance.weaponbasetable.FindIndex(listAward[i].awardValue)._iNameStringIndex),
																		Singleton<CampaignManager>.instance.GetPlayedLabel(),
																		listAward[i].AwardValueCount);
								break;
							case EItemType.Dollar:
	                            iTotalMoney += listAward[i].AwardValueCount;
								break;
						}
						_panel.SetRewardIcon(i, (EItemType)listAward[i].awardType, icon, listAward[i].AwardValueCount, true, textName);
						_panel.PlayEffectSelect(i);
					}
					else
					{
						_panel.SetRewardIcon(i, (EItemType)listAward[i].awardType, icon, listAward[i].AwardValueCount, false, textName);
					}
				}

				Singleton<RewardManager>.instance.AddReward(index);

				_panel.PlaySoundSelect();         
				_panel.OnEndAniMation();

				_timer.Start(2.0f);
				_bItemBoxSelected = true;
			}

			// The dollar events are sent even without an award list, with iTotalMoney then equal
			// to _getMoney.
			AnalysisController.instance.LogEvent(new EventHitBuilder()
													.SetEventCategory("reward")
													.SetEventAction("acquired")
													.SetEventLabel("dollar")
													.SetEventValue(iTotalMoney)
													.SetCustomMetric(4, Singleton<InventoryManager>.instance.GetDollar().ToString()));

			AnalysisController.instance.LogEvent(new EventHitBuilder()
													.SetEventCategory("campaignPlayNumericReward")
													.SetEventAction("dollar")
													.SetEventLabel(Singleton<CampaignManager>.instance.GetPlayedLabel())
													.SetEventValue(iTotalMoney)
													.SetCustomMetric(4, Singleton<InventoryManager>.instance.GetDollar().ToString()));
		}

		public override void OnLast()
		{
			TSingleton<CommandManager>.instance.UIInput(false, false, false);
		}

		public void ContentClear()
        {
            _resultInfo = new ResultInfo();
            _prevExp = 0f;
            _processExp = 0f;
            _processLv = -1;

			_timer.Stop();
            _bItemBoxSelected = false;
			_bShowButtons = false;
			_bShowUnlock = false;
        }


		UnityEngine.Transform vrPos;
		/// <summary>
		/// Prepares unlock text for difficulty 0 to 2 and flags it for the Unlock stage; other
		/// values leave type 0 and change nothing. Difficulty 0 gives 100, or 101 when the episode
		/// is the stage table's open episode, and names this and the next episode; 1 gives 200 and
		/// 2 gives 300 with one episode. Episodes are padded to two digits, e.g. 3 and 4 become 03
		/// and 04.
		/// </summary>
		public void ShowUnlockUI(int episode, int diff)
		{
			if (_panel == null)
			{
				return;
			}

			int type = 0;
			string title = string.Empty;
			string desc = string.Empty;

			string episode1 = string.Empty;
			string episode2 = string.Empty;
			string diffName1 = string.Empty;
			string diffName2 = string.Empty;
			int diffName = 0;

			switch (diff)
			{
				case 0:
					type = 100;
					if (Singleton<TableManager>.instance.stagebaseTable != null)
					{
						OpenStageInfo info = Singleton<TableManager>.instance.stagebaseTable.GetOpenStageInfo();
						if (info != null)
						{
							if (episode == info._openEpisode)
							{
								type = 101;
							}
						}
					}
					diffName = 103302;
					break;
				case 1: type = 200; diffName = 103303; break;
				case 2: type = 300; diffName = 103304; break;
			}
			switch (type)
			{
				case 100:
				case 101:
					episode1 = episode.ToString("D2");
					episode2 = (episode + 1).ToString("D2");
					break;
				case 200:
				case 300:
					episode1 = episode.ToString("D2");
					break;
			}

			switch (type)
			{
				case 100:
				case 101:
				case 200:
					diffName1 = Singleton<TableManager>.instance.language.GetLanguage(diffName);
					diffName2 = Singleton<TableManager>.instance.language.GetLanguage(diffName + 1);
					break;
			}

			switch (type)
			{
				case 100:
					title = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202022), episode1, episode2, diffName1, diffName2);
					desc = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202023), episode1, episode2, diffName1, diffName2);
					break;
				case 101:
					title = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202024), episode1, episode2, diffName1, diffName2);
					desc = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202025), episode1, episode2, diffName1, diffName2);
					break;
				case 200:
					title = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202026), episode1, diffName1, diffName2);
					desc = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202027), episode1, diffName1, diffName2);
					break;
				case 300:
					title = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202028), episode1);
					desc = string.Format(Singleton<TableManager>.instance.language.GetLanguage(202029), episode1);
					break;
			}

			if (type > 0)
			{
				_bShowUnlock = true;
				_panel.SetUnlockData(title, desc);
			}
		}

		/// <summary>
		/// Indices 1 to 3 pass different flag pairs to ProcessStageEndInput; every index then plays
		/// the loading effect, whose callback changes to the lobby scene.
		/// </summary>
		private void OnMenuButtonClick(int index)
		{
			switch (index)
			{
				case 1:// 재도전
					Singleton<CampaignManager>.instance.ProcessStageEndInput(true, false);
					break;
				case 2:// 히스토리
					Singleton<CampaignManager>.instance.ProcessStageEndInput(false, false);
					break;
				case 3:// 다음 난이도
					Singleton<CampaignManager>.instance.ProcessStageEndInput(true, true);
					break;
			}
			TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(() =>
			{
				if (_oriMask > 0)
				{
					_oriMask = 0;
				}
				Singleton<IXRENIXSceneManager>.instance.ChangeScene(Scene.EType.Lobby, true, null);
			}, true);
		}
	}
}
