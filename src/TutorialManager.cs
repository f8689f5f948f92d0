/*
 * Runs a flight tutorial as a linear state machine over ETutorialState. SetState records the new
 * step and runs its Init method once; that method resets the shared _fDeltaTime timer and shows or
 * hides UI. FixedUpdate then calls the step's Update method on every physics tick, and each Update
 * tests its own completion condition and calls SetState for the next step. Timed dialog steps wait
 * on _fDeltaTime, control steps wait on camera yaw, position or trigger areas, and the two
 * cutscene steps advance only from CutsceneFinished callbacks. Pressing Space jumps to the next
 * enum value whatever the progress.
 */
using UnityEngine;
using System.Collections.Generic;


namespace TELRATO
{
    /// <summary>
    /// Steps in enum order. The Space skip in FixedUpdate adds 1 to the current value, so this
    /// order matters. Max has no case in either switch, so reaching it leaves the component with no
    /// per-tick work.
    /// </summary>
    public enum ETutorialState
    {
        Adjust,
        StartCutScene,
        TakeoffDialog,
        Takeoff,
        CameraControlDialog,
        CameraControl,
        RightMoveControlDialog,
        RightMoveControl,
        LeftMoveControlDialog,
        LeftMoveControl,
        RiseControlDialog,
        RiseControl,
        DescentControl,
        AnalogControlDialog,
        AnalogControl,
        MoveDialog,
        Move,
        BattleCutScene,
        BattleControlDialog,
        BattleControl,
        Max,
    }

    public class TutorialManager : MonoBehaviour 
    {
        /// <summary>
        /// The current step. The inspector value is overwritten with Adjust in Start; after that it
        /// is written only through SetState or the Space skip.
        /// </summary>
        public ETutorialState _eTutorialState = ETutorialState.Takeoff;
        /// <summary>
        /// Must be assigned before Awake, which reads its UserController and its position.
        /// </summary>
        public User _user;
        private UserController _userController;

        /// <summary>
        /// World y of the user at Awake. It is the ground level for takeoff and the lower clamp for
        /// _fCurTakeoffHeight.
        /// </summary>
        private float _fBaseTakeoffHeight;
        public float _fTakeoffSpeed = 10.0f;
        /// <summary>
        /// An absolute world y, not an offset from the base, because UpdateTakeoff writes
        /// _fCurTakeoffHeight straight into the user's y.
        /// </summary>
        public float _fMaxTakeoffHeight = 30.0f;
        /// <summary>
        /// Starts at 0, not at the base height. The first Takeoff tick falls into the sinking
        /// branch, which clamps it up to _fBaseTakeoffHeight.
        /// </summary>
        private float _fCurTakeoffHeight;
        private float _fMaxMainRotorSpeed = -250f;  // a main rotor's default maximum (RotorElem.RotorMaxSpeed)
        /// <summary>
        /// Simulated rotor speed, clamped between _fMaxMainRotorSpeed and 0. With the negative
        /// default it grows more negative while spinning up.
        /// </summary>
        private float _fCurMainRotorSpeed;

        /// <summary>
        /// Reference point for the horizontal move checks. Its x is moved to the current position
        /// when LeftMoveControl starts.
        /// </summary>
        private Vector3 _fBaseTakeofPos = Vector3.zero;
        /// <summary>
        /// Absolute y the user must reach to finish RiseControl.
        /// </summary>
        [HideInInspector]
        public float _fHighHeight = (100.0f);
        /// <summary>
        /// Absolute y the user must sink to, or below, to finish DescentControl.
        /// </summary>
        [HideInInspector]
        public float _fLowHeight = ( 50.0f);
        /// <summary>
        /// Minimum x distance from _fBaseTakeofPos, in either direction, that ends
        /// RightMoveControl. LeftMoveDistance plays the same role for LeftMoveControl.
        /// </summary>
        public float RightMoveDistance = 50.0f;
        public float LeftMoveDistance = 50.0f;

        /// <summary>
        /// Degrees of continuous yaw in one direction that count as that direction having been
        /// practised.
        /// </summary>
        public float CameraControlTurningAngle = ( 20.0f);

        public float TakeOffDelayTime = 7.0f;
        /// <summary>
        /// Sets the length of every timed dialog step, not only the camera one. It is also the
        /// delay before the hint message appears in AnalogControl and Move.
        /// </summary>
        public float CameraControlDialogPlayTime = 3.0f;

