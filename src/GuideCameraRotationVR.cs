/*
 * Tutorial action that asks the player to look around with the VR headset and succeeds once enough
 * head rotation has built up. OnUpdate drives a state machine through INIT, INPUT, SUCCESS and
 * COMPLETE, and does nothing while the game is paused. INIT shows the guide message, image and
 * sound. INPUT adds up per-frame changes in the head's Euler angles until they pass
 * RotationThreshold. SUCCESS shows the success message for SuccessElapsedTime seconds, then
 * COMPLETE ends the action, and OnStop halts any sound still playing.
 */
using UnityEngine;
using NodeCanvas.Framework;

namespace TELRATO
{
    /// <summary> 
    /// VR Camera 조작 체험 task 
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class GuideCameraRotationVR : ActionTask
    {
        public enum eSTATE
        {
            NONE,
            INIT,
            INPUT,
            SUCCESS,
            COMPLETE
        }
		/// <summary>
		/// Total degrees of head turning, summed over all three axes, that must be strictly
		/// exceeded to succeed.
		/// </summary>
		public BBParameter<float> RotationThreshold = 0f;

        public BBParameter<int> SubtitleIndex = 0;
        public BBParameter<string> ResourcehPath = string.Empty;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep> Resource = TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep.ROTATION;
        /// <summary>
        /// Seconds after which the guide panel is hidden during input; 0 keeps it shown.
        /// </summary>
        public BBParameter<float> DisplayTime = 0f;

        public BBParameter<int> SuccessIndex = 0;
        /// <summary>
        /// Seconds the success message stays before the state moves to COMPLETE.
        /// </summary>
        public BBParameter<float> SuccessElapsedTime = 0f;
		public BBParameter<GameObject> Sound;

		private eSTATE _eCurState;
        private float _fAccumulateAngle;
        /// <summary>
        /// One timer serves both the DisplayTime check in INPUT and the success delay; it is reset
        /// to 0 when input succeeds.
        /// </summary>
        private float _fElapsedTime;
        /// <summary>
        /// The previous frame's Euler angles, cut to whole degrees, used as the baseline for the
        /// next frame's change.
        /// </summary>
        private int _preX;
        private int _preZ;
        private int _preY;
        /// <summary>
        /// Stays false until the first input frame stores a baseline rotation, so that frame adds
        /// no angle.
        /// </summary>
        private bool _bSetup;
		protected SoundSource _curSoundSource;

		protected override void OnExecute()
        {
            // Each run restarts at INIT with zero accumulated angle and no baseline.
            _eCurState = eSTATE.INIT;
            _fAccumulateAngle = 0f;
            _preX = 0;
            _preZ = 0;
            _preY = 0;
            _bSetup = false;
        }

        protected override void OnUpdate()
        {
            // While the game is paused no timer advances and no rotation is counted.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            switch (_eCurState)
            {
                case eSTATE.INIT:
                    {
                        OnVRInit();
                        break;
                    }
                case eSTATE.INPUT:
                    {
                        OnUpdateInput();
                        break;
                    }
                case eSTATE.SUCCESS:
                    {
                        OnUpdateSuccess();
                        break;
                    }
                case eSTATE.COMPLETE:
                    {
                        EndAction();
                        break;
                    }
            }
        }
        protected override void OnStop()
        {
            // Only a sound that is still playing gets stopped and released.
            if (_curSoundSource != null && _curSoundSource.isPlaying)
            {
                _curSoundSource.Stop();
                _curSoundSource = null;
            }
        }
        private void OnVRInit()
        {
            _fAccumulateAngle = 0f;
            string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SubtitleIndex.value);

            TSingleton<ContentsManager>.instance._tutorialUI.Show();
            TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(tempMessage);
            // The image comes from Resource, with both Daydream step values set to NONE.
            TSingleton<ContentsManager>.instance._tutorialUI.SetImage(Resource.value, TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep.NONE, TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep.NONE, 0f);
            // INIT lasts a single frame; rotation is measured from the next update on.
            _eCurState = eSTATE.INPUT;
			this.PlaySound(this.Sound);
		}

