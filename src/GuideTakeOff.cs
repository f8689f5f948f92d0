/*
 * Tutorial action that has the player spin up the rotors and climb to a target height. OnExecute
 * stops both rotors, sets their maximum speed, and replaces the vertical move acceleration with
 * TakeOffAltitude, saving the old value. OnUpdate then goes through three stages. First it places
 * the camera and shows the start caption. Next the rotors spin while J is held, until the main
 * rotor reaches maximum speed. Last the player moves up every frame until above TakeOffAltitude,
 * which restores the saved acceleration and ends the action.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary> 
    /// Tutorial Helicopter 이륙
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class GuideTakeOff : ActionTask
    {
        public enum eStep
        {
            TEMP_01,
            TEMP_02,
            TEMP_03,
        }

        public BBParameter<Transform> StartTransform;
        /// <summary>
        /// Rotor speed gained per second while J is held.
        /// </summary>
        public BBParameter<float> RotorAccelerate = 0f;
        /// <summary>
        /// Rotor speed lost per second while J is not held; the speed is clamped so it never goes
        /// below 0.
        /// </summary>
        public BBParameter<float> RotorDecelerate = 0f;
        public BBParameter<float> RotorMaxSpeed = 0f;
        /// <summary>
        /// Used twice: as the vertical move acceleration during the climb, and as the world Y
        /// height the player must exceed.
        /// </summary>
        public BBParameter<float> TakeOffAltitude = 0f;
        public BBParameter<float> TakeOffTime = 0f;

        /// <summary>
        /// Caption indices default to -1 and go straight to the language lookup.
        /// </summary>
        public BBParameter<int> StartCaptionIndex = -1;
        public BBParameter<string> StartResourcePath = string.Empty;
        public BBParameter<float> StartInstructionTime = 0f;
        public BBParameter<int> TakeOffCaptionIndex = -1;
        public BBParameter<string> TakeOffResourcePath = string.Empty;
        public BBParameter<float> TakeOffInstructionTime = 0f;

        protected float _takeOffElapsedTime;
        protected float _startElapsedTime;
        protected float _curRotorSpeed;
        /// <summary>
        /// The vertical acceleration saved at the start and put back when the climb ends.
        /// </summary>
        protected float _prevUpSpeed;
        /// <summary>
        /// Starts at TEMP_01 as the field's default value and moves forward with the ++ operator.
        /// </summary>
        protected eStep _eStep;

        protected User _user;
		protected RotorSystem _rotor;
        protected TutorialMessageUI _uiMessage;
		protected Movement _movement;

        protected override void OnExecute()
        {
            _uiMessage = TutorialMessageUI._instance;
            _user = GameManager.instance.GetCurPlayer();
            _rotor = _user.GetComponentInChildren<RotorSystem>();
			_movement = _user.GetComponent<Movement>();

            _prevUpSpeed = _movement._Property._fVerticalMoveAcceleration;
			// This replacement lasts for the whole takeoff; only the TEMP_03 success branch
			// restores the old value.
			_movement._Property.SetVerticalMoveAcceleration(TakeOffAltitude.value);

            // The rotors start still; in TEMP_02 their speed follows _curRotorSpeed.
            _rotor.SetMainRotorSpeed(0f);
            _rotor.SetTailRotorSpeed(0f);
            _rotor.SetMainRotorMaxSpeed(RotorMaxSpeed.value);
            _rotor.SetTailRotorMaxSpeed(RotorMaxSpeed.value);

            _curRotorSpeed = 0f;
        }

        protected override void OnUpdate()
        {
            switch (_eStep)
            {
                case eStep.TEMP_01:
                    {
                        // The camera is placed at StartTransform only once, because this stage
                        // advances in the same frame.
                        CameraManager._Instance._CameraMain.transform.position = StartTransform.value.position;
                        CameraManager._Instance._CameraMain.transform.rotation = StartTransform.value.rotation;

                        string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)StartCaptionIndex.value);
                        _uiMessage.SetActive(true);
                        _uiMessage.SetText(tempMessage);
                        // Incrementing the enum moves to the next stage on the following update.
                        _eStep++;
                        break;
                    }
                    
                case eStep.TEMP_02:
                    {
                        // If StartInstructionTime is zero or negative, the caption stays up until
                        // the take-off caption replaces it.
                        if (StartInstructionTime.value > 0f)
                        {
                            _startElapsedTime += Time.deltaTime;

                            if (StartInstructionTime.value < _startElapsedTime)
                            {
                                _uiMessage.SetActive(false);
                            }
                        }
                        
                        if (UnityEngine.Input.GetKey(KeyCode.J))
                        {
                            // Example: with RotorAccelerate 50 at 60 frames per second, holding J
                            // adds about 0.83 per frame, so a maximum of 100 is reached in about 2
                            // seconds.
                            _curRotorSpeed += RotorAccelerate.value * Time.deltaTime;
                        }
                        else
                        {
                            _curRotorSpeed -= RotorDecelerate.value * Time.deltaTime;

                            if (_curRotorSpeed < 0f)
                                _curRotorSpeed = 0f;
                        }

                        _rotor.SetMainRotorSpeed(_curRotorSpeed);
                        _rotor.SetTailRotorSpeed(_curRotorSpeed);

                        // The stage moves on only when the rotor system reports maximum main rotor
                        // speed; letting go of J before that makes the speed fall again.
                        if (_rotor.IsMainRotorMaxSpeed())
                        {
                            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)TakeOffCaptionIndex.value);
                            _uiMessage.SetActive(true);
                            _uiMessage.SetText(tempMessage);
                            _eStep++;
                        }
                        break;
                    }
                case eStep.TEMP_03:
                    {
						// The take-off caption hides on the same timed rule as the start caption,
						// using its own timer.
						if (TakeOffInstructionTime.value > 0f)
                        {
                            _takeOffElapsedTime += Time.deltaTime;
							
							if (TakeOffInstructionTime.value < _takeOffElapsedTime)
                            {
                                _uiMessage.SetActive(false);
                            }
                        }

						// Called every frame, so the player keeps climbing with the acceleration
						// set in OnExecute.
						_movement.MoveUp();

						// Compares the world Y position with TakeOffAltitude: with 20, the action
						// finishes on the first frame the player is above 20.
						if (_user.transform.position.y > TakeOffAltitude.value)
						{
							_uiMessage.SetActive(false);
							// Puts back the acceleration changed in OnExecute before ending.
							_movement._Property.SetVerticalMoveAcceleration(_prevUpSpeed);
							EndAction();
                        }
                        break;
                    }
            }
        }
    }
}