        /// <summary>
        /// Checkpoints for AnalogControl, visited one at a time in list order.
        /// </summary>
        public List<MissionAreaGroup> _listAnalogItem = new List<MissionAreaGroup>();
        /// <summary>
        /// Move needs more than two entries in this list, in _listMissionAreaGroup and in
        /// _listMissionCylinder before any of its checkpoints are handled.
        /// </summary>
        public List<GameObject> _listGuideObject = new List<GameObject>();
        public List<MissionAreaGroup> _listMissionAreaGroup = new List<MissionAreaGroup>();
        public List<MissionAreaCylinder> _listMissionCylinder = new List<MissionAreaCylinder>();
        /// <summary>
        /// Story board ids that SetDialog passes to dialogUI. Indices 0 to 4 are used, and an index
        /// past the end is skipped.
        /// </summary>
        public List<int> _listDialogGroupIndex = new List<int>();
        /// <summary>
        /// Message ids for the tutorial message UI. Indices 0 to 4 are read directly, so the list
        /// must hold at least five entries or those steps throw.
        /// </summary>
        public List<int> _listStringIndex = new List<int>();
        /// <summary>
        /// Entry 0 plays before takeoff and entry 1 before battle. Each of those steps waits for
        /// its cutscene's CutsceneFinished event.
        /// </summary>
        public List<CinemaDirector.Cutscene> _listCutScene = new List<CinemaDirector.Cutscene>();
        /// <summary>
        /// Number of analog checkpoints whose guide marker has been set. It runs one ahead of
        /// _iAnalogItemCount while the player heads for the current checkpoint.
        /// </summary>
        private int _iSetAnalogItemCount = 0;
        /// <summary>
        /// Number of analog checkpoints already reached, which is also the index of the current
        /// one.
        /// </summary>
        private int _iAnalogItemCount = 0;

        private TutorialMessageUI _tutorialMessageUI;
        /// <summary>
        /// Shared step timer in seconds. Each timed step's Init resets it, so it measures time
        /// since that step began.
        /// </summary>
        private float _fDeltaTime = 0.0f;
        /// <summary>
        /// Makes the second Move checkpoint run once, even though FindPlayer can keep returning
        /// true.
        /// </summary>
        private bool _bSetGuide = false;

        /// <summary>
        /// Direction of the current yaw run: true while the camera's y angle decreases, false while
        /// it increases.
        /// </summary>
        private bool _bLeftControl = false;
        /// <summary>
        /// Degrees gathered in the current yaw run. When the direction flips, it restarts from the
        /// latest delta.
        /// </summary>
        private float _fControlAngleY = 0.0f;
        /// <summary>
        /// Camera y angle at the previous tick. InitCameraControl seeds it.
        /// </summary>
        private float _fControlOldAngleY = 0.0f;
        /// <summary>
        /// Latched once a run in that direction passes CameraControlTurningAngle. Both flags must
        /// be set to leave CameraControl.
        /// </summary>
        private bool _bCheckLeftControl = false;
        private bool _bCheckRightControl = false;
        /// <summary>
        /// Seconds BattleControlDialog waits before BattleControl starts.
        /// </summary>
        public float BattleControlDialogTime = 5.0f;
        void Awake()
        {
            _userController = _user.GetComponent<UserController>();
            // Runs in Awake, so the base height and position are taken where the user stands at
            // load, before any step moves it.
            Init();

        }

        void Init()
        {
            _fBaseTakeoffHeight = _user.transform.position.y;
            _fBaseTakeofPos = _user.transform.position;
        }
        void Start()
        {
            // This runs before _tutorialMessageUI is fetched. That works only because InitAdjust
            // does not use the message UI; a first step whose Init did would need these lines
            // swapped.
            SetState(ETutorialState.Adjust);

            _tutorialMessageUI = TutorialMessageUI._instance;
            _tutorialMessageUI.SetActive(false);
        }

        /// <summary>
        /// Sets the animator's "Stop" flag to true. Nothing happens if the controller or its
        /// animator is missing; PlayAni clears the flag the same way.
        /// </summary>
        void StopAni()
        {
            if (_userController != null && _userController.AnimationController != null)
            {
                _userController.AnimationController.SetBool("Stop", true);
            }
        }

        void PlayAni()
        {
            if (_userController != null && _userController.AnimationController != null)
            {
                _userController.AnimationController.SetBool("Stop", false);
            }
        }

