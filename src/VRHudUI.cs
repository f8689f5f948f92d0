/*
 * Drives the in-flight VR HUD. VrHudUI is a facade that reads the stage type in Show and routes
 * each later call either to VRHudUISpecial for special stages or to the normal, status and
 * indicator HUDs. VRHudUISpecial raycasts from the main camera on each late update to find the
 * unit in view, and it maps each incoming hit to one of eight directional damage overlays.
 * VrHudUIIndicator turns Daydream controller axis weights into pitch and roll offsets and hides
 * the booster gauge after a delay; it stays idle on Daydream_v2.
 */
using UnityEngine;
using TELRATO.Contents.UI;


namespace TELRATO
{
	namespace Contents
	{
		namespace UI
		{
			/// <summary>
			/// HUD for special stages. Show must run first, because it caches the camera and builds
			/// the layer mask that UpdateHP and SetDamage rely on.
			/// </summary>
			public class VRHudUISpecial : TELRATO.UI.Base<Panel_VRHUDSpecial>
			{
				private int			_LayerMask;
				private Transform	_curCameraTransform;
				
				private Unit		_targetUnit;

				public VRHudUISpecial()
				{
					panelVRName = "ui_Panel_VRHUD_Special_SSC";
					panelName = "ui_Panel_VRHUD";
				}

				public override void Show()
				{
					base.Show();

					if (Camera.main != null)
						_curCameraTransform = Camera.main.transform;

					for (int i = 0; i < _panel.Damage.Length; ++i)
						_panel.Damage[i].Disable();

					// Limits ray hits to the UnitAlly and UnitEnemy layers.
					_LayerMask = (1 << LayerMask.NameToLayer("UnitAlly")) | (1 << LayerMask.NameToLayer("UnitEnemy"));

					// 미션 어시스트 UI
					TSingleton<ContentsManager>.instance._missionAssistUI.Show();
				}

				public override void Hide()
				{
					base.Hide();

					// 미션 어시스트 UI
					TSingleton<ContentsManager>.instance._missionAssistUI.Hide();

				}
				public override void LateUpdateFromPanel()
				{
					UpdateHP();
				}

				
				public void UpdateHP()
				{
					if (null == _curCameraTransform)
						return;

					// Looks up to 700 units along the camera's view. A miss, or a hit with no
					// NonPlayerUnit above the collider, gives null, which clears both the
					// auto-target HP display and the stored target.
					Ray ray							= new Ray(_curCameraTransform.position, _curCameraTransform.forward);
					RaycastHit hitinfo				= new RaycastHit();
					NonPlayerUnit unit				= null;

					if (Physics.Raycast(ray, out hitinfo, 700.0f, _LayerMask))
						unit						= hitinfo.collider.GetComponentInParent<NonPlayerUnit>();

					// auto target
					TSingleton<ContentsManager>.instance._autoTargetUI.SetTargetHPUnit(unit);

					SetNonPlayerUnit(unit);
				}

