/*
 * Runs a timed, table-driven dialog sequence and a separate timed mission message on one panel,
 * and shows only in VR mode. SetStoryBoard loads and sorts the entries for a dialog id and opens
 * the dialog group. In tutorial stages it also narrows input to a single skip command, which is
 * routed through CheckInput. Each UpdateFromPanel advances the current entry once its PlayTime has
 * passed, or at once after a skip, and after the last entry it closes the group and restores
 * input. The voice clip of the current entry is held in _curSound, so Hide can pause it and Show
 * can resume it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	namespace Contents
	{
		namespace UI
		{
			public class DialogUI : TELRATO.UI.Base<Panel_Dialog>
			{
				/// <summary>
				/// Entries of the running dialog, sorted by Order in SetStoryBoard. _iCurStoryIndex
				/// points into this list, and _fCurStoryTime counts the seconds spent on that
				/// entry.
				/// </summary>
				protected List<DialogElem>	_StoryList;
				protected int				_iCurStoryIndex = 0;
				protected float				_fCurStoryTime = 0.0f;
				/// <summary>
				/// Seconds left before the mission message hides itself; UpdateMission counts it
				/// down.
				/// </summary>
				protected float				_fMissionTime;
				/// <summary>
				/// Whether a dialog is running. Show uses it to restore the dialog group when the
				/// panel is shown again.
				/// </summary>
				protected bool				_isStory;
				
				protected GameObject		_objMissionText; // 상태
				protected SoundSource		_curSound;

				public DialogUI()
				{
					panelName = "ui_Panel_Dialog";
					panelVRName = "ui_Panel_Dialog_WS";
				}

				public override void Show()
				{
					// VR 모드가 아니면 동작하지 않음.
					if (UIManager.instance.IsVRMode() == false)
						return;

					base.Show();

					if (_panel == null)
						return;

					// The dialog group follows _isStory, and a clip that Hide paused resumes here.
					_panel.DialogGroup.SetActive(_isStory);
					if (_isStory && _curSound != null)
					{
						_curSound.Play();

						// 울트라 와이드 레티오 패치를 위해 변경
						UIManager.instance.LastPanel(_panel);

						// 조작에 대한 잠금은 On 으로 유지한다.
						TSingleton<CommandManager>.instance.UIInput(true, true, false);
					}

					// The mission text container is looked up again and hidden on every Show, so a
					// mission message does not survive a hide and show.
					_objMissionText = _panel.MissionPurpose.transform.parent.gameObject;
					_objMissionText.SetActive(false);

					// The skip label follows the device: on Daydream the simulation label is
					// shown, and on any other device the arcade label is shown.
					_panel.SkipText.gameObject.SetActive(false);

					// skip text
					// 아케이드 모드는 A버튼으로 skip
					// 시뮬레이션 모드는 Clutch 버튼으로 skip
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
					{
						// 아케이드 모드
						_panel.SkipArcadeText.gameObject.SetActive(false);
						_panel.SkipSimulationText.gameObject.SetActive(true);
					}
					else
					{
						// 시뮬레이션 모드
						_panel.SkipArcadeText.gameObject.SetActive(true);
						_panel.SkipSimulationText.gameObject.SetActive(false);
					}
				}

				/// <summary>
				/// Registered as the tutorial release callback. Each branch reaches
				/// SetNextStoryData only for its matching device: Daydream_v2 skips through OnBack
				/// and Daydream through OnOkUp, while other device types skip nothing.
				/// </summary>
				protected void CheckInput()
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
						OnBack();
					else
						OnOkUp();
				}

				public override void Hide()
				{
					base.Hide();

					// The clip is paused but kept, so Show can resume it from the same point.
					if (_curSound != null)
						_curSound.Pause();
				}
				public override void OnLast()
				{
				}

				public override bool OnOkUp()
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
						SetNextStoryData();

					return true;
				}

				public override bool OnBack()
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
						SetNextStoryData();

					return true;
				}

				// Next
				private void SetNextStoryData()
				{
					// A skip pushes the timer one second past the current entry's PlayTime, so the
					// next UpdateStory advances; e.g. PlayTime 4 gives 5, which already exceeds 4.
					// The clip is stopped and dropped, so Show cannot resume it.
					if (IsActiveDialog())
					{
						_fCurStoryTime = _StoryList[_iCurStoryIndex].PlayTime + 1.0f;

						if (_curSound != null)
						{
							_curSound.Stop();
							_curSound = null;
						}
					}
				}

				public bool IsActiveMission()
				{
					if (null == _panel)
						return false;

					return _objMissionText.activeSelf;
				}

				public bool IsActiveDialog()
				{
					if (null == _panel)
						return false;

					return _panel.DialogGroup.activeSelf;
				}

				public bool IsStory()
				{
					return _isStory;
				}

				public override void UpdateFromPanel()
				{
					base.UpdateFromPanel();
					
					// While the game is paused the clip is paused and its reference dropped, so it
					// is not resumed later. Neither the dialog timer nor the mission countdown
					// moves during the pause.
					if (TSingleton<GameEnviroment>.instance.isPauseGame == true)
					{
						if (_curSound != null)
						{
							_curSound.Pause();
							_curSound = null;
						}
						return;
					}
					
					UpdateStory();
					UpdateMission();
				}

				public void SetNpcName(string text)
				{
					if (_panel == null)
						return;

					_panel.SetName(text);
				}

				public void SetMessage(string text)
				{
					if (_panel == null)
						return;

					_panel.SetMessage(text);
				}

				public void ShowNext(bool show)
				{
					if (_panel == null)
						return;

					_panel.ShowNextText(show);
				}

				public void SetPortrait(string text)
				{
					if (_panel == null)
						return;

					_panel.SetPurposeText(text);
				}

				public void UpdateStory()
				{
					if (_panel == null)
						return;

					if (_panel.DialogGroup.activeSelf == false) return;

					_fCurStoryTime += Time.deltaTime;

					// An entry stays up until the accumulated time is strictly greater than its
					// PlayTime; the timer then restarts at zero for the next entry.
					if (_StoryList != null && _StoryList[_iCurStoryIndex].PlayTime < _fCurStoryTime)
					{
						_fCurStoryTime = 0.0f;
						_iCurStoryIndex++;

						if (_StoryList.Count > _iCurStoryIndex)
						{
							SetStoryData();
						}
						else
						{
							// Past the last entry the dialog closes, and in tutorials the input
							// lock set by SetStoryBoard is undone.
							_panel.DialogGroup.SetActive(false);
							_isStory = false;

							if (Singleton<CampaignManager>.instance.StageType == TELRATO.EStageType.Tutorial)
							{
								// 입력 시스템 초기화
								InputManager.instance.SetCheckMode(false);
								InputManager.instance.SetAllUse(true);
								InputManager.instance.CallbackPress(null);
								InputManager.instance.CallbackUp(null);
							}
						}
					}
				}

				public void SetStoryData()
				{
					if (_panel == null)
						return;

					// resource와 data 가 잘못 설정된 경우 예외 처리
					if (null != _StoryList)
					{
						// An entry with an empty Sound plays no clip and leaves _curSound as it
						// was.
						if (_StoryList[_iCurStoryIndex].Sound	!= string.Empty)
							_curSound = Singleton<SoundManager>.instance.Play(_StoryList[_iCurStoryIndex].Sound);

						_panel.RichBox.text = Singleton<TableManager>.instance.language.GetLanguage(_StoryList[_iCurStoryIndex].CaptionIndex);
						
						// PortraitIndex is one-based in the table, so 3 selects portrait 2, and
						// both 0 and 1 select portrait 0.
						int portrait = _StoryList[_iCurStoryIndex].PortraitIndex - 1;
						if (portrait < 0)
							portrait = 0;

						_panel.SetPortrait(portrait);
						_panel.SetName(Singleton<TableManager>.instance.language.GetLanguage(_StoryList[_iCurStoryIndex].NameIndex));
						
						// 울트라 와이드 레티오 패치를 위해 변경
						UIManager.instance.LastPanel(_panel);
						
						// 조작에 대한 잠금은 On 으로 유지한다.
						TSingleton<CommandManager>.instance.UIInput(true, true, false);
					}
				}

				public void SetStoryBoard(int id)
				{
					if (null == _panel)
						return;

					// 입력값 초기화 시킨다.
					InputManager.instance.RunGameCommandExecuteValueZero();

					// 다이얼 로그의 첫번째 대사의 PlayTime이 이미 흘러버리기 때문에 여기서 Time을 초기화 해준다.
					_StoryList = Singleton<TableManager>.instance.dialogMgr[id];

					if (null != _StoryList)
					{
						// 순서대로 정렬해 놓는다.
						for (int i = 0; i < _StoryList.Count; ++i)
						{
							for (int j = i + 1; j < _StoryList.Count; ++j)
							{
								DialogElem A = _StoryList[i];
								DialogElem B = _StoryList[j];

								if (A.Order > B.Order)
								{
									_StoryList[i] = B;
									_StoryList[j] = A;
								}
							}
						}
					}
					else
					{
						Debug.LogError("다이얼로그 DialogGroup Index가 없습니다. : " + id.ToString());
					}


					// The group opens, and the tutorial input lock is set, only when the group is
					// closed. Calling again while a dialog is running just restarts from the first
					// entry of the new list.
					if (_panel.DialogGroup.activeSelf == false)
					{
						_panel.DialogGroup.SetActive(true);
						_isStory = true;

						if (Singleton<CampaignManager>.instance.StageType == TELRATO.EStageType.Tutorial)
						{
							// 입력 시스템 관련.
							InputManager.instance.SetCheckMode(true);

							// In tutorials only one command stays usable, Back on Daydream_v2 and
							// Ok on other devices, and its release goes to CheckInput.
							InputManager.instance.SetAllUse(false);

							if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
							{
								InputManager.instance.UseCommand(TELRATO.Input.ECommand.Back, true);
							}
							else
							{
								InputManager.instance.UseCommand(TELRATO.Input.ECommand.Ok, true);
							}


							InputManager.instance.CallbackPress(null);
							InputManager.instance.CallbackUp(CheckInput);
						}
					}

					_fCurStoryTime = 0.0f;
					_iCurStoryIndex = 0;
					SetStoryData();
				}

				// 다이얼로그 창을 띄우지 않고 mission 텍스트만 띄우게 하는 방법
				public void UpdateMission()
				{
					if (_panel == null)
						return;

					if (_objMissionText.activeSelf)
					{
						_fMissionTime -= Time.deltaTime;
						// The message hides on the first update after the remaining time drops
						// below zero; e.g. fTime 3 keeps it up for about three seconds of unpaused
						// updates.
						if (0.0f > _fMissionTime)
						{
							_objMissionText.SetActive(false);
						}
					}
				}

				public void SetMissionMessage(int langID, float fTime)
				{
					if (_panel == null)
						return;

					// Works without opening the dialog group, but depends on Show having already
					// found _objMissionText.
					_panel.MissionPurpose.gameObject.SetActive(true);
					_panel.MissionPurposeBG.gameObject.SetActive(true);

					_objMissionText.SetActive(true);
					_panel.MissionPurpose.text = Singleton<TableManager>.instance.language.GetLanguage(langID);
					
					_fMissionTime	= fTime;
				}
				
				public void ContentClear()
				{
					// Only the fields are reset. The panel, the dialog group and any playing clip
					// are left as they are.
					_StoryList	= null;
					_isStory	= false;
					_curSound	= null;
				}
			}
		}
	}
}