        /// <summary>
        /// All step-entry work happens here. It stores the state and runs the matching Init once,
        /// so it is called on transitions only: Inits reset the timer and re-show UI, so calling it
        /// every tick would freeze a step.
        /// </summary>
        void SetState(ETutorialState eTutorialState)
        {
            _eTutorialState = eTutorialState;


            switch (_eTutorialState)
            {
                case ETutorialState.Adjust:
                    InitAdjust();
                    break;
                case ETutorialState.StartCutScene:
                    // The HUD stays hidden for the opening cutscene and is shown again when
                    // TakeoffDialog starts.
                    TELRATO.InGameUI.hudPanel.gameObject.SetActive(false);
                    InitStartCutScene();
                    break;
                case ETutorialState.TakeoffDialog:
                    TELRATO.InGameUI.hudPanel.gameObject.SetActive(true);
                    InitTakeoffDialog();
                    break;
                case ETutorialState.Takeoff:
                    InitTakeoff();
                    break;
                case ETutorialState.CameraControlDialog:
                    InitCameraControlDialog();
                    break;
                case ETutorialState.CameraControl:
                    InitCameraControl();
                    break;
                case ETutorialState.RightMoveControlDialog:
                    InitRightMoveControlDialog();
                    break;
                case ETutorialState.RightMoveControl:
                    InitRightMoveControl();
                    break;
                case ETutorialState.LeftMoveControlDialog:
                    InitLeftMoveControlDialog();
                    break;
                case ETutorialState.LeftMoveControl:
                    InitLeftMoveControl();
                    break;
                case ETutorialState.RiseControlDialog:
                    InitRiseControlDialog();
                    break;
                case ETutorialState.RiseControl:
                    InitRiseControl();
                    break;
                case ETutorialState.DescentControl:
                    InitDescentControl();
                    break;
                case ETutorialState.AnalogControlDialog:
                    InitAnalogControlDialog();
                    break;
                case ETutorialState.AnalogControl:
                    InitAnalogControl();
                    break;
                case ETutorialState.MoveDialog:
                    InitMoveDialog();
                    break;
                case ETutorialState.Move:
                    InitMove();
                    break;
                case ETutorialState.BattleCutScene:
                    InitBattleCutScene();
                    break;
                case ETutorialState.BattleControlDialog:
                    InitBattleControlDialog();
                    break;
                case ETutorialState.BattleControl:
                    InitBattleControl();
                    break;


            }
        }

        void FixedUpdate()
        {
            // Skips by enum order without the current step's completion checks or cleanup. The
            // return keeps the new step's Update from running until the next tick.
            if (UnityEngine.Input.GetKeyUp( KeyCode.Space))
            {
                _eTutorialState = _eTutorialState + 1;
                SetState(_eTutorialState);
                return;
            }

            // Cutscene steps have no per-tick work, because their finish callbacks advance them.
            switch (_eTutorialState)
            {
                case ETutorialState.Adjust:
                    UpdateAdjust();
                    break;
                case ETutorialState.StartCutScene:
                    break;
                case ETutorialState.TakeoffDialog:
                    UpdateTakeoffDialog();
                    break;
                case ETutorialState.Takeoff:
                    UpdateTakeoff();
                    break;
                case ETutorialState.CameraControlDialog:
                    UpdateCameraControlDialog();
                    break;
                case ETutorialState.CameraControl:
                    UpdateCameraControl();
                    break;
                case ETutorialState.RightMoveControlDialog:
                    UpdateRightMoveControlDialog();
                    break;
                case ETutorialState.RightMoveControl:
                    UpdateRightMoveControl();
                    break;
                case ETutorialState.LeftMoveControlDialog:
                    UpdateLeftMoveControlDialog();
                    break;
                case ETutorialState.LeftMoveControl:
                    UpdateLeftMoveControl();
                    break;
                case ETutorialState.RiseControlDialog:
                    UpdateRiseControlDialog();
                    break;
                case ETutorialState.RiseControl:
                    UpdateRiseControl();
                    break;
                case ETutorialState.DescentControl:
                    UpdateDescentControl();
                    break;
                case ETutorialState.AnalogControlDialog:
                    UpdateAnalogControlDialog();
                    break;
                case ETutorialState.AnalogControl:
                    UpdateAnalogControl();
                    break;
                case ETutorialState.MoveDialog:
                    UpdateMoveDialog();
                    break;
                case ETutorialState.Move:
                    UpdateMove();
                    break;
                case ETutorialState.BattleCutScene:
                    break;
                case ETutorialState.BattleControlDialog:
                    UpdateBattleControlDialog();
                    break;
                case ETutorialState.BattleControl:
                    UpdateBattleControl();
                    break;

            }

        }