				public void SetGauge(float gun, float rocket, float booster)
				{
					_panel.SetGunGauge(gun);
				}
#region Crosshair
				public VRCrosshair Crosshair
				{
					get
					{
						if (_panel != null)
							return _panel.Crosshair;
						return null;
					}
				}
#endregion
				#region Damage
				public void SetDamage(Vector3 userPos, Vector3 bulletPos)
				{
					// With no cached camera the hit is not shown: the camera is cached for later
					// calls and this hit is dropped.
					if (null == _curCameraTransform)
					{
						if(Camera.main != null)
							_curCameraTransform = Camera.main.transform;

						return;
					}

					// Both directions are flattened onto the horizontal plane before they are
					// compared. A hit from straight above or below normalizes to zero, so fAngle
					// is 0 and layer 0 is used.
					Vector3 vFromDamagedUnit	= bulletPos - userPos;
					vFromDamagedUnit.y			= 0.0f;
					vFromDamagedUnit.Normalize();

					Vector3 vCameraForward		= _curCameraTransform.forward;
					vCameraForward.y			= 0.0f;
					vCameraForward.Normalize ();

					// fAngle is the cosine between the view and the direction to the bullet. In
					// Unity's left-handed axes, vCross.y > 0 means the bullet lies to the right.
					// E.g. a bullet 60 degrees to the right gives cosine 0.5 and layer 3 + 2 = 5,
					// and the same angle on the left gives layer 3. Damage needs at least eight
					// entries, because layers reach 7.
					float		fAngle			= Vector3.Dot(vCameraForward, vFromDamagedUnit);
					Vector3		vCross			= Vector3.Cross(vCameraForward, vFromDamagedUnit);

					int			iLayerIndex		= 0;
					// The layer steps from 0 (a cosine below 0.125, behind) through 1 to 3 to 4
					// (above 0.625, ahead); vCross.y sets which side, giving 7, 6 or 5 instead.
					if (fAngle < 0.125f)
					{
						iLayerIndex				= 0;
					}
					else if (fAngle < 0.375f)
					{
						// 사이각은 기본적으로 0 ~ 1의 값이 들어온다. 현재 레이어는 8개임.
						// 여러 연출을 하고 싶어서 그랬다고하는데 특수 스테이지에서 사용함.
						iLayerIndex				= 1 + (vCross.y > 0 ? 6 : 0);
					}
					else if (fAngle < 0.5f)
					{
						iLayerIndex				= 2 + (vCross.y > 0 ? 4 : 0);
					}
					else if (fAngle < 0.625)
					{
						iLayerIndex				= 3 + (vCross.y > 0 ? 2 : 0);
					}
					else
					{
						iLayerIndex				= 4;
					}

					ShowDamageEffect(iLayerIndex);
				}

				private void ShowDamageEffect(int index)
				{
					// Starts the fade on the chosen overlay; Show disabled all of them.
					_panel.Damage[index].StartFade();
				}

				#endregion

				public void SetActiveWarningMessage(EWarningMessage messgeType, bool active)
				{
					if (_panel == null)
						return;

					// Message types other than these three are ignored.
					switch (messgeType)
					{
						case EWarningMessage.eHullCritical:
						{
							_panel.HullCritical.SetActive(active);
						}
						break;

						case EWarningMessage.eMissileWarning:
						{
							_panel.MissileWarning.SetActive(active);
						}
						break;

						case EWarningMessage.eOutOfMissionArea:
						{
							_panel.OutOfMissionArea.SetActive(active);
						}
						break;
					}
				}

				public void SetGauge(float hp)
				{
					if (_panel == null)
						return;

					_panel.UpdateHP(hp);
				}

				public void SetNonPlayerUnit(NonPlayerUnit unit)
				{
					_targetUnit = unit;
				}

				public Unit GetNonPlayerUnit()
				{
					return _targetUnit;
				}
				
				public void SetActive(bool active)
				{
					if (_panel == null)
						return;

					// Skips the assignment when the visibility already matches.
					if (_panel.Visible == active)
						return;

					_panel.Visible = active;
				}

				public bool IsActive()
				{
					if (_panel == null)
						return false;

					return _panel.Visible;
				}
				
			}
			
			/// <summary>
			/// Facade over the four HUD parts; IsSpecialStage decides which part a call reaches.
			/// </summary>
			public class VrHudUI
			{
				public VrHudUINormal	HudUINormal;
				public VRHudUISpecial	HudUISpecial;
				public VrHudUIStatus	HudUIStatus;
				public VrHudUIIndicator	HudUIIndicator;

				/// <summary>
				/// Starts as true and is refreshed only in Show. Calls made before the first Show
				/// therefore reach the special HUD, and Hide acts on the parts chosen by the last
				/// Show.
				/// </summary>
				bool IsSpecialStage = true; //특수 스테이지 어뷰징 수정, 함수 에러 방지

				public VrHudUI()
				{
					HudUISpecial = new VRHudUISpecial();
					HudUINormal = new VrHudUINormal();
					HudUIStatus = new VrHudUIStatus();
					HudUIIndicator = new VrHudUIIndicator();
				}

				public void Show()
				{
					IsSpecialStage = Singleton<CampaignManager>.instance.StageType == EStageType.Special ? true : false;

					if (IsSpecialStage)
					{
						HudUISpecial.Show();

					}
					else
					{
						HudUINormal.Show();
						HudUIStatus.Show();
						HudUIIndicator.Show();
					}
				}

