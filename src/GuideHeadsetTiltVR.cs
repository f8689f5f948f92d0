/*
 * Teaches tilting the headset. It shows an instruction and plays a clip, then adds up the absolute
 * roll that the player's VR movement reports each frame. Once the total passes RotationThreshold
 * it shows a success message for SuccessElapsedTime seconds and ends. Each unpaused update runs
 * one step of INIT, INPUT, SUCCESS and COMPLETE, and COMPLETE calls EndAction on the frame after
 * the panel is hidden. The current player's movement must be a VRMovement, because INIT casts it
 * to that type.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;

using TELRATO.Input;

namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class GuideHeadsetTiltVR : ActionTask
    {
        public enum eSTATE
        {
            NONE,
            INIT,
            INPUT,
            SUCCESS,
            COMPLETE
        }

        public BBParameter<GameObject>              Sound           = null;
        /// <summary>
        /// Total roll, in the units of VRMovement.PreRoll, that must build up before success. The
        /// check is strictly greater, so zero passes on the first frame with any roll.
        /// </summary>
        public BBParameter<float>                   RotationThreshold = 0.0f;

        public BBParameter<int>                     SubtitleIndex   = 0;
        public BBParameter<string>                  ResourcehPath   = string.Empty;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep> Resource = TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep.HEADSET_TILT;
        public BBParameter<float>                   DisplayTime     = 0f;

        public BBParameter<int>                     SuccessIndex    = 0;
        public BBParameter<float>                   SuccessElapsedTime = 0f;

        private eSTATE              _eCurState = eSTATE.NONE;
        /// <summary>
        /// Running sum of absolute roll since INIT, so tilting left and tilting right both count.
        /// </summary>
        private float               _fAccumulateAngle = 0.0f;
        private float               _fElapsedTime = 0.0f;

        private bool		_bSetup = false;

        private VRMovement _vrmovement = null;

		protected SoundSource _curSoundSource   = null;

        protected override void OnExecute()
        {
            _eCurState = eSTATE.INIT;
            _fAccumulateAngle = 0.0f;

            _bSetup = false;
        }

        protected override void OnUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            switch(_eCurState)
            {
                case eSTATE.INIT:       	OnVRInit();         	break;
                case eSTATE.INPUT:      	OnUpdateInput();    	break;
                case eSTATE.SUCCESS:    	OnUpdateSuccess();  	break;
                case eSTATE.COMPLETE:   	EndAction();        	break;
            }
        }
        protected override void OnStop()
        {
			if (_curSoundSource != null && _curSoundSource.isPlaying)
			{
				_curSoundSource.Stop();
				_curSoundSource = null;
			}
        }

        /// <summary>
        /// Sets up the panel with no Daydream or arcade image, caches the movement component and
        /// moves to INPUT; the clip plays last.
        /// </summary>
        private void OnVRInit()
        {
            _fAccumulateAngle = 0.0f;

            string subtitle = Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndex.value);
            TSingleton<ContentsManager>.instance._tutorialUI.Show();
            TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(subtitle);
            TSingleton<ContentsManager>.instance._tutorialUI.SetImage(this.Resource.value,TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep.NONE, TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep.NONE, 0f);

            _eCurState = eSTATE.INPUT;
            _bSetup = false;

            _vrmovement = ((VRMovement)GameManager.instance.GetCurPlayer().movement);

            PlaySound(Sound);
        }

        private void OnUpdateInput()
        {
            // The instruction hides after DisplayTime, and zero keeps it shown. Roll is still
            // tracked after the panel hides.
            _fElapsedTime += Time.deltaTime;
            if(DisplayTime.value != 0f && DisplayTime.value < _fElapsedTime)
            {
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }

            if(!_bSetup)
            {
                _bSetup = true;
            }

            // PreRoll is cleared after each read, so each frame adds only the roll reported since
            // the last one. Example: rolls of 4, -3 and 5 give totals of 4, 7 and 12, so with a
            // threshold of 10 the third frame succeeds.
            _fAccumulateAngle += Mathf.Abs(_vrmovement.PreRoll);
            _vrmovement.PreRoll = 0f;

            if(_fAccumulateAngle > RotationThreshold.value)
            {
                _eCurState = eSTATE.SUCCESS;

                string subtitle = Singleton<TableManager>.instance.language.GetLanguage(SuccessIndex.value);
                TSingleton<ContentsManager>.instance._tutorialUI.Show();
                TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(subtitle);
                TSingleton<ContentsManager>.instance._tutorialUI.Visible(false);
                // Restarting the timer makes SuccessElapsedTime count from the moment the
                // threshold was passed.
                _fElapsedTime = 0.0f;
            }
        }

        private void OnUpdateSuccess()
        {
            _fElapsedTime += Time.deltaTime;
            // Example: SuccessElapsedTime 1.5 moves to COMPLETE on the first frame past 1.5 s; the
            // action ends on the following unpaused update.
            if (SuccessElapsedTime.value < _fElapsedTime)
            {
                _eCurState = eSTATE.COMPLETE;
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }
        }
        /// <summary>
        /// The parameter itself must not be null, since its value is read directly. An empty value
        /// plays nothing and keeps the current clip; otherwise a still-playing clip is stopped and
        /// replaced.
        /// </summary>
        protected void PlaySound(BBParameter<GameObject> soundObj)
        {
            if (soundObj.value != null) {
                if (_curSoundSource != null && _curSoundSource.isPlaying) {
                    _curSoundSource.Stop ();
                }

                _curSoundSource = Singleton<SoundManager>.instance.Play (soundObj.value.name, EAudioGroup.Player);
			}
        }

    }
}