        #region RepeatState
        void UpdateAdjust()
        {
            // Adjust ends on the first tick after the adjust panel closes.
            if (TELRATO.InGameUI.adjustUI._bAdjustPanel == false)
            {
                SetState(ETutorialState.StartCutScene);
            }
        }

        /// <summary>
        /// CutsceneFinished handler for the opening cutscene. It moves to TakeoffDialog from
        /// whatever step is current when the event fires.
        /// </summary>
        public void UpdateStartCutScene(object sender, CinemaDirector.CutsceneEventArgs e)
        {
            SetState(ETutorialState.TakeoffDialog);
        }

        void UpdateTakeoffDialog()
        {
            // The timer was reset in InitTakeoffDialog, so the step lasts just over
            // TakeOffDelayTime seconds.
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.TakeOffDelayTime)
            {
                SetState(ETutorialState.Takeoff);
            }
        }

        void UpdateTakeoff()
        {
            if (UnityEngine.Input.GetMouseButton(0))
            {
                // Spin-up. With a max of -250 and a 0.02 s tick, each held tick adds -1, so
                // passing the 90% mark (magnitude above 225) takes about 226 ticks, roughly 4.5 s.
                float fCurRotorSpeed = _fMaxMainRotorSpeed * Time.deltaTime * 0.2f;
                _fCurMainRotorSpeed += fCurRotorSpeed;
            }
            else if (_fCurTakeoffHeight > _fBaseTakeoffHeight)
            {
                // Released while airborne: the speed falls by 0.5 per 0.02 s tick only while above
                // 90%. It stops just below the lift threshold and holds there while the height
                // sinks.
                float fCurAniSpeed = Mathf.Abs(_fCurMainRotorSpeed);
                if (fCurAniSpeed > Mathf.Abs(_fMaxMainRotorSpeed) * 0.9f)
                {
                    float fCurRotorSpeed1 = _fMaxMainRotorSpeed * Time.deltaTime * 0.1f;
                    _fCurMainRotorSpeed -= fCurRotorSpeed1;
                }
            }
            else
            {
                // Released on the ground: the speed moves 5 per 0.02 s tick toward 0, so full
                // speed winds down in about one second.
                float fCurRotorSpeed = _fMaxMainRotorSpeed * Time.deltaTime;
                _fCurMainRotorSpeed -= fCurRotorSpeed;
            }

            // Clamps the speed between 0 and the max, whichever sign the max has.
            if (_fMaxMainRotorSpeed > 0.0f)
            {
                if (_fCurMainRotorSpeed > _fMaxMainRotorSpeed)
                {
                    _fCurMainRotorSpeed = _fMaxMainRotorSpeed;
                }

                if (_fCurMainRotorSpeed < 0.0f)
                {
                    _fCurMainRotorSpeed = 0.0f;
                }
            }
            else
            {
                if (_fCurMainRotorSpeed < _fMaxMainRotorSpeed)
                {
                    _fCurMainRotorSpeed = _fMaxMainRotorSpeed;
                }

                if (_fCurMainRotorSpeed > 0.0f)
                {
                    _fCurMainRotorSpeed = 0.0f;
                }
            }

            // Above 90% of the max rotor speed, the user climbs at _fTakeoffSpeed units per
            // second; below it, the user sinks at the same rate. At 10 units per second and a 0.02
            // s tick, that is 0.2 per tick, so climbing from y 0 to 30 takes 150 ticks.
            float fCheckCurAniSpeed = Mathf.Abs(_fCurMainRotorSpeed);
            if (fCheckCurAniSpeed > Mathf.Abs(_fMaxMainRotorSpeed) * 0.9f)
            {
                _fCurTakeoffHeight += Time.deltaTime * _fTakeoffSpeed;
                if (_fCurTakeoffHeight > _fMaxTakeoffHeight)
                {
                    _fCurTakeoffHeight = _fMaxTakeoffHeight;
                }
            }
            else
            {
                _fCurTakeoffHeight -= Time.deltaTime * _fTakeoffSpeed;
                if (_fCurTakeoffHeight < _fBaseTakeoffHeight)
                {
                    _fCurTakeoffHeight = _fBaseTakeoffHeight;
                }
            }

            // The 0.2 margin keeps the animation stopped while the user rests at ground level.
            if (_fCurTakeoffHeight > _fBaseTakeoffHeight + 0.2f)
            {
                PlayAni();
            }
            else
            {
                StopAni();
            }

            // The check comes before the position write, so the final clamped height is still
            // applied on the tick the step changes.
            if (_fCurTakeoffHeight >= _fMaxTakeoffHeight)
            {
                SetState(ETutorialState.CameraControlDialog);
            }

            Vector3 pos = _user.transform.position;
            pos.y = _fCurTakeoffHeight;
            _user.transform.position = pos;
        }