				public void Hide()
				{
					if (IsSpecialStage)
					{
						HudUISpecial.Hide();
					}
					else
					{
						HudUINormal.Hide();
						HudUIStatus.Hide();
						HudUIIndicator.Hide();
					}
				}

				public void Clear()
				{
					// Clears all four parts, whatever the stage type.
					HudUISpecial.Clear();
					HudUINormal.Clear();
					HudUIStatus.Clear();
					HudUIIndicator.Clear();
				}
				
				public void UpdateHP()
				{
					if (IsSpecialStage)
					{
						HudUISpecial.UpdateHP();
					}
					else
					{
						HudUINormal.UpdateHP();
					}
				}

				/// <summary>
				/// In the three-value form, normal stages send the booster to the indicator and set
				/// the missile gauge to 0.
				/// </summary>
				public void SetGauge(float gun, float rocket, float booster)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetGauge(gun, rocket, booster);
					}
					else
					{
						HudUIIndicator.SetBoosterGauge(booster);
						HudUINormal.SetGauge(gun, rocket, 0.0f);
					}
				}

				public void SetGauge(float gun, float rocket, float missile, float booster)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetGauge(gun, rocket, booster);

					}
					else
					{
						HudUINormal.SetGauge(gun, rocket, missile);
						HudUIIndicator.SetBoosterGauge(booster);
					}
				}
				#region Cross Hair
				public VRCrosshair Crosshair
				{
					get
					{
						VRCrosshair crosshair = null;
						if (IsSpecialStage)
							crosshair = HudUISpecial.Crosshair;
						else
							crosshair = HudUINormal.Crosshair;

						return crosshair;
					}
				}
				#endregion

				#region Damage
				public void SetDamage(Vector3 userPos, Vector3 bulletPos)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetDamage(userPos, bulletPos);
					}
					else
					{
						HudUINormal.SetDamage(userPos, bulletPos);
					}
				}
				#endregion

				public void SetActiveWarningMessage(EWarningMessage messgeType, bool active)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetActiveWarningMessage(messgeType, active);		
					}
					else
					{
						HudUINormal.SetActiveWarningMessage(messgeType, active);		
					}
				}

				public void OnDamageEffect()
				{
					// Status calls like this one pass through whatever the stage type.
					if (HudUIStatus != null)
					{
						HudUIStatus.OnDamageEffect();
					}
				}

				public void SetVisibleBooster(bool visible)
				{
					// In special stages the booster and indicator calls do nothing.
					if (IsSpecialStage)
					{
						
					}
					else
					{
						HudUIIndicator.SetVisibleBooster(visible);
					}
				}

				public void SetNonPlayerUnit(NonPlayerUnit unit)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetNonPlayerUnit(unit);
					}
					else
					{
						HudUINormal.SetNonPlayerUnit(unit);
					}
				}

				public Unit GetNonPlayerUnit()
				{
					Unit unit = null;
					if (IsSpecialStage)
					{
						unit = HudUISpecial.GetNonPlayerUnit();
					}
					else
					{
						unit = HudUINormal.GetNonPlayerUnit();
					}

					return unit;
				}

				public void SetActive(bool active)
				{
					if (IsSpecialStage)
					{
						HudUISpecial.SetActive(active);
					}
					else
					{
						HudUINormal.SetActive(active);
					}
				}

				public void SetActiveIndicator(bool active)
				{
					if (IsSpecialStage)
					{
						
					}
					else
					{
						HudUIIndicator.SetActive(active);
					}
				}

				public void SetActiveStatus(bool active)
				{
					if (HudUIStatus == null)
						return;

					HudUIStatus.SetActive(active);
				}

				public bool IsActive()
				{
					bool isActive = false;
					if (IsSpecialStage)
					{
						isActive = HudUISpecial.IsActive();
					}
					else
					{
						isActive = HudUINormal.IsActive();
					}

					return isActive;
				}

				public void SetSkillGaugeState(int state)
				{
					// Also updates the normal HUD's skill icon, guarded only by the status null
					// check.
					if (HudUIStatus != null)
					{
						HudUIStatus.SetSkillGaugeState(state);
						HudUINormal.SetSkillIconState(state);
					}
				}

				public void OnSkillExecute()
				{
				}
				#region SET SKILL RATE
				public void SetSkillRate(float rate)
				{
					if (HudUIStatus != null)
					{
						HudUIStatus.SetSkillRate(rate);
					}
				}
				#endregion

				public void SetGauge(float hpRate, float shieldRate)
				{
					// Special stages take only the HP rate; only the status HUD uses the shield
					// rate.
					if(IsSpecialStage)
					{
						if (HudUISpecial != null)
						{
							HudUISpecial.SetGauge(hpRate);
						}
					}
					else
					{
						if (HudUIStatus != null)
						{
							HudUIStatus.SetGauge(hpRate, shieldRate);
						}
					}
				}

				public bool IsVisible()
				{
					bool isVisible = false;

					if (IsSpecialStage)
					{
						isVisible = HudUISpecial.IsVisible();
					}
					else
					{
						isVisible = HudUINormal.IsVisible();
					}

					return isVisible;
				}
			}

			/// <summary>
			/// Pitch and roll indicator plus booster gauge, driven by the Daydream controller. On
			/// Daydream_v2, Show hides it and the update and booster calls return early.
			/// </summary>
			public class VrHudUIIndicator : TELRATO.UI.Base<Panel_VRHUDIndicator>
			{
				private TELRATO.Input.Device.DaydreamEntity			_daydreamEntity;

				private TELRATO.Input.Device.Mapping.DaydreamAxisMapping	_commandForward;
				private TELRATO.Input.Device.Mapping.DaydreamAxisMapping	_commandRight;
				private TELRATO.Input.Device.Mapping.DaydreamAxisMapping	_commandBoost;
				private TELRATO.Input.Device.Mapping.DaydreamAxisMapping	_commandBackward;

				/// <summary>
				/// Reciprocals of the mapping maxima, used to scale a raw axis weight to the
				/// indicator range.
				/// </summary>
				private float				_fPitchForwardStep;
				private float				_fPitchBackwardStep;
				private float				_fRollStep;

				private float				_fBoostHideTime;
				private float				_fIndicatorLength;
				
				private Vector3				_vIndicatorPos = Vector3.zero;
				/// <summary>
				/// Delays the hiding of the booster gauge; see SetVisibleBooster.
				/// </summary>
				private StopWatchTimer		timerBooster = new StopWatchTimer();

				public VrHudUIIndicator()
				{
					panelVRName = "ui_Panel_VRHUD_Indicator_WS";
				}

				public override void Show()
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
					{
						if (IsLoaded())
							Hide();

						return;
					}

					base.Show();
				}

				public override void Start()
				{
					base.Start();
					// Hiding at start begins the delayed-hide timer, so the gauge disappears after
					// _fBoostHideTime.
					SetVisibleBooster(false);
				}

				public override void OnLoadPanel()
				{
					_fBoostHideTime = _panel.GetBoostHideTime();
					_fIndicatorLength = _panel.GetIndicatorLength();

					// daydream entity 추출
					TELRATO.Input.Device.Base device = InputManager.instance.FindDevice(TELRATO.Input.Device.EType.Daydream);
					// The Daydream device is looked up once, at load, and its mapping supplies the
					// axis commands.
					if (device != null)
					{
						_daydreamEntity = (TELRATO.Input.Device.DaydreamEntity)device._device;

						// 각 command 의 정보들을 뽑아 놓도록 한다.
						TELRATO.Input.Device.Mapping.DaydreamController inputMapping = (TELRATO.Input.Device.Mapping.DaydreamController)_daydreamEntity.GetInputMapping();
						
						int axisCount = inputMapping.axisMappings.Count;
						for (int i = 0; i < axisCount; ++i)
						{
							switch (inputMapping.axisMappings[i].command)
							{
								case TELRATO.Input.ECommand.MoveForward:
									_commandForward = inputMapping.axisMappings[i];
									break;

								case TELRATO.Input.ECommand.MoveBackward:
									_commandBackward		= inputMapping.axisMappings[i];
									// step = 1 / max; e.g. max 0.5 gives 2, so a weight of 0.25
									// places the indicator at half its length. Forward has no step
									// of its own and uses the boost step in UpdatePitch.
									_fPitchBackwardStep		= 1.0f / _commandBackward.max;
									break;

								case TELRATO.Input.ECommand.Boost:
									_commandBoost			= inputMapping.axisMappings[i];
									_fPitchForwardStep		= 1.0f / _commandBoost.max;
									break;

								case TELRATO.Input.ECommand.MoveRight:
									_commandRight			= inputMapping.axisMappings[i];
									_fRollStep				= 1.0f / _commandRight.max;
									break;
							}
						}
					}
				}

				public override void LateUpdateFromPanel()
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
					{
						// 데이드림v2 에서는 사용하지 않는 UI이다.
						return;
					}

					UpdateBooster();
					UpdateIndicator();
				}

				public void SetBoosterGauge(float booster)
				{
					if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
					{
						// 데이드림v2 에서는 사용하지 않는 UI이다.
						return;
					}

					_panel.SetBoostGauge(booster);
				}
				
				private void UpdateBooster()
				{
					// Hides the gauge once the timer has started and run out; a later visible call
					// stops the timer first.
					if (timerBooster.IsStarted() && timerBooster.IsTimedOut())
					{
						_panel.SetVisibleBooster(false);
					}
				}

				public void SetVisibleBooster(bool visible)
				{
					if (_panel == null)
						return;

					// The state is set at once. Hiding the gauge itself waits for the timer, while
					// showing stops the timer and shows the gauge immediately.
					_panel.SetVisibleBoosterState(visible);

					if (visible == false)
					{
						timerBooster.Start(_fBoostHideTime);
					}
					else
					{
						timerBooster.Stop();
						_panel.SetVisibleBooster(visible);
					}
				}

				private void UpdateIndicator()
				{
					// Axis x drives pitch and axis y drives roll.
					Vector2 vAxis = _daydreamEntity.GetAxisWeight();
					UpdatePitch(vAxis.x);
					UpdateRoll(vAxis.y);
				}

				private void UpdatePitch(float fWeight)
				{
					// 제일 첫 번째 우선 순위
					// backward command weight 추출
					float fPitchWeight = _commandBackward.GetWeight(fWeight);
					if (fPitchWeight != 0.0f)
					{
						_vIndicatorPos.x = -(fWeight * _fPitchBackwardStep * _fIndicatorLength);
						_panel.SetPitch(_vIndicatorPos);
						return;
					}

					// 두 번째 우선 순위
					// forward command weight 추출
					fPitchWeight = _commandForward.GetWeight(fWeight);
					if (fPitchWeight != 0.0f)
					{
						// forward 커맨드 weight 가 0 이상이면 전진. 이므로 - 를 붙여서 overflow 를 방지함
						_vIndicatorPos.x = -(fWeight * _fPitchForwardStep * _fIndicatorLength);
						_panel.SetPitch(_vIndicatorPos);
						return;
					}

					// 세 번째 우선 순위
					// boost command weight 추출
					fPitchWeight = _commandBoost.GetWeight(fWeight);
					if (fPitchWeight != 0.0f)
					{
						// forward 커맨드 weight 가 0 이상이면 전진. 이므로 - 를 붙여서 overflow 를 방지함
						_vIndicatorPos.x = -(fWeight * _fPitchForwardStep * _fIndicatorLength);
						_panel.SetPitch(_vIndicatorPos);
						return;
					}

					// 값이 다 0이면 원점으로 돌림
					_vIndicatorPos.x = 0.0f;
					_panel.SetPitch(_vIndicatorPos);
				}

				private void UpdateRoll(float fWeight)
				{
					// _vIndicatorPos is shared with UpdatePitch. Only x is written, and each call
					// passes the vector to the panel straight away, so roll overwrites pitch's x
					// only after pitch has used it. Unlike pitch, roll is not negated.
					_vIndicatorPos.x = (fWeight * _fRollStep * _fIndicatorLength);
					_panel.SetRoll(_vIndicatorPos);
				}

				public void SetActive(bool active)
				{
					if (_panel == null)
						return;

					if (_panel.Visible == active)
						return;

					_panel.Visible = active;
				}
				
			}
		}
	}
}
