/*
 * Shows one tutorial message with its image and voice clip, then can hide it after a set time.
 * OnExecute picks the subtitle by platform and input device and shows it on the shared tutorial
 * UI. The first unpaused update plays the matching clip and moves to SUCCESS. Later updates add up
 * time until DisplayTime passes, then hide the UI and end the action. While the game is paused no
 * step runs, so the timer stops, and OnStop only stops a clip that is still playing.
 */
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;


namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class GuideCommonVR : ActionTask
    {
        /// <summary>
        /// OnExecute sets INIT, and the first unpaused update moves to SUCCESS; NONE does nothing
        /// in OnUpdate.
        /// </summary>
        public enum eSTATE
        {
            NONE,
            INIT,
            SUCCESS
        }

        /// <summary>
        /// One clip per case: Sound on non-Daydream platforms, SoundDC on Daydream with a Daydream
        /// controller, SoundArcade on Daydream with any other input type. The subtitle indices
        /// below follow the same three cases.
        /// </summary>
        public BBParameter<GameObject> Sound = null;
        public BBParameter<GameObject> SoundDC = null;
        public BBParameter<GameObject> SoundArcade = null;

        public BBParameter<int> SubtitleIndex = 0;
        public BBParameter<int> SubtitleIndexDC = 0;
        public BBParameter<int> SubtitleIndexArcade = 0;

        public BBParameter<string> ResourcePath = string.Empty;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep> ResourceImage = TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep.NONE;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep> ResourceDD = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep.NONE;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep> ResArcade = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep.NONE;
        
        public BBParameter<float> DaydreamIconAngle = 0.0f;
        /// <summary>
        /// Seconds the message stays up in SUCCESS; zero keeps it shown, and the action then never
        /// ends by itself.
        /// </summary>
        public BBParameter<float> DisplayTime = 0f;
        
        private eSTATE              _eCurState      = eSTATE.NONE;
        /// <summary>
        /// Seconds counted in SUCCESS and reset on each execute; frames while paused are not added.
        /// </summary>
        private float               _fElapsedTime   = 0.0f;

		protected SoundSource		_curSoundSource = null;
        protected bool _daydream = false;
        
        protected override void OnExecute()
        {
            _eCurState = eSTATE.INIT;
            _fElapsedTime = 0.0f;

            // Cached once per execute and used again by OnVRInit to pick the clip group that
            // matches the subtitle's platform.
            _daydream = Framework.instance._platform == Framework.Platform.Daydream;

            string subtitle = null;
            if (_daydream)
            {
                if (TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
                {
                    subtitle = Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndexDC.value);
                }
                else
                {
                    subtitle = Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndexArcade.value);
                }
            }
            else
            {
                subtitle = Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndex.value);
            }
            TSingleton<ContentsManager>.instance._tutorialUI.Show();
            TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(subtitle);
            TSingleton<ContentsManager>.instance._tutorialUI.SetImage(ResourceImage.value,ResourceDD.value,ResArcade.value, DaydreamIconAngle.value);
            
        }

        protected override void OnUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            switch(_eCurState)
            {
                case eSTATE.INIT:       OnVRInit();         break;
                case eSTATE.SUCCESS:    OnUpdateSuccess();  break;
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
        /// Runs once, and the state switches before the sound plays, so a missing clip still lets
        /// the timer start on the next update. The input type is read again here, so if it changed
        /// since OnExecute the clip can come from another case than the subtitle.
        /// </summary>
        private void OnVRInit()
        {
            _eCurState = eSTATE.SUCCESS;
            if (_daydream)
            {
                if (TELRATO.Input.InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream)
                {
                    PlaySound(SoundDC);
                }
                else
                {
                    PlaySound(SoundArcade);
                }
            }
            else
            {
                PlaySound(Sound);
            }
        }

        private void OnUpdateSuccess()
        {
            _fElapsedTime += Time.deltaTime;
            // Example: with DisplayTime 3 at 60 fps the action ends on the first frame past 3 s,
            // about 3.02 s in. Zero never ends the action.
            if (DisplayTime.value != 0.0d && DisplayTime.value < _fElapsedTime)
            {
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
                EndAction();
            }
        }
        /// <summary>
        /// Stops the previous clip only if it is still playing, then keeps the new handle so OnStop
        /// can stop it. A null parameter, or one holding no GameObject, leaves the current clip
        /// running. The clip is looked up by the GameObject's name in the player audio group.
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