        void UpdateCameraControlDialog()
        {
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.CameraControl);
            }
        }

        void UpdateCameraControl()
        {
            // Called by hand here and in the later control steps so player input is processed
            // during these steps.
            TELRATO.InGameUI.controlmanager.Update();

            Vector3 eulerAngle = CameraManager._Instance.CurrentCamera.transform.localRotation.eulerAngles;
            // Euler y lies in [0, 360), so a raw difference beyond ±180 means the angle wrapped.
            // Old 350 and new 10 give fAngle -340; fabsAngle becomes 20, and the negative sign
            // here means the angle increased.
            float fAngle = eulerAngle.y - _fControlOldAngleY;
            float fabsAngle = Mathf.Abs(fAngle);
            if (fabsAngle > 180.0f)
            {
                fabsAngle = 360.0f - fabsAngle;
                // In the wrapped case the signs are inverted: a negative fAngle is an increasing
                // angle (right run), and a positive one is decreasing (left run).
                if (fAngle < 0.0f)
                {
                    if (_bLeftControl)
                    {
                        _bLeftControl = false;
                        _fControlAngleY = fabsAngle;
                    }
                    else
                    {
                        _fControlAngleY += fabsAngle;
                    }
                }
                else if (fAngle > 0.0f)
                {
                    if (_bLeftControl)
                    {
                        _fControlAngleY += fabsAngle;
                    }
                    else
                    {
                        _bLeftControl = true;
                        _fControlAngleY = fabsAngle;
                    }
                }
            }
            else
            {
                // Unwrapped case: a negative delta is a left turn and a positive one a right turn.
                // A delta in the same direction adds to the run, a flip restarts the run at this
                // delta, and a zero delta changes nothing.
                if (fAngle < 0.0f)
                {
                    if (_bLeftControl)
                    {
                        _fControlAngleY += fabsAngle;
                    }
                    else
                    {
                        _bLeftControl = true;
                        _fControlAngleY = fabsAngle;
                    }
                }
                else if(fAngle > 0.0f)
                {
                    if (_bLeftControl)
                    {
                        _bLeftControl = false;
                        _fControlAngleY = fabsAngle;
                    }
                    else
                    {
                        _fControlAngleY += fabsAngle;
                    }
                }
            }

            _fControlOldAngleY = eulerAngle.y;

            // Turning right by 8 degrees on three ticks makes the run 24, which is above 20, so
            // the right flag is set. A later left run above 20 sets the other flag, and the step
            // ends.
            if (_fControlAngleY > CameraControlTurningAngle)
            {
                if (_bLeftControl)
                {
                    _bCheckLeftControl = true;
                }
                else
                {
                    _bCheckRightControl = true;
                }

            }

            if (_bCheckLeftControl && _bCheckRightControl)
            {
                SetState(ETutorialState.RightMoveControlDialog);
            }

        }

        void UpdateRightMoveControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.RightMoveControl);
            }
        }

        void UpdateRightMoveControl()
        {
            TELRATO.InGameUI.controlmanager.Update();

            // Absolute x distance, so moving either way along world x counts.
            float distance = Mathf.Abs(_fBaseTakeofPos.x - _user.transform.position.x);
            if (distance >= this.RightMoveDistance)
            {
                SetState(ETutorialState.LeftMoveControlDialog);
            }
        }

        void UpdateLeftMoveControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.LeftMoveControl);
            }
        }

        void UpdateLeftMoveControl()
        {
            TELRATO.InGameUI.controlmanager.Update();

            // Measured from the x where LeftMoveControl started, so this leg counts from the end
            // of the right move, not from takeoff.
            float distance = Mathf.Abs(_fBaseTakeofPos.x - _user.transform.position.x);
            if (distance >= this.LeftMoveDistance)
            {
                // The vertical target speed is zeroed on leaving. The next step is
                // AnalogControlDialog.
                _userController.movement._fTargetVerticalSpeed = 0.0f;
                SetState(ETutorialState.AnalogControlDialog);
            }
        }

        void UpdateRiseControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.RiseControl);
            }
        }

        void UpdateRiseControl()
        {
            TELRATO.InGameUI.controlmanager.Update();

            // Compares absolute world y with _fHighHeight.
            if (_user.transform.position.y >= _fHighHeight)
            {
                SetState(ETutorialState.DescentControl);
            }
        }


        void UpdateDescentControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.DescentControl);
            }
        }

        void UpdateDescentControl()
        {
            TELRATO.InGameUI.controlmanager.Update();

            // The vertical target speed is zeroed here too before moving on to
            // AnalogControlDialog.
            if (_user.transform.position.y <= _fLowHeight)
            {
                _userController.movement._fTargetVerticalSpeed = 0.0f;
                SetState(ETutorialState.AnalogControlDialog);
            }
        }

        void UpdateAnalogControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.AnalogControl);
            }
        }

        void UpdateAnalogControl()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;

            if (_listAnalogItem.Count > 0)
            {

                // Trace with two checkpoints. On the first tick both counters are 0, so item 0's
                // guide is set and the set count becomes 1. When item 0 finds the player, the
                // reached count becomes 1, and the next tick guides to item 1. Once both are
                // reached, the count is 2, which is no longer below the list size, so the else
                // branch ends the step.
                if (_listAnalogItem.Count > _iAnalogItemCount) // New Tutorial
                {
                    if (_iSetAnalogItemCount == _iAnalogItemCount)
                    {
                        TELRATO.InGameUI.missionAssistUI.SetTutorialGuide(_listAnalogItem[_iAnalogItemCount].transform.position);
                        _iSetAnalogItemCount++;
                        _fDeltaTime = 0.0f;
                        _tutorialMessageUI.SetActive(false);
                    }
                    else
                    {
                        // While the player travels to the current checkpoint, the hint message
                        // appears once the timer passes CameraControlDialogPlayTime since its
                        // guide was set.
                        if (_fDeltaTime > CameraControlDialogPlayTime)
                        {
                            _tutorialMessageUI.SetActive(true);
                            _tutorialMessageUI.SetState(ETutorialState.AnalogControl, _listStringIndex[4]);
                        }
                    }
                    // Checked on the same tick the guide is set, so a player already inside a
                    // checkpoint advances at once.
                    if (_listAnalogItem[_iAnalogItemCount].FindPlayer())
                    {
                        _iAnalogItemCount++;
                    }
                }
                else
                {
                    TELRATO.InGameUI.missionAssistUI.ClearTutorialGuide();
                    _tutorialMessageUI.SetActive(false);
                    SetState(ETutorialState.MoveDialog);
                }
            }
            else if (_fDeltaTime > 10.0f)
            {
                SetState(ETutorialState.MoveDialog);
            }
        }

        void UpdateMoveDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                SetState(ETutorialState.Move);
            }
        }

        void UpdateMove()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;

            // With fewer than three entries in any of these lists, only the timed hint below runs
            // and the step never finishes by itself.
            if (_listMissionAreaGroup.Count > 2
                && _listMissionCylinder.Count > 2 
                && _listGuideObject.Count > 2)
            {

                // The hidden boost button is the once-only guard. This branch shows the button, so
                // it cannot run again.
                if (_listMissionAreaGroup[0].FindPlayer() && !TELRATO.InGameUI.boostbuttonUI.gameObject.activeSelf)
                {
                    _listMissionCylinder[0].gameObject.SetActive(false);
                    _listMissionCylinder[1].gameObject.SetActive(true);
                    TELRATO.InGameUI.missionAssistUI.SetTutorialGuide(_listGuideObject[1].transform.position);
                    _listMissionAreaGroup[0].gameObject.SetActive(false);
                    SetDialog(3);

                    TELRATO.InGameUI.boostbuttonUI.gameObject.SetActive(true);
                    TELRATO.InGameUI.boostbuttonUI.SetEffect(5.0f);
                    TELRATO.InGameUI.hudPanel._LeftTop.SetActive(true);
                    TELRATO.InGameUI.hudPanel._boosterGage.SetActive(true);
                    _fDeltaTime = 0.0f;
                    _tutorialMessageUI.SetActive(false);
                }

                if (_listMissionAreaGroup[1].FindPlayer() && _bSetGuide == false)
                {
                    TELRATO.InGameUI.missionAssistUI.SetTutorialGuide(_listGuideObject[2].transform.position);
                    _listMissionAreaGroup[1].gameObject.SetActive(false);
                    _fDeltaTime = 0.0f;
                    _tutorialMessageUI.SetActive(false);
                    _bSetGuide = true;
                }

                // SetState runs InitBattleCutScene first. Resetting the timer afterwards keeps the
                // hint check below, which still runs this tick, from showing the message again.
                if (_listMissionAreaGroup[2].FindPlayer())
                {
                    _listMissionCylinder[1].gameObject.SetActive(false);
                    _listMissionCylinder[2].gameObject.SetActive(true);
                    TELRATO.InGameUI.missionAssistUI.ClearTutorialGuide();
                    _listMissionAreaGroup[2].gameObject.SetActive(false);
                    SetState(ETutorialState.BattleCutScene);
                    _fDeltaTime = 0.0f;
                    _tutorialMessageUI.SetActive(false);
                }
            }

            // The hint reappears on each leg once the player takes longer than
            // CameraControlDialogPlayTime since the last checkpoint.
            if (_fDeltaTime > this.CameraControlDialogPlayTime)
            {
                _tutorialMessageUI.SetActive(true);
                _tutorialMessageUI.SetState(ETutorialState.Move, _listStringIndex[4]);
            }
        }

        /// <summary>
        /// CutsceneFinished handler for the battle cutscene. It moves on to BattleControlDialog.
        /// </summary>
        void UpdateBattleCutScene(object sender, CinemaDirector.CutsceneEventArgs e)
        {
            SetState(ETutorialState.BattleControlDialog);
        }

        void UpdateBattleControlDialog()
        {
            TELRATO.InGameUI.controlmanager.Update();
            _fDeltaTime += Time.deltaTime;
            if (_fDeltaTime > this.BattleControlDialogTime)
            {
                SetState(ETutorialState.BattleControl); 
            }
        }

        /// <summary>
        /// BattleControl has no per-tick work; entering it only switches the tutorial UI in
        /// InitBattleControl.
        /// </summary>
        void UpdateBattleControl()
        {
        }

        #endregion


        #region SetValue_Function
        /// <summary>
        /// Indices outside _listDialogGroupIndex are ignored, so a short list skips that dialog
        /// instead of throwing.
        /// </summary>
        void SetDialog(int iIndex)
        {
            if (iIndex >= 0 && iIndex < _listDialogGroupIndex.Count)
            {
                TELRATO.InGameUI.dialogUI.SetStoryBoard(_listDialogGroupIndex[iIndex]);
            }
        }
        #endregion

        #region InitState
        void InitAdjust()
        {
            Singleton<InGameUI>.instance.SetTutorialUI(false);
            StopAni();
        }

        /// <summary>
        /// With no cutscenes, no handler is attached, and the tutorial stays in this step until
        /// Space is pressed.
        /// </summary>
        void InitStartCutScene()
        {
            if (_listCutScene.Count > 0)
            {
                _listCutScene[0].Play();
                _listCutScene[0].CutsceneFinished += this.UpdateStartCutScene;
            }
        }

        void InitTakeoffDialog()
        {
            SetDialog(0);
            _fDeltaTime = 0.0f;
        }

        void InitTakeoff()
        {
            // The takeoff message stays up for the whole takeoff. InitCameraControlDialog hides it
            // again.
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.Takeoff, _listStringIndex[0]);
        }

        void InitCameraControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            _fDeltaTime = 0.0f;
        }


        void InitCameraControl()
        {
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.CameraControl, _listStringIndex[1]);

            // Seeds the previous yaw so the first CameraControl tick measures from where the
            // camera points now, not from 0.
            Vector3 eulerAngle = CameraManager._Instance.CurrentCamera.transform.localRotation.eulerAngles;
            _fControlOldAngleY = eulerAngle.y;
        }

        void InitRightMoveControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            _fDeltaTime = 0.0f;
        }

        void InitRightMoveControl()
        {
            _userController.Analogue(Vector2.one);
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.RightMoveControl, _listStringIndex[2]);
            _fDeltaTime = 0.0f;

            // Makes sure the swipe UI is visible for the move steps.
            if (!TELRATO.InGameUI.swipeUI.gameObject.activeSelf)
            {
                TELRATO.InGameUI.swipeUI.gameObject.SetActive(true);
            }

        }

        void InitLeftMoveControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            _fDeltaTime = 0.0f;
        }

        void InitLeftMoveControl()
        {
            // Rebases only x, so LeftMoveDistance is counted from the end of the right move.
            _fBaseTakeofPos.x = _user.transform.position.x;
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.LeftMoveControl, _listStringIndex[3]);
            _fDeltaTime = 0.0f;

            if (!TELRATO.InGameUI.swipeUI.gameObject.activeSelf)
            {
                TELRATO.InGameUI.swipeUI.gameObject.SetActive(true);
            }

        }

        void InitRiseControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            _fDeltaTime = 0.0f;
        }

        void InitRiseControl()
        {
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.RiseControl, _listStringIndex[2]);
            _fDeltaTime = 0.0f;

            if (!TELRATO.InGameUI.swipeUI.gameObject.activeSelf)
            {
                TELRATO.InGameUI.swipeUI.gameObject.SetActive(true);
            }
        }

        void InitDescentControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            _fDeltaTime = 0.0f;
        }

        void InitDescentControl()
        {
            _fDeltaTime = 0.0f;
            _tutorialMessageUI.SetActive(true);
            _tutorialMessageUI.SetState(ETutorialState.DescentControl, _listStringIndex[3]);
        }

        void InitAnalogControlDialog()
        {
            _tutorialMessageUI.SetActive(false);
            SetDialog(1);

            _fDeltaTime = 0.0f;
        }

        void InitAnalogControl()
        {
            _fDeltaTime = 0.0f;

            // The control manager and the mission assist UI are switched on here and stay on for
            // the later steps.
            if (!TELRATO.InGameUI.controlmanager.gameObject.activeSelf)
            {
                TELRATO.InGameUI.controlmanager.gameObject.SetActive(true);
            }

            TELRATO.InGameUI.missionAssistUI.gameObject.SetActive(true);

            if(TELRATO.InGameUI.controlmanager != null && TELRATO.InGameUI.controlmanager.Controller_Analog != null)
            {
                TELRATO.InGameUI.controlmanager.Controller_Analog.SetEffect(5.0f);
            }
        }

        void InitMoveDialog()
        {
            _fDeltaTime = 0.0f;
            SetDialog(2);
        }

        void InitMove()
        {
            // The timer is reset only when a guide exists. With an empty list it keeps the value
            // from MoveDialog, already past the delay, so the hint shows on the first Move tick.
            if (_listGuideObject.Count > 0)
            {
                TELRATO.InGameUI.missionAssistUI.SetTutorialGuide(_listGuideObject[0].transform.position);
                _fDeltaTime = 0.0f;
            }

            TELRATO.InGameUI.missionAssistUI.gameObject.SetActive(true);
        }

        void InitBattleCutScene()
        {
            // The tutorial UI is switched off for the battle cutscene, and the boost button is
            // released.
            Singleton<InGameUI>.instance.SetTutorialUI(false);
            if (_listCutScene.Count > 1)
            {
               
                _listCutScene[1].Play();
                _listCutScene[1].CutsceneFinished += this.UpdateBattleCutScene;
            }

            TELRATO.InGameUI.boostbuttonUI.OnButtonUp();
        }

        /// <summary>
        /// After the cutscene this turns the controls, boost button and HUD parts back on, then
        /// starts dialog 4 with a fresh timer.
        /// </summary>
        void InitBattleControlDialog()
        {
            if (!TELRATO.InGameUI.controlmanager.gameObject.activeSelf)
            {
                TELRATO.InGameUI.controlmanager.gameObject.SetActive(true);
            }

            TELRATO.InGameUI.boostbuttonUI.gameObject.SetActive(true);
            TELRATO.InGameUI.hudPanel._LeftTop.SetActive(true);
            TELRATO.InGameUI.hudPanel._boosterGage.SetActive(true);

            _tutorialMessageUI.SetActive(false);
            SetDialog(4);
            _fDeltaTime = 0.0f;
        }


        void InitBattleControl()
        {
            // Turns back on the tutorial UI that Adjust and BattleCutScene switched off.
            Singleton<InGameUI>.instance.SetTutorialUI(true);
        }
        #endregion

    }
}
