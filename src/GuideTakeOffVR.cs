/*
 * Runs the take-off tutorial. It locks input to one command, shows the start caption and plays a
 * prompt. While input has been seen, it spins both rotors up until the main rotor reports its
 * maximum, then lifts the player until they are above TakeOffAltitude. OnExecute caches the
 * player, rotor system and VR movement, stops the rotors and swaps in a vertical acceleration.
 * STEP04 restores that acceleration, and the input mode, once the player is airborne. Each
 * unpaused update runs one step: STEP01 and STEP02 advance after a single frame, while STEP03 and
 * STEP04 repeat until their conditions are met.
 */
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;

using TELRATO.Input;

namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class GuideTakeOffVR : ActionTask
    {
        /// <summary>
        /// Steps advance with ++, so their order here is the order they run. STEP01 sets up input
        /// and UI, STEP02 plays the prompt, STEP03 spins the rotors and STEP04 climbs.
        /// </summary>
        public enum eStep
        {
            STEP01,
            STEP02,
            STEP03,
            STEP04,
        }

        /// <summary>
        /// Rotor speed added per second during STEP03; RotorMaxSpeed is the cap set on both rotors
        /// at the start.
        /// </summary>
        public BBParameter<float> RotorAccelerate = 0.0f;
        public BBParameter<float> RotorDecelerate = 0.0f;
        public BBParameter<float> RotorMaxSpeed = 0.0f;
        /// <summary>
        /// Used twice: as the vertical acceleration during take-off, and as the world height the
        /// player must pass to finish.
        /// </summary>
        public BBParameter<float> TakeOffAltitude = 0.0f;
        public BBParameter<float> TakeOffTime = 0.0f;

        public BBParameter<GameObject> InputWaitSound = null;
        public BBParameter<GameObject> InputWaitSoundDC = null;
        public BBParameter<GameObject> InputWaitSoundArcade = null;
        public BBParameter<GameObject> TakeOffRotorSound = null;
        public BBParameter<GameObject> TakeOffFx = null;
 
        public BBParameter<int> StartCaptionIndex = -1;
        public BBParameter<int> StartCaptionIndexDC = -1;
        public BBParameter<int> StartCaptionIndexArcade = -1;
        public BBParameter<string> StartResourcePath = string.Empty;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep> Resource = TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep.TAKEOFF;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep> ResourceDD = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep.TAKEOFF;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep> ResArcade = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep.NONE;

        /// <summary>
        /// Seconds before the start caption hides in STEP03; zero or less keeps it shown.
        /// </summary>
        public BBParameter<float> StartInstructionTime = 0f;

        protected float       _takeOffElapsedTime = 0.0f;
        protected float       _startElapsedTime   = 0.0f;
        protected float       _curRotorSpeed      = 0.0f;
        /// <summary>
        /// The player's vertical acceleration before take-off, restored when STEP04 finishes.
        /// </summary>
        protected float       _prevUpSpeed        = 0.0f;

        protected eStep             _eStep      = eStep.STEP01;

        protected User              _user       = null;
        protected RotorSystem       _rotor      = null;
        protected VRMovement        _movement   = null;

        /// <summary>
        /// Set by the press callback and reset only on execute, so one press is enough for the
        /// rotors to keep spinning up after release.
        /// </summary>
        protected bool              _isInput     = false;
        protected bool              _isPlaySound = false;
		protected SoundSource		_curSoundSource = null;

        protected bool _daydream = false;

        protected override void OnExecute()
        {
            _user       = GameManager.instance.GetCurPlayer();
            _rotor      = _user.GetComponentInChildren<RotorSystem>();
            _movement   = _user.GetComponent<VRMovement>();

            // Saved before it is overwritten, so STEP04 can put it back.
            _prevUpSpeed = _movement._Property._fVerticalMoveAcceleration;

            // 이륙 고도가 낮으면 그냥 뜰수 있기 때문에 조금만 이륙 하도록..
            _movement._Property.SetVerticalMoveAcceleration(TakeOffAltitude.value);

            // Rotors start stopped, and both are capped at the same maximum.
            _rotor.SetMainRotorSpeed(0f);
            _rotor.SetTailRotorSpeed(0f);
            _rotor.SetMainRotorMaxSpeed(RotorMaxSpeed.value);
            _rotor.SetTailRotorMaxSpeed(RotorMaxSpeed.value);

            _curRotorSpeed = 0f;
            _isInput       = false;
            _isPlaySound   = false;

            _daydream = Framework.instance._platform == Framework.Platform.Daydream;
        }

        protected override void OnUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            switch(_eStep)
            {
                case eStep.STEP01:
                    {
                        // 미션 시작 UI
                        InputManager.instance.SetCheckMode(true);
                        // Disables every command, then enables only OK for a Daydream controller
                        // or Back otherwise, so only that command reaches CheckInput. No release
                        // callback is set.
                        InputManager.instance.SetAllUse(false);

                        if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
                        {
                            InputManager.instance.UseCommand(ECommand.Ok, true);
                        }
                        else
                        {
                            InputManager.instance.UseCommand(ECommand.Back, true);
                        }

                        InputManager.instance.CallbackPress(CheckInput);
                        InputManager.instance.CallbackUp(null);
                        
                        string subtitle = null;
                        TSingleton<ContentsManager>.instance._tutorialUI.Show();

                        // Any input type other than a Daydream controller uses the arcade caption
                        // index, whatever the platform.
                        if (InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
                        {
                            subtitle = Singleton<TableManager>.instance.language.GetLanguage(StartCaptionIndexDC.value);
                        }
                        else
                        {
                            subtitle = Singleton<TableManager>.instance.language.GetLanguage(StartCaptionIndexArcade.value);
                        }
                        
                        TSingleton<ContentsManager>.instance._tutorialUI.SetImage(this.Resource.value,ResourceDD.value,ResArcade.value,0f);
                        TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(subtitle);
                        
                        // Advancing here makes the input setup and the caption run only once.
                        _eStep++;
                    }
                    break;
                case eStep.STEP02:
                    {
                        // Unlike the caption, the clip choice checks the platform first, so
                        // InputWaitSound plays on a non-Daydream platform.
                        if (_daydream)
                        {
                            if (TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
                            {
                                PlaySound(InputWaitSoundDC);
                            }
                            else
                            {
                                PlaySound(InputWaitSoundArcade);
                            }
                        }
                        else
                        {
                            PlaySound(InputWaitSound);
                        }
                        
                        _eStep++;
                    }
                    break;
                case eStep.STEP03:
                    {
                        // This timer runs only in STEP03 and comes before the input check, so the
                        // caption hides even if no press has come yet.
                        if (StartInstructionTime.value > 0f)
                        {
                            _startElapsedTime += Time.deltaTime;
                            if (StartInstructionTime.value < _startElapsedTime)
                            {
                                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
                            }
                        }

                        if (_isInput == false)
                            return;

                        // Speed grows linearly with time since the first press. For example,
                        // RotorAccelerate 500 adds about 8.3 per frame at 60 fps and reaches 1000
                        // after 2 s.
                        _curRotorSpeed += RotorAccelerate.value * Time.deltaTime;
                        _rotor.SetMainRotorSpeed(_curRotorSpeed);
                        _rotor.SetTailRotorSpeed(_curRotorSpeed);

                        // Once the main rotor reports maximum, both callbacks are cleared so later
                        // presses no longer reach CheckInput, and the climb begins.
                        if (_rotor.IsMainRotorMaxSpeed())
                        {
                            _eStep++;
                            
                            InputManager.instance.CallbackPress(null);
                            InputManager.instance.CallbackUp(null);
                        }
                    }
                    break;
                case eStep.STEP04:
                    {
                        // MoveUp is called every frame until the player's world Y passes
                        // TakeOffAltitude. Acceleration, UI and input are then restored and the
                        // rotor sound starts before the action ends.
                        _movement.MoveUp();

                        if (_user.transform.position.y > TakeOffAltitude.value)
                        {
                            // 이륙하는 속도 설정 값이 먼저 조작 전환의 입력되는 속도  설정 값을 바꾸도록..
                            _movement._Property.SetVerticalMoveAcceleration(_prevUpSpeed);
                            TSingleton<ContentsManager>.instance._tutorialUI.Hide();
                            
                            // Undoes STEP01's lock: every command is enabled again, check mode
                            // ends and the selected command is cleared.
                            InputManager.instance.SetAllUse(true);
                            InputManager.instance.SetCheckMode(false);
                            InputManager.instance.SetCommandIndex(ECommand.None);
                            _movement.SetUpdate(true);
                            _user.PlayRotorSound();

                            EndAction();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// MoveNoneUD runs whether the action finished or was stopped early, so _movement must
        /// already be cached by OnExecute.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

			if (_curSoundSource != null && _curSoundSource.isPlaying)
			{
				_curSoundSource.Stop();
				_curSoundSource = null;
			}

            _movement.MoveNoneUD();
        }

        /// <summary>
        /// Press callback: marks input, and starts the rotor clip only the first time. TakeOffFx
        /// must hold a GameObject, since its activeSelf is read without a check.
        /// </summary>
        protected void CheckInput()
        {
            _isInput = true;

            if(_isPlaySound == false && TakeOffRotorSound.value != null)
            {
                PlaySound(TakeOffRotorSound);
                _isPlaySound = true;
            }

            if(TakeOffFx.value.activeSelf == false)
            {
                TakeOffFx.value.SetActive(true);
            }
        }

        /// <summary>
        /// The rotor clip started from CheckInput replaces the prompt clip if the prompt is still
        /// playing. A null parameter or an empty value leaves the current clip running.
        /// </summary>
        protected void PlaySound(BBParameter<GameObject> soundObj)
        {
            if (soundObj != null)
            {
                if (soundObj.value != null)
                {
                    if (_curSoundSource != null && _curSoundSource.isPlaying) {
                        _curSoundSource.Stop ();
                    }

                    _curSoundSource = Singleton<SoundManager>.instance.Play(soundObj.value.name, EAudioGroup.Player);
				}
            }
        }
    }
}
