/*
 * Tracks a stage's mission objectives, decides whether each one succeeds or fails, and writes
 * their progress as rich-text UI lines. MissionManager builds one Mission from the stage's
 * semicolon-separated objective index string for the current difficulty, and the Mission creates
 * one SubMission per objective table row. Each frame MissionManager.UpdateMission calls
 * Mission.Update, which calls SubMission.Update. Each SubMission reads counts from the unit, item,
 * timer or player state, sets its own completion state, and redraws its text only when the shown
 * value changes. Mission then combines these sub-results, including the time-limit rules, into its
 * own state. The manager stops updating once the first Mission leaves Check. Objective timers live
 * in StopWatchTimerManager under the key "MissionTimer" followed by the objective index.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

namespace TELRATO
{
	/// <summary>
	/// One objective built from a table row. Its completion state starts at Check, and Mission
	/// reads it after every Update to decide the overall result.
	/// </summary>
	public class SubMission
	{
		/// <summary>
		/// Init may start the timer and register assist markers. _bUpdateText is reset to false
		/// afterwards, so the redraw-skip checks fail until text has actually been written once.
		/// </summary>
		public SubMission(Mission mission, MissionObjectiveBaseData missionObjectiveBaseData)
		{
			_mission					= mission;
			_missionObjectiveBaseData	= missionObjectiveBaseData;

			Init();

			_iPreData					= -1;
			_bUpdateText				= false;
		}

		/// <summary>
		/// Writes to the non-VR text item or to the VR item, depending on the mode. If the target
		/// for the current mode has not been attached yet, nothing is written and _bUpdateText
		/// stays false, so the next check rebuilds the text instead of skipping it.
		/// </summary>
		public void SetMissionText(string text, bool bEffect = false)
		{
			if (!UIManager.instance.IsVRMode())
			{
				if(null == _missionUIItemText)
					return;

				_bUpdateText = true;
				_missionUIItemText.SetMissionText(text, bEffect);
			}
			else
			{
				if(null == _missionItem)
					return;

				_bUpdateText = true;
				_missionItem.SetText(text, bEffect);
			}
		}

		/// <summary>
		/// Uses the same mode choice as the plain overload, but for the HP-bar form. The unit name
		/// and HP ratio go along with the title text.
		/// </summary>
		public void SetMissionText(string text, string name, float ratioHP)
		{
			if (!UIManager.instance.IsVRMode())
			{
				if (null == _missionUIItemText)
					return;

				_bUpdateText = true;
				_missionUIItemText.SetMissionText(text, name, ratioHP);
			}
			else
			{
				if (null == _missionItem)
					return;

				_bUpdateText = true;
				_missionItem.SetText(text, name, ratioHP);
			}
		}

		/// <summary>
		/// Opens a color tag, and the caller must append the closing tag. Counters pass (current,
		/// goal), so the color switches once the goal is reached. Reverse counters pass (remaining,
		/// 0), so the color switches when nothing is left.
		/// </summary>
		private void SetTextColor(ref StringBuilder sb, int a, int b)
		{
			if (a == b)
			{
				sb.Append("<color=#00000099>");
			}
			else
			{
				sb.Append("<color=#FFFFFFFF>");
			}
		}

		public void Init()
		{
			if (_missionObjectiveBaseData.MissionType == EMissionType.TargetKill ||
				_missionObjectiveBaseData.MissionType == EMissionType.TargetSurvival)
			{
				// A single unit is bound for the HP display only when exactly one unit carries the
				// tag and the goal count is 1. In every other case _oneUnit stays null, and the HP
				// form is shown with a ratio of 0.
				if (_missionObjectiveBaseData.MissionUiType == (int)EMissionUiType.OneTimeHP)
				{
					int count = Singleton<UnitManager>.instance.GetUnitTagUnitCount(_missionObjectiveBaseData.ArgumentUnitTag1);
					if (1 == count && 1 == _missionObjectiveBaseData.Argument1)
					{
						List<Unit> listUnit = Singleton<UnitManager>.instance.GetUnitTagUnitList(_missionObjectiveBaseData.ArgumentUnitTag1);
						if (1 == listUnit.Count)
						{
							_oneUnit			= listUnit[0];
							_oneUnitName		= Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.MissionUiArgument);							
						}
					}
				}														
			}

			// The timer starts as soon as the objective is built, with Argument1 passed as its
			// duration. StartTimer, PauseTiemr and the two time checks rebuild the same key, so
			// they must stay in step with this one.
			if (_missionObjectiveBaseData.MissionType == EMissionType.TimeLimit ||
				_missionObjectiveBaseData.MissionType == EMissionType.PrimaryTimeLimit)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("MissionTimer");
				sb.Append(_missionObjectiveBaseData.MissionObjectiveIndex);
				Singleton<StopWatchTimerManager>.instance.StartTimer(sb.ToString(), _missionObjectiveBaseData.Argument1);
			}

			// Icon adds a marker for every unit currently carrying ArgumentUnitTag1. Direction
			// points only at the first mission area found for ArgumentUnitTag2.
			switch (_missionObjectiveBaseData.MissionType)
			{
				case EMissionType.TargetKill:
				case EMissionType.TargetSurvival:				
					if (_missionObjectiveBaseData.OtherUiType == (int)EMissionOtherUiType.Icon)
					{
						List<Unit> listUnit = Singleton<UnitManager>.instance.GetUnitTagUnitList(_missionObjectiveBaseData.ArgumentUnitTag1);
						int unitCount = listUnit.Count;

						Unit unit = null;

						for (int i = 0; i < unitCount; i++)
						{
							unit = listUnit[i];

							TSingleton<ContentsManager>.instance._missionAssistUI.AddMissionAssistObj(listUnit[i].gameObject, unit.teamEnum, true);
						}
					}

					if (_missionObjectiveBaseData.OtherUiType == (int)EMissionOtherUiType.Direction)
					{
						List<MissionAreaObject> missionAreaList = Singleton<MissionAreaObjectManager>.instance.GetMissionAeraObject(_missionObjectiveBaseData.ArgumentUnitTag2);	
						if (missionAreaList.Count > 0)
						{
							TSingleton<ContentsManager>.instance._missionAssistUI.AddMissionAssistArea(missionAreaList[0].transform.position, _missionObjectiveBaseData.OtherUiArgument);
						}
					}
					break;
			}
		}

		/// <summary>
		/// Re-registers icon markers for whichever units carry the tag right now. On GearVR and
		/// Daydream the markers go to the VR assist UI; on any other platform they go to InGameUI.
		/// </summary>
		public void UpdateMissionAssistObject()
		{
			if (_missionObjectiveBaseData.MissionType == EMissionType.TargetKill ||
				_missionObjectiveBaseData.MissionType == EMissionType.TargetSurvival)
			{
				if (_missionObjectiveBaseData.OtherUiType == (int)EMissionOtherUiType.Icon)
				{
					List<Unit> listUnit = Singleton<UnitManager>.instance.GetUnitTagUnitList(_missionObjectiveBaseData.ArgumentUnitTag1);
					for (int i = 0; i < listUnit.Count; i++)
					{
						switch (Framework.instance._platform)
	                    {
	                        case Framework.Platform.GearVR:
	                        case Framework.Platform.Daydream:
								TSingleton<ContentsManager>.instance._missionAssistUI.AddMissionAssistObj(listUnit[i].gameObject, listUnit[i].teamEnum, true);
	                            break;
							default:
								InGameUI.missionAssistUI.AddMissionObj(listUnit[i].gameObject);
	                            break;
	                    }
					}
				}
			}
		}

		/// <summary>
		/// Runs one Update right away, so the text appears without waiting for the next frame. This
		/// also re-evaluates the objective's state.
		/// </summary>
		public void SetMissionUIItemText(MissionUIItemText missionUIItemText)
		{
			_missionUIItemText = missionUIItemText;
			Update(Time.deltaTime);
		}

		/// <summary>
		/// Same as above, for the VR item.
		/// </summary>
		public void SetMissionItemText(MissionItem2 missionItem)
		{
			_missionItem = missionItem;
			Update(Time.deltaTime);
		}

		public void StartTimer()
		{
			if (_missionObjectiveBaseData.MissionType == EMissionType.TimeLimit ||
				_missionObjectiveBaseData.MissionType == EMissionType.PrimaryTimeLimit)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("MissionTimer");
				sb.Append(_missionObjectiveBaseData.MissionObjectiveIndex);
				Singleton<StopWatchTimerManager>.instance.StartTimer(sb.ToString(), _missionObjectiveBaseData.Argument1);
			}
		}

		public void PauseTiemr()
		{
			if (_missionObjectiveBaseData.MissionType == EMissionType.TimeLimit ||
				_missionObjectiveBaseData.MissionType == EMissionType.PrimaryTimeLimit)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("MissionTimer");
				sb.Append(_missionObjectiveBaseData.MissionObjectiveIndex);
				Singleton<StopWatchTimerManager>.instance.PauseTimer(sb.ToString());
			}
		}

		/// <summary>
		/// Only TargetSurvival reacts, and only while its state is still Check. A broadcast
		/// therefore cannot overwrite a result that is already decided, and other objective types
		/// ignore it.
		/// </summary>
		public void ReceiveResult(bool success)
		{
			switch (_missionObjectiveBaseData.MissionType)
			{
				case EMissionType.TargetSurvival:
					{
						if (_eMissionComplateType == EMissionComplateType.Check)
						{
							if (success)
							{
								_eMissionComplateType = EMissionComplateType.Success;
							}
							else
							{
								_eMissionComplateType = EMissionComplateType.Fail;
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// TargetOverKill and TargetSurplusSurvival do no work here, so their state changes only
		/// through outside calls such as CompelState.
		/// </summary>
		public void Update(float deltaTime)
		{			
			switch (_missionObjectiveBaseData.MissionType)
			{
				case EMissionType.TargetKill:				
					CheckTargetKill();
					break;
				case EMissionType.TargetSurvival:					
					CheckTargetSurvival();
					break;
				case EMissionType.TargetPositionArrival:					
					CheckTargetPositionArrival();
					break;
				case EMissionType.ItemAcquisition:				
					CheckItemAcquisition();
					break;
				case EMissionType.TimeLimit:					
					CheckTimeLimit(deltaTime);
					break;
				case EMissionType.PrimaryTimeLimit:					
					CheckPrimaryTimeLimit(deltaTime);
					break;
				case EMissionType.MaintainHull:					
					CheckMaintainHull();
					break;
				case EMissionType.TargetOverKill:
					break;
				case EMissionType.TargetSurplusSurvival:
					break;
			}
		}

		/// <summary>
		/// Evaluates only while the state is Check. After Success, neither the count nor the text
		/// is touched again.
		/// </summary>
		private void CheckTargetKill()
		{
			if (_eMissionComplateType == EMissionComplateType.Check)
			{
				_iData = Singleton<MissionManager>.instance.GetUnitTagDeathCount(_missionObjectiveBaseData.ArgumentUnitTag1);
				if (_iData >= _missionObjectiveBaseData.Argument1)
				{
					// On success, next-area guidance is turned off if the objective has a mission
					// area under ArgumentUnitTag2.
					List<MissionAreaObject> missionAreaList = Singleton<MissionAreaObjectManager>.instance.GetMissionAeraObject(_missionObjectiveBaseData.ArgumentUnitTag2);	
					if (missionAreaList.Count > 0)
					{
						InGameUI.missionAssistUI.NextMissionAreaOff();						
					}

					// Clamps the shown count to the goal. For example, with a goal of 5 and 7
					// tagged deaths, the text reads 5/5.
					_iData = _missionObjectiveBaseData.Argument1;
					_eMissionComplateType = EMissionComplateType.Success;
				}

				// Skips the redraw when the count has not changed since the last drawn value.
				if (_iData == _iPreData &&
					_bUpdateText)
				{
					return;
				}

	    		string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							

				// Clears and reuses the shared builder instead of allocating a new one each frame.
				_cachedSbText.Length = 0;

				switch (_missionObjectiveBaseData.MissionUiType)
				{
					case (int)EMissionUiType.Counter:						
						SetTextColor(ref _cachedSbText, _iData, _missionObjectiveBaseData.Argument1);
						_cachedSbText.Append(text);

						if (_missionObjectiveBaseData.ShowCounter)
						{
							_cachedSbText.Append("(");
							_cachedSbText.Append(_iData);
							_cachedSbText.Append("/");
							_cachedSbText.Append(_missionObjectiveBaseData.Argument1);
							_cachedSbText.Append(")</color>");
						}
						else
						{
							_cachedSbText.Append("</color>");
						}	
						
						SetMissionText(_cachedSbText.ToString());
						break;
					case (int)EMissionUiType.ReverseCounter:
						// Shows the kills still needed. With a goal of 5 and 2 deaths, it shows 3,
						// and the color switches when it reaches 0.
						int countTemp = _missionObjectiveBaseData.Argument1 - _iData;

						SetTextColor(ref _cachedSbText, countTemp, 0);
						_cachedSbText.Append(text);

						if (_missionObjectiveBaseData.ShowCounter)
						{
							_cachedSbText.Append("(");
							_cachedSbText.Append(countTemp);		
							_cachedSbText.Append(")</color>");
						}
						else
						{
							_cachedSbText.Append("</color>");
						}	

						SetMissionText(_cachedSbText.ToString());
						break;
					case (int)EMissionUiType.OneTimeHP:
						float ratioHP = 0;
						
						_cachedSbText.Append(text);

						if (null != _oneUnit)
						{
							// Turns hit points into a 0–1 fill. For example, 250 of 1000 gives
							// 0.25.
							ratioHP = (float)_oneUnit.hp / (float)_oneUnit.maxHP;

							SetMissionText(_cachedSbText.ToString(), _oneUnitName, ratioHP);
						}
						else
						{
							SetMissionText(_cachedSbText.ToString(), _oneUnitName, 0);
						}						
						break;
				}

				_iPreData = _iData;
			}			
		}

		/// <summary>
		/// Fails as soon as fewer than Argument1 tagged units are alive. This method never sets
		/// Success; that comes from ReceiveResult or CompelState. The state is not gated on Check,
		/// so the Fail test runs every frame.
		/// </summary>
		private void CheckTargetSurvival()
		{
			_iData = Singleton<UnitManager>.instance.GetUnitTagUnitCount(_missionObjectiveBaseData.ArgumentUnitTag1);
		    if (_iData < _missionObjectiveBaseData.Argument1)
		    {
				_eMissionComplateType = EMissionComplateType.Fail;
		    }

			string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);

			_cachedSbText.Length = 0;
			
			// Here the change-skip sits inside the Counter and ReverseCounter cases. OneTimeHP
			// therefore redraws every frame, which keeps the HP bar following damage.
			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					if (_iData == _iPreData &&
						_bUpdateText)
					{
						return;
					}

					// The Counter form for survival always uses the same color, whatever the
					// count.
					_cachedSbText.Append("<color=#FFFFFFFF>");
					_cachedSbText.Append(text);

					if (_missionObjectiveBaseData.ShowCounter)
					{
						_cachedSbText.Append("(");
						_cachedSbText.Append(_iData);
						_cachedSbText.Append("/");
						_cachedSbText.Append(_missionObjectiveBaseData.Argument1);		
						_cachedSbText.Append(")</color>");
					}
					else
					{
						_cachedSbText.Append("</color>");
					}
					
					SetMissionText(_cachedSbText.ToString());
					break;
				case (int)EMissionUiType.ReverseCounter:
					// Keeps the highest live count seen, so the display does not drop before all
					// units have appeared.
					if (_iData > _iMaxData)
					{
						_iMaxData = _iData;
					}

					if (_iData == _iPreData &&
						_bUpdateText)
					{
						return;
					}

					// With a goal of 3: before any unit spawns, the highest count is 0, so 3 is
					// shown. After 4 have spawned, the shown count is the live count capped at 3,
					// so 4 alive shows 3 and 2 alive shows 2.
					int count = 0;
					if (_iMaxData >= _missionObjectiveBaseData.Argument1)
					{
						if (_iData > _missionObjectiveBaseData.Argument1)
						{
							count = _missionObjectiveBaseData.Argument1;
						}
						else
						{
							count = _iData;
						}
					}
					else
					{
						count = _missionObjectiveBaseData.Argument1;
					}

					if (count < 0)
					{
						count = 0;
					}

					SetTextColor(ref _cachedSbText, count, 0);
					_cachedSbText.Append(text);

					if (_missionObjectiveBaseData.ShowCounter)
					{
						_cachedSbText.Append("(");
						_cachedSbText.Append(count);
						_cachedSbText.Append(")</color>");
					}
					else
					{
						_cachedSbText.Append("</color>");
					}

					SetMissionText(_cachedSbText.ToString());
					break;
				case (int)EMissionUiType.OneTimeHP:
					_cachedSbText.Append(text);

					if (null != _oneUnit)
					{						
						SetMissionText(_cachedSbText.ToString(), _oneUnitName, _oneUnit.hpRate);
					}
					else
					{
						SetMissionText(_cachedSbText.ToString(), _oneUnitName, 0);
					}						
					break;
			}			

			_iPreData = _iData;
		}

		/// <summary>
		/// Counts unit–area pairs where the unit lies within the area's radius, so one unit inside
		/// two areas counts twice. For example, one area of radius 10 with one unit 6 away gives 1.
		/// With a goal of 1, that is Success. The state is recomputed every frame, so it falls back
		/// to Fail when units leave.
		/// </summary>
		private void CheckTargetPositionArrival()
		{
			List<Unit> listUnit				= Singleton<UnitManager>.instance.GetUnitTagUnitList(_missionObjectiveBaseData.ArgumentUnitTag1);
			List<MissionAreaObject> listObj	= Singleton<MissionAreaObjectManager>.instance.GetMissionAeraObject(_missionObjectiveBaseData.ArgumentUnitTag2);

			_iData		= 0;
			for (int i = 0; i < listObj.Count; i++)
			{
				for (int j = 0; j < listUnit.Count; j++)
				{
					float distance = Vector3.Distance(listObj[i].transform.position, listUnit[j].transform.position);
					if (distance <= listObj[i]._radius)
					{
						_iData++;
					}
				}
			}

			if (_iData >= _missionObjectiveBaseData.Argument1)
			{
				_eMissionComplateType = EMissionComplateType.Success;
			}
			else
			{
				_eMissionComplateType = EMissionComplateType.Fail;
			}

			if (_iData == _iPreData &&
				_bUpdateText)
			{
				return;
			}

    		string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							

			_cachedSbText.Length = 0;

			// For any UI type other than Counter, the builder stays empty and an empty string is
			// sent below.
			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					{											
						SetTextColor(ref _cachedSbText, _iData, _missionObjectiveBaseData.Argument1);
						_cachedSbText.Append(text);

						if (_missionObjectiveBaseData.ShowCounter)
						{
							_cachedSbText.Append("(");
							_cachedSbText.Append(_iData);
							_cachedSbText.Append("/");
							_cachedSbText.Append(_missionObjectiveBaseData.Argument1);
							_cachedSbText.Append(")</color>");
						}
						else
						{
							_cachedSbText.Append("</color>");
						}
					}													
					break;
			}

			// The last value is stored before the text is sent, unlike the other checks.
			_iPreData = _iData;

			SetMissionText(_cachedSbText.ToString());
		}

		/// <summary>
		/// Compares the acquired-item count for the tag against Argument1. Success or Fail is
		/// recomputed every frame.
		/// </summary>
		private void CheckItemAcquisition()
		{
			_iData			= Singleton<GameObjectItemManager>.instance.GetAcquisitionItemCount(_missionObjectiveBaseData.ArgumentUnitTag1);
			if (_iData >= _missionObjectiveBaseData.Argument1)
			{
				_eMissionComplateType = EMissionComplateType.Success;
			}
			else
			{
				_eMissionComplateType = EMissionComplateType.Fail;
			}

			if (_iData == _iPreData &&
				_bUpdateText)
			{
				return;
			}

    		string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							

			_cachedSbText.Length = 0;

			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					{											
						SetTextColor(ref _cachedSbText, _iData, _missionObjectiveBaseData.Argument1);
						_cachedSbText.Append(text);

						if (_missionObjectiveBaseData.ShowCounter)
						{
							_cachedSbText.Append("(");
							_cachedSbText.Append(_iData);
							_cachedSbText.Append("/");
							_cachedSbText.Append(_missionObjectiveBaseData.Argument1);
							_cachedSbText.Append(")</color>");
						}
						else
						{
							_cachedSbText.Append("</color>");
						}

						SetMissionText(_cachedSbText.ToString());
					}					
					break;
			}	

			_iPreData = _iData;
		}

		/// <summary>
		/// Argument2 selects the rule. With 0, the objective is Success while time remains and Fail
		/// once time left is 0 or less. With 1, nothing is decided until time left equals 0; then
		/// the objective takes Success only if every other sub-mission has succeeded, otherwise
		/// Fail. Any other Argument2 value leaves the state unchanged.
		/// </summary>
		private void CheckTimeLimit(float deltaTime)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("MissionTimer");
			sb.Append(_missionObjectiveBaseData.MissionObjectiveIndex);
			float time  = Singleton<StopWatchTimerManager>.instance.GetTimeLeft(sb.ToString());
			if (0 == _missionObjectiveBaseData.Argument2)
			{
				if (time <= 0)	// 시간 초과
				{
					_bTimeOver = true;
					_eMissionComplateType = EMissionComplateType.Fail;
				}
				else
				{
					_eMissionComplateType = EMissionComplateType.Success;
				}
			}
			else if (_missionObjectiveBaseData.Argument2 == 1)
			{
				if (time == 0)	// 시간 초과
				{
					_bTimeOver = true;

					if (!_mission.OtherSubMissionSuccess(this))
					{
						_eMissionComplateType = EMissionComplateType.Fail;
					}
					else
					{
						_eMissionComplateType = EMissionComplateType.Success;
					}
				}
			}

			string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							
			_cachedSbText.Length = 0;
			_cachedSbText.Append(text);

			// Time left is truncated to whole seconds, so the text changes once per second. For
			// example, 125.7 becomes 125 and is shown as 2:05.
			_iData = (int)time;

			if (_iData == _iPreData &&
				_bUpdateText)
			{
				return;
			}

			int minute		= _iData / 60;
			int second		= _iData % 60;			

			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					_cachedSbText.Append(" <color=#E47119E4>(");
					_cachedSbText.Append(minute);
					_cachedSbText.Append(":");
					_cachedSbText.AppendFormat("{0:D2}", second);
					_cachedSbText.Append(")</color>");							

					break;				
			}	

			// Text is written here only when a non-VR text item has been attached.
			if (null != _missionUIItemText)
			{
				// Percent is time left as a share of the full duration, and MissionUiArgument
				// divided by 10 is the warning threshold in percent. For example, 10 s left of 120
				// s is 8.3%, which is below a threshold of 100/10 = 10%, so the warning form is
				// used. The pulse effect fires each time 0.3 s of deltaTime has accumulated, and
				// the remainder is kept for the next pulse.
				float percent = (float)time / (float)_missionObjectiveBaseData.Argument1 * 100.0f;
				if (time > 0.3f && percent < (float)_missionObjectiveBaseData.MissionUiArgument / 10.0f)
				{
					SetMissionText(_cachedSbText.ToString(), true);

					_fEffectTime += deltaTime;

					if (_fEffectTime > 0.3f)
					{
						_fEffectTime -= 0.3f;

						if (!UIManager.instance.IsVRMode())
						{
							_missionUIItemText.Effect();
						}						
					}
				}
				else
				{
					SetMissionText(_cachedSbText.ToString());
				}				
			}

			_iPreData = _iData;
		}

		/// <summary>
		/// The state is decided only after the first Mission in MissionManager reports Success. At
		/// that point the objective is Success if time remained, otherwise Fail. There is no
		/// change-skip here, so the text is rebuilt every frame.
		/// </summary>
		private void CheckPrimaryTimeLimit(float deltaTime)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("MissionTimer");
			sb.Append(_missionObjectiveBaseData.MissionObjectiveIndex);
			float time  = Singleton<StopWatchTimerManager>.instance.GetTimeLeft(sb.ToString());

			bool bComplate = Singleton<MissionManager>.instance.IsComplate(0);

			if (bComplate)
			{
				if (time > 0)
				{
					_eMissionComplateType = EMissionComplateType.Success;
				}
				else
				{
					_eMissionComplateType = EMissionComplateType.Fail;
				}
			}

			string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							
			_cachedSbText.Length = 0;
			_cachedSbText.Append(text);

			_iData = (int)time;

			int minute		= _iData / 60;
			int second		= _iData % 60;			

			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					_cachedSbText.Append(" <color=#E47119E4>(");
					_cachedSbText.Append(minute);
					_cachedSbText.Append(":");
					_cachedSbText.AppendFormat("{0:D2}", second);
					_cachedSbText.Append(")</color>");							
					break;				
			}	

			// Uses the same warning threshold and 0.3 s pulse rule as CheckTimeLimit.
			float percent = (float)time / (float)_missionObjectiveBaseData.Argument1 * 100.0f;
			if (time > 0.3f && percent < (float)_missionObjectiveBaseData.MissionUiArgument / 10.0f)
			{
				SetMissionText(_cachedSbText.ToString(), true);

				_fEffectTime += deltaTime;

				if (_fEffectTime > 0.3f)
				{
					_fEffectTime -= 0.3f;

					if (!UIManager.instance.IsVRMode())
					{
						_missionUIItemText.Effect();
					}					
				}
			}
			else
			{
				SetMissionText(_cachedSbText.ToString());
			}				
		}

		/// <summary>
		/// Hull is the player's HP as a truncated percentage; for example, 735 of 1000 gives 73.
		/// With no player, it counts as 0.
		/// </summary>
		private void CheckMaintainHull()
		{
			User user = GameManager.Player;
			if (null != user)
			{
				_iData = (int)((float)user.hp / (float)user.maxHP * 100);
			}
			else
			{
				_iData = 0;
			}

			// The result is decided once the first Mission is complete or every other sub-mission
			// has succeeded. It needs strictly more than Argument1, so 50% against a limit of 50
			// is a Fail.
			bool bComplate = Singleton<MissionManager>.instance.IsComplate(0) || _mission.OtherSubMissionSuccess(this);

			if (bComplate)
			{
				if (_iData > _missionObjectiveBaseData.Argument1)
				{
					_eMissionComplateType = EMissionComplateType.Success;
				}
				else
				{
					_eMissionComplateType = EMissionComplateType.Fail;
				}
			}

			if (_iData == _iPreData &&
				_bUpdateText)
			{
				return;
			}

			string text = Singleton<TableManager>.instance.language.GetLanguage(_missionObjectiveBaseData.TitleCaptionIndex);							
			_cachedSbText.Length = 0;
			_cachedSbText.Append(text);

			switch (_missionObjectiveBaseData.MissionUiType)
			{
				case (int)EMissionUiType.Counter:
					_cachedSbText.Append("<color=#E47119E4>(");
					_cachedSbText.Append(_iData);
					_cachedSbText.Append("%)</color>");
					SetMissionText(_cachedSbText.ToString());
					break;				
			}

			_iPreData = _iData;
		}
	
		private Mission				_mission;
		public MissionObjectiveBaseData _missionObjectiveBaseData;

		public MissionUIItemText	_missionUIItemText;
		public MissionItem2			_missionItem;	// vr상의 전용 클래스.

		/// <summary>
		/// Starts at -1 so the first measured value always differs and is drawn.
		/// </summary>
		public int					_iPreData			= -1;
		public int					_iData;
		public Unit					_oneUnit;
		public string				_oneUnitName			= string.Empty;

		/// <summary>
		/// Set by the time checks when time runs out; Mission.Update reads it.
		/// </summary>
		public bool					_bTimeOver;
		public bool					_bUpdateText;

		public EMissionComplateType _eMissionComplateType = EMissionComplateType.Check;
		/// <summary>
		/// Accumulated time toward the next 0.3 s warning pulse.
		/// </summary>
		private float				_fEffectTime;

		/// <summary>
		/// Highest live tagged-unit count seen, used only by the survival reverse counter.
		/// </summary>
		protected int				_iMaxData;

		/// <summary>
		/// Reused text buffer for every check.
		/// </summary>
		StringBuilder				_cachedSbText	= new StringBuilder();
	}

	/// <summary>
	/// Groups the objectives of one stage mission and turns their states into a single Success or
	/// Fail, shown through MissionUIItem.
	/// </summary>
	public class Mission
	{		
		/// <summary>
		/// Index entries with no table row are skipped. Any TimeLimit objective enables the
		/// time-over check. One with Argument2 == 1 also makes time-over a possible success rather
		/// than a plain failure. PrimaryTimeLimit objectives set neither flag.
		/// </summary>
		public Mission(int iIndex, string strMissionObjectiveIndex)
		{
			List<int> listIndex = MissionIndexParse(strMissionObjectiveIndex);
			for (int i = 0; i < listIndex.Count; i++)
			{
				MissionObjectiveBaseData missionObjectiveBaseData = Singleton<TableManager>.instance.missionObjectiveBaseTable.GetMissionObjectiveBaseData(listIndex[i]);
				if (null != missionObjectiveBaseData)
				{
					SubMission subMission = new SubMission(this, missionObjectiveBaseData);
					_listSubMission.Add(subMission);	

					if (missionObjectiveBaseData.MissionType == EMissionType.TimeLimit)
					{
						_bTimeCheck = true;

						if (missionObjectiveBaseData.Argument2 == 1)
						{
							_bTimeOverCheck = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the non-VR mission item shows the clear or fail result; in VR mode nothing happens
		/// here.
		/// </summary>
		public void Clear(bool bClear)
		{			
			if (UIManager.instance.IsVRMode())
			{
			}
			else
			{
				if (null != _missionUIItem)
				{
					_missionUIItem.SetClear(bClear);	
				}
			}
		}

		public void UpdateMissionAssistObject()
		{
			for (int i = 0; i < _listSubMission.Count; i++)
			{
				_listSubMission[i].UpdateMissionAssistObject();
			}
		}

		public void SetMissionUIItem(MissionUIItem missionUIItem)
		{
			_missionUIItem = missionUIItem;
		}

		public void StartTimer()
		{
			for (int i = 0; i < _listSubMission.Count; i++)
			{
				_listSubMission[i].StartTimer();
			}
		}

		public void PauseTimer()
		{
			for (int i = 0; i < _listSubMission.Count; i++)
			{
				_listSubMission[i].PauseTiemr();
			}
		}

		/// <summary>
		/// Does nothing while the game is paused, so timers shown in text and state checks both
		/// freeze.
		/// </summary>
		public void Update(float deltaTime)
		{
			if (TSingleton<GameEnviroment>.instance.isPauseGame == true)
				return;

			int iSuccessCount = 0;
			for (int i = 0; i < _listSubMission.Count; i++)
			{
				_listSubMission[i].Update(deltaTime);

				if (_listSubMission[i]._eMissionComplateType == EMissionComplateType.Success)
				{
					iSuccessCount++;	
				}
			}

			// Looks for any sub-mission that has run out of time, but only when a TimeLimit
			// objective exists.
			bool bTimeOverCheck = false;
			if (_bTimeCheck)
			{
				for (int i = 0; i < _listSubMission.Count; i++)
				{
					if (_listSubMission[i]._bTimeOver)
					{
						bTimeOverCheck = true;
						break;
					}
				}
			}

			//	전체 미션을 모두 성공했다.
			if (iSuccessCount == _listSubMission.Count)
			{
				PauseTimer();
				_eMissionComplateType = EMissionComplateType.Success;
				Clear(true);
			}
			else
			{
				//	타임오버 조건이 추가되어 있는데, 타임 오버된 상태이다.
				if (_bTimeCheck && bTimeOverCheck)
				{
					//	실패 처리.
					//	타임 오버 조건이 성공 처리조건이 아님.
					if (!_bTimeOverCheck)
					{
						// Time-over is a plain failure when no TimeLimit objective uses Argument2
						// == 1.
						PauseTimer();
						_eMissionComplateType = EMissionComplateType.Fail;
						Clear(false);
					}
					else
					{
						// When time-over may count as success, the Mission succeeds unless some
						// non-TimeLimit objective has already failed. For example, with a
						// TimeLimit (Argument2 1) and a TargetSurvival still in Check, time
						// running out gives Success.
						bool bFail = false;
						for (int i = 0; i < _listSubMission.Count; i++)
						{
							if (_listSubMission[i]._missionObjectiveBaseData.MissionType != EMissionType.TimeLimit &&
								_listSubMission[i]._eMissionComplateType == EMissionComplateType.Fail)
							{
								bFail = true; 
								break;
							}
						}

						PauseTimer();

						if (!bFail)
						{
							_eMissionComplateType = EMissionComplateType.Success;
							Clear(true);
						}
						else
						{
							_eMissionComplateType = EMissionComplateType.Fail;
							Clear(false);
						}
					}
					
				}
			}
		}

		/// <summary>
		/// Returns true only when every sub-mission except the given one is Success. It stops early
		/// at the first Fail. With a single sub-mission, 0 successes equals 0 others, so the result
		/// is true.
		/// </summary>
		public bool OtherSubMissionSuccess(SubMission subMission)
		{
			bool bSuccess		= false;
			int iSuccessCount	= 0;
			for (int i = 0; i < _listSubMission.Count; i++)
			{
				if (subMission != _listSubMission[i])
				{
					if (_listSubMission[i]._eMissionComplateType == EMissionComplateType.Success)
					{
						iSuccessCount++;
					}
					else if (_listSubMission[i]._eMissionComplateType == EMissionComplateType.Fail)
					{
						bSuccess = false;
						break;
					}
				}				
			}

			if (iSuccessCount == (_listSubMission.Count - 1))
			{
				bSuccess = true;
			}

			return bSuccess;
		}

		/// <summary>
		/// Forwards an external result to every objective; only TargetSurvival objectives still in
		/// Check take it.
		/// </summary>
		public void BroadcastResult(bool success)
		{
			int count = this._listSubMission.Count;

			for (int i=0; i<count; i++)
			{
				SubMission subMission = this._listSubMission[i];
				subMission.ReceiveResult(success);
				
			}
		}

		/// <summary>
		/// Splits on ';', skips empty pieces and drops values of 0 or below. For example,
		/// "12;0;;34" gives [12, 34]. Non-numeric text makes Convert.ToInt32 throw a
		/// FormatException.
		/// </summary>
		public static List<int> MissionIndexParse(string strMissionObjectiveIndex)
		{
			List<int>	resultList	= new List<int>();
			string[]	splitString	= strMissionObjectiveIndex.Split(';');

			for (int i=0; i<splitString.Length; ++i)
			{
				if (splitString[i].Length > 0)
				{
					int index = System.Convert.ToInt32(splitString[i]);
					if (index > 0)
						resultList.Add(index);
				}
			}

			return resultList;
		}

		public List<SubMission> _listSubMission = new List<SubMission>();
		public bool _bComplate;
		public EMissionComplateType _eMissionComplateType = EMissionComplateType.Check;
		public bool _bTimeCheck;
		public bool _bTimeOverCheck;

		public MissionUIItem _missionUIItem;		
	}

	/// <summary>
	/// Holds the stage's missions and per-tag death counts, and turns the first Mission's result
	/// into the stage result.
	/// </summary>
	public class MissionManager : Singleton<MissionManager>
	{
		protected MissionManager()
		{
		}

		/// <summary>
		/// Resets the result and the death counts before building anything. PVP stages get no
		/// missions. The objective string is picked by the current difficulty, only one Mission is
		/// built, and it goes to the flat or VR mission UI depending on the platform.
		/// </summary>
		public void Init(StageBaseData stageBaseData)
		{
			_eMissionComplateType = EMissionComplateType.Check;

			_stageBaseData = stageBaseData;
			_listMission.Clear();
			_dicDeathUnitTagCount.Clear();

			if (Singleton<CampaignManager>.instance.StageType != EStageType.PVP)
			{
				if (_stageBaseData != null)
				{
					string missionObjectiveBaseIndex = _stageBaseData.MissionObjList[Singleton<CampaignManager>.instance.difficulty];
					if (missionObjectiveBaseIndex.Length > 0)
					{
						Mission mission = new Mission(0, missionObjectiveBaseIndex);
						_listMission.Add(mission);
						
						if (Framework.instance._platform != Framework.Platform.GearVR &&
							Framework.instance._platform != Framework.Platform.Daydream)
						{
							MissionUI._instance.SetMission(mission);
						}
						else
						{
							TSingleton<ContentsManager>.instance._missionUI.SetMission(mission);
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops the stage data, missions and death counts, but leaves _eMissionComplateType as it
		/// is.
		/// </summary>
		public void Clear()
		{
			_stageBaseData = null;
			_listMission.Clear();
			_dicDeathUnitTagCount.Clear();
		}

		public void UpdateMissionAssistObject()
		{
			for (int i = 0; i < _listMission.Count; i++)
			{
				_listMission[i].UpdateMissionAssistObject();
			}
		}

		/// <summary>
		/// Runs the mission update with this frame's delta only while GameManager exists.
		/// </summary>
		private void Update()
		{
			if (GameManager.IsExist())
			{
				UpdateMission(Time.deltaTime);
			}
		}

		/// <summary>
		/// Once the stage result has left Check, missions are no longer updated. The result follows
		/// the first Mission only. On success, every Mission in Success is recorded with
		/// CampaignManager by its index.
		/// </summary>
		protected void UpdateMission(float deltaTime)
		{
			if (Singleton<CampaignManager>.instance.StageType != EStageType.PVP)
			{
				if (_eMissionComplateType != EMissionComplateType.Check)
				{
					return;
				}

				for (int i = 0; i < _listMission.Count; i++)
				{
					_listMission[i].Update(deltaTime);
				}

				if (_listMission.Count > 0)
				{
					if (_listMission[0]._eMissionComplateType == EMissionComplateType.Success)
					{
						int iCount = 0;
						for (int i = 0; i < _listMission.Count; i++)
						{
							if (_listMission[i]._eMissionComplateType == EMissionComplateType.Success)
							{
								Singleton<CampaignManager>.instance.SetMissionClear(i);
								iCount++;
							}
						}						
						_eMissionComplateType = EMissionComplateType.Success;
					}
					else if (_listMission[0]._eMissionComplateType == EMissionComplateType.Fail)
					{
						_eMissionComplateType = EMissionComplateType.Fail;
					}
				}

				// Losing the gunship forces Fail. Because this runs after the mission results, it
				// overrides a Success reached in the same frame, and it applies even when there
				// are no missions.
				if (GameManager.instance != null && GameManager.instance._gunshipObject == null)
				{
					_eMissionComplateType = EMissionComplateType.Fail;
				}
			}
		}

		/// <summary>
		/// An index past the end gives false rather than an error.
		/// </summary>
		public bool IsComplate(int iIndex)
		{
			bool bComplate = false;
			if (iIndex < _listMission.Count)
			{
				if (_listMission[iIndex]._eMissionComplateType == EMissionComplateType.Success)
				{
					bComplate = true;
				}
			}

			return bComplate;
		}

		/// <summary>
		/// Each tag in the list is counted once per entry, so a unit carrying several tags raises
		/// each one, and a tag listed twice counts twice.
		/// </summary>
		public void AddDeathUnitTag(List<string> listUnitTag)
		{
			for (int i = 0; i < listUnitTag.Count; i++)
			{
				if (_dicDeathUnitTagCount.ContainsKey(listUnitTag[i]))
				{
					_dicDeathUnitTagCount[listUnitTag[i]]++;
				}
				else
				{
					_dicDeathUnitTagCount.Add(listUnitTag[i], 1);
				}
			}
		}

		/// <summary>
		/// A tag with no recorded deaths returns 0.
		/// </summary>
		public int GetUnitTagDeathCount(string strUnitTag)
		{
			int iDeathCount = 0;
			if (_dicDeathUnitTagCount.ContainsKey(strUnitTag))
			{
				iDeathCount = _dicDeathUnitTagCount[strUnitTag];
			}

			return iDeathCount;
		}

		public void InsertQuestMission ( DailyQuestMission missionQuest )
		{

		}

		/// <summary>
		/// After broadcasting, runs UpdateMission with zero delta so the result is applied in the
		/// same call. That update does nothing if the stage result is already decided.
		/// </summary>
		public void BroadcastResult(bool success)
		{
			int count = this._listMission.Count;
			for (int i=0; i<count; i++)
			{
				Mission mission = this._listMission[i];
				mission.BroadcastResult(success);
			}

			UpdateMission(0.0f);
		}

		/// <summary>
		/// Forces one state on the manager, every Mission and every objective. Because the manager
		/// leaves Check, later UpdateMission calls return early, and Clear is not called for the
		/// UI.
		/// </summary>
		public void CompelState(bool success)
		{
			EMissionComplateType state = success ? EMissionComplateType.Success : EMissionComplateType.Fail;
			this._eMissionComplateType = state;

			int missionCount = this._listMission.Count;
			for (int i=0; i<missionCount; ++i)
			{
				Mission mission = this._listMission[i];

				mission._eMissionComplateType = state;

				int objectiveCount = mission._listSubMission.Count;
				for (int j=0; j<objectiveCount; ++j)
				{
					mission._listSubMission[j]._eMissionComplateType = state;
				}
			}
		}

		private StageBaseData _stageBaseData;
		private List<Mission> _listMission = new List<Mission>();
		public EMissionComplateType _eMissionComplateType = EMissionComplateType.Check;
		/// <summary>
		/// Deaths per unit tag since the last Init or Clear; read by TargetKill objectives.
		/// </summary>
		private Dictionary<string, int> _dicDeathUnitTagCount = new Dictionary<string, int>();
	}
}
