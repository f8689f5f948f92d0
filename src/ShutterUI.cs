/*
 * Shows the pre-play shutter screen that holds the game until the player confirms, then hands over
 * to the start directing UI. Show hides the dialog, mission assist and auto-target UIs, calls
 * SetUpdate on the player's VRMovement outside tutorials, and picks the layout for the input
 * device. Confirmation runs OkEvent, either after a three-second countdown started by OK on
 * Daydream or at once by Back on Daydream_v2. OkEvent calls Hide, which restores input and the
 * hidden UIs and runs a one-shot callback from SetCallback. It then starts directing from the
 * start or from pause, or ends it on special stages.
 */
using TELRATO.UI;
using UnityEngine;
using TELRATO.Input.Device;

namespace TELRATO
{
    namespace Contents
    {
        namespace UI
        {
            // 시터 UI
            public class ShutterUI : TELRATO.UI.Base<Panel_Shutter>
            {
                /// <summary>
                /// True while the countdown runs. It blocks a second start and is checked every
                /// LateUpdate.
                /// </summary>
                private bool _bStartCount;
                /// <summary>
                /// Set only by ShowFromPause. When true, Hide also shows the tutorial UI.
                /// </summary>
                private bool _bTutorial;
                /// <summary>
                /// Seconds since the countdown started.
                /// </summary>
                private float _fElapsedTime;
                /// <summary>
                /// Read in OkEvent to decide whether directing is shown from pause or from the
                /// start.
                /// </summary>
                private bool _fromPause;

                /// <summary>
                /// Invoked once at the end of Hide and then cleared.
                /// </summary>
                private System.Action _callback;

                public ShutterUI()
                {
                    panelName = "ui_Panel_Shutter";
                    panelVRName = "ui_Panel_Shutter_WS";
                }

                /// <summary>
                /// UI 보여줌
                /// </summary>
                public override void Show()
                {
                    base.Show();

                    Framework.instance.SetActiveControllerUI(true);
                    Framework.instance.SetHideController();
                    // Resets the countdown flag so each showing waits for a new confirmation.
                    _bStartCount = false;

                    UIManager.instance.SetWorldCanvasOrderInLayer(1);

                    // 플레이어 멈추는 코드 임시로 사용
                    if (GameManager.instance.StageType != EStageType.Tutorial)
                    {
                        // On non-tutorial stages, calls SetUpdate(true) on the current player's
                        // VRMovement when it has one.
                        VRMovement move = GameManager.instance.GetCurPlayer().GetComponent<VRMovement>();

                        if (null != move)
                        {
                            move.SetUpdate(true);
                        }
                    }

                    TSingleton<ContentsManager>.instance._dialogUI.Hide();
                    TSingleton<ContentsManager>.instance._missionAssistUI.Hide();
                    TSingleton<ContentsManager>.instance._autoTargetUI.Hide();

                    // Daydream gets the layout for its OK-driven countdown. Every other input type
                    // gets the arcade layout.
                    if (InputManager.instance.GetCurrentType() == EType.Daydream)
                    {
                        _panel.SetupDaydream();
                    }
                    else
                    {
                        _panel.SetupDaydreamArcade();
                    }
                    // The HUD indicator is turned off except on special stages, and Hide turns it
                    // on again.
                    if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                    {
                        TSingleton<ContentsManager>.instance._vrHudUI.SetActiveIndicator(false);
                    }
                }

                /// <summary>
                /// 게임 시작시 시작됨(시네마틱에서 오거나 게임플레이에서 오거나)
                /// </summary>
                public void ShowFromStart()
                {
                    _fromPause = false;
                    Show();
                }
                /// <summary>
                /// Help->다시하기에서 들어오거나 Pause에서 들어옴
                /// </summary>
                /// <param name="bTutorial">튜토리얼인지?</param>
                public void ShowFromPause(bool bTutorial)
                {
                    _fromPause = true;
                    _bTutorial = bTutorial;
                    Show();
                }

                public override void Hide()
                {
                    base.Hide();

                    if (Singleton<CampaignManager>.instance.StageType == EStageType.Tutorial)
                    {
                        // On tutorial stages where the adjust check is not set, the input command
                        // index is set to Option.
                        if (!TSingleton<GameEnviroment>.instance.isCheckAdjust)
                        {
                            InputManager.instance.SetCommandIndex(TELRATO.Input.ECommand.Option);
                        }
                    }

                    // Input updating is switched on, and the UIs hidden in Show are shown again.
                    InputManager.instance.IsUpdate = true;

                    TSingleton<ContentsManager>.instance._missionAssistUI.Show();
                    TSingleton<ContentsManager>.instance._autoTargetUI.Show();

                    if (_bTutorial)
                    {
                        TSingleton<ContentsManager>.instance._tutorialUI.Show();
                    }

                    // The indicator is not restored on special stages or with Daydream_v2 input.
                    if (Singleton<CampaignManager>.instance.StageType != EStageType.Special &&
                        InputManager.instance.GetCurrentType() != EType.Daydream_v2)
                    {
                        TSingleton<ContentsManager>.instance._vrHudUI.SetActiveIndicator(true);
                    }
                    Framework.instance.SetHideController();

                    // The callback is cleared after running, so it fires only for this hide.
                    if(_callback != null)
                    {
                        _callback();
                        _callback = null;
                    }
                }

                public override void OnLast()
                {
                    UIManager.instance.LastPanel(_panel);
                    TSingleton<CommandManager>.instance.UIInput(true, true, false);

                }

                public override bool OnOkUp()
                {
                    // Only Daydream starts the countdown here, and only while none is running.
                    if (InputManager.instance.GetCurrentType() == EType.Daydream && !_bStartCount)
                    {
                        _fElapsedTime = 0f;

                        _bStartCount = true;
                        _panel.StartCountDown();
                    }
                    return true;
                }

                public override bool OnBack()
                {

                    // On Daydream_v2, Back confirms at once without a countdown, unless a
                    // countdown is already running.
                    if (InputManager.instance.GetCurrentType() == EType.Daydream_v2 && !_bStartCount)
                    {

                        OkEvent();
                    }


                    // Shutter 에서는 back 이벤트를 사용하지 않기 때문에 상위에 전파시키지 않는다
                    return true;
                }

                private void OkEvent()
                {
                    // Hide runs first, so the callback and restored UIs come before directing
                    // starts.
                    Hide();

                    if (GameManager.instance.StageType == EStageType.Special)
                    {
                        TSingleton<ContentsManager>.instance._startDirectingUI.OnDirectingEnd();
                    }
                    else if (_fromPause)
                    {
                        TSingleton<ContentsManager>.instance._startDirectingUI.ShowFromPause();
                    }
                    else
                    {
                        TSingleton<ContentsManager>.instance._startDirectingUI.ShowFromStart();
                    }

                    TSingleton<ContentsManager>.instance._dialogUI.Show();
                }

                // 패널 LateUpdate 에서 호출됨
                public override void LateUpdateFromPanel()
                {
                    if (_bStartCount)
                    {
                        _fElapsedTime += Time.deltaTime;
                        // Shows 3, 2, 1 and then 0 as whole seconds pass. At 3.02 s the value is 0
                        // and elapsed exceeds 3, so OkEvent runs and the countdown resets.
                        _panel.SetCountValue(3 - (int)_fElapsedTime);

                        if (_fElapsedTime > 3f)
                        {
                            OkEvent();
                            _bStartCount = false;
                            _fElapsedTime = 0f;
                        }
                    }
                }

                public void SetCallback(System.Action callback)
                {
                    _callback = callback;
                }
            }

        }
    }
}