        private void OnUpdateInput()
        {
            _fElapsedTime += Time.deltaTime;
            // Hides the panel once DisplayTime has passed: with DisplayTime 3, it hides on the
            // first frame after 3 seconds. The rotation check keeps running.
            if (DisplayTime.value != 0 && DisplayTime.value < _fElapsedTime)
            {
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }

            Quaternion currentRotationVRInput = Quaternion.identity;
            currentRotationVRInput = UnityEngine.VR.InputTracking.GetLocalRotation(UnityEngine.VR.VRNode.Head);
            // The first input frame only records the baseline and returns, since there is no
            // earlier rotation to compare with.
            if (!this._bSetup)
            {
                this.CachedPreData(currentRotationVRInput);
                this._bSetup = true;
                return;
            }
            // Each axis change is in whole degrees, and changes of 179 or more are skipped. When
            // an angle wraps from 359 to 1, the difference is 358, so that frame adds nothing
            // instead of a wrong large jump.
            int padding = Mathf.Abs((int)currentRotationVRInput.eulerAngles.x - this._preX);
            if (padding < 179)
            {
                _fAccumulateAngle += padding;
            }
            padding = Mathf.Abs((int)currentRotationVRInput.eulerAngles.y - this._preY);
            if (padding < 179)
            {
                _fAccumulateAngle += padding;
            }
            padding = Mathf.Abs((int)currentRotationVRInput.eulerAngles.z - this._preZ);
            if (padding < 179)
            {
                _fAccumulateAngle += padding;
            }
            // The baseline is updated every frame, so each frame counts only its own change.
            this.CachedPreData(currentRotationVRInput);
            // Example: with a threshold of 90 and a turn of 3 whole degrees per frame on one axis,
            // success comes on frame 31, because 93 is greater than 90 and 90 is not.
            if (_fAccumulateAngle > RotationThreshold.value)
            {
                _eCurState = eSTATE.SUCCESS;
                string tempMessage = Singleton<TableManager>.instance.language.GetLanguage((int)SuccessIndex.value);

                TSingleton<ContentsManager>.instance._tutorialUI.Show();
                TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(tempMessage);
                TSingleton<ContentsManager>.instance._tutorialUI.Visible(false);
                // The timer restarts so the success delay is measured from this moment.
                _fElapsedTime = 0f;
            }
        }

        private void OnUpdateSuccess()
        {
            _fElapsedTime += Time.deltaTime;
            // The comparison is strict: with SuccessElapsedTime 2, the state changes on the first
            // frame after 2 seconds, and the action ends on the following update.
            if (this.SuccessElapsedTime.value < _fElapsedTime)
            {
                _eCurState = eSTATE.COMPLETE;
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }
        }

        private void CachedPreData(Quaternion q)
        {
            // The cast to int cuts off fractions: a move from 45.2 to 45.8 becomes 45 to 45, so it
            // adds 0 degrees.
            this._preX = (int)q.eulerAngles.x;
            this._preY = (int)q.eulerAngles.y;
            this._preZ = (int)q.eulerAngles.z;
        }

		protected void PlaySound(BBParameter<GameObject> soundObj)
		{
			// With no sound object nothing new plays, and any current sound keeps playing.
			if (soundObj.value != null)
			{
				// A still-playing previous sound is stopped before its reference is replaced, so
				// only one sound is tracked.
				if (this._curSoundSource != null && this._curSoundSource.isPlaying)
				{
					this._curSoundSource.Stop();
				}
				// The sound is played by the object's name in the Player audio group. The returned
				// source is kept so OnStop can stop it.
				this._curSoundSource = Singleton<SoundManager>.instance.Play(soundObj.value.name, EAudioGroup.Player, false, true, null);
			}
		}
	}
}
