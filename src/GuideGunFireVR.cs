/*
 * Teaches firing the gun: it shows an instruction and waits until the player's first weapon loses
 * ammo, then shows a success message for a set time and ends. OnExecute only caches the player and
 * the platform. Each later unpaused update runs one step of INIT, INPUT, SUCCESS and COMPLETE in
 * turn, so ending takes one more frame after SUCCESS. Ammo is read from index 0 of the player's
 * weapon list, so that list must hold a weapon when the action runs. Subtitle and clip are chosen
 * by platform and input device, as in the other guides.
 */
using UnityEngine;
using UnityEngine.UI;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion.Design;


namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class GuideGunFireVR : ActionTask
    {
        /// <summary>
        /// NONE only holds until the first execute and does nothing in OnUpdate. COMPLETE calls
        /// EndAction on the frame after the success message is hidden.
        /// </summary>
        public enum eSTATE
        {
            NONE,
            INIT,
            INPUT,
            SUCCESS,
            COMPLETE
        }

        public BBParameter<GameObject> InputWaitSound = null;
        public BBParameter<GameObject> InputWaitSoundDC = null;
        public BBParameter<GameObject> InputWaitSoundArcade = null;

        public BBParameter<int> SubtitleIndex = 0;
        public BBParameter<int> SubtitleIndexDC = 0;
        public BBParameter<int> SubtitleIndexArcade = 0;

        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep> Resource = TELRATO.Contents.UI.InGameTutorialUI.eTutorialStep.GUN_FIRE;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep> ResourceDD = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamStep.CLICK;
        public BBParameter<TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep> ResArcade = TELRATO.Contents.UI.InGameTutorialUI.eDaydreamArcadeStep.GUN_FIRE;
        public BBParameter<float> DaydreamIconAngle = 0.0f;
        public BBParameter<float> DisplayTime = 0f;

        /// <summary>
        /// Language index of the message shown after a shot, and the seconds it stays before
        /// completing. Unlike DisplayTime, zero here ends on the first frame with any elapsed time.
        /// </summary>
        public BBParameter<int> SuccessIndex = 0;
        public BBParameter<float> SuccessDisplayTime = 0f;

        private eSTATE              _eCurState      = eSTATE.NONE;
        private float               _fElapsedTime   = 0.0f;
        private User                _user           = null;
        /// <summary>
        /// Ammo count of weapon 0 as seen on the previous frame; a drop below it counts as a shot.
        /// </summary>
        private int                 _preShotCount   = 0;
		protected SoundSource		_curSoundSource = null;
        protected bool _daydream = false;
        
        protected override void OnExecute()
        {
            _eCurState = eSTATE.INIT;
            _fElapsedTime = 0.0f;
            _user = GameManager.Player;

            _daydream = Framework.instance._platform == Framework.Platform.Daydream;
        }

        protected override void OnUpdate()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            switch (_eCurState) {
			    case eSTATE.INIT:       Init();                 break;
                case eSTATE.INPUT:      OnUpdateInput();        break;
                case eSTATE.SUCCESS:    OnUpdateSuccess();      break;
                case eSTATE.COMPLETE:   EndAction();            break;
            }
        }
        /// <summary>
        /// Only the clip is stopped here and the UI is not hidden, so an action stopped during
        /// INPUT leaves the panel as it was.
        /// </summary>
        protected override void OnStop()
        {
			if (_curSoundSource != null && _curSoundSource.isPlaying)
			{
				_curSoundSource.Stop();
				_curSoundSource = null;
			}
        }
        /// <summary>
        /// Takes the starting ammo before entering INPUT, so ammo spent before the instruction
        /// appears does not count. The icon angle passed here is fixed at 0.
        /// </summary>
        private void Init()
        {
            _fElapsedTime = 0.0f;
            _eCurState = eSTATE.INPUT;
            _preShotCount = _user._weaponManager._listWeapon[0].curammocount;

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
            TSingleton<ContentsManager>.instance._tutorialUI.SetImage(Resource.value,ResourceDD.value,ResArcade.value,0f);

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
        }
        /// <summary>
        /// After DisplayTime the instruction hides, but the step keeps waiting for a shot. A shot
        /// is any frame where ammo is below the stored count, for example 30 then 29. Otherwise the
        /// count is refreshed, so a reload from 5 to 30 sets a new baseline without counting as
        /// success.
        /// </summary>
        private void OnUpdateInput()
        {
            _fElapsedTime += Time.deltaTime;
            if(DisplayTime.value != 0f && DisplayTime.value < _fElapsedTime)
            {
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }

            if (_preShotCount > _user._weaponManager._listWeapon[0].curammocount)
            {
                _eCurState = eSTATE.SUCCESS;

                string subtitle = Singleton<TableManager>.instance.language.GetLanguage(SuccessIndex.value);
                TSingleton<ContentsManager>.instance._tutorialUI.Show();
                TSingleton<ContentsManager>.instance._tutorialUI.SetMessage(subtitle);
                TSingleton<ContentsManager>.instance._tutorialUI.Visible(false);
                // The timer restarts here so SuccessDisplayTime is counted from the shot.
                _fElapsedTime = 0.0f;
            }
            else
            {
                _preShotCount = _user._weaponManager._listWeapon[0].curammocount;
            }
        }

        private void OnUpdateSuccess()
        {
            _fElapsedTime += Time.deltaTime;
            // Example: SuccessDisplayTime 2 switches to COMPLETE and hides the UI on the first
            // frame past 2 s; EndAction follows on the next unpaused update.
            if (SuccessDisplayTime.value < _fElapsedTime)
            {
                _eCurState = eSTATE.COMPLETE;
                TSingleton<ContentsManager>.instance._tutorialUI.Hide();
            }
        }
        /// <summary>
        /// Stops a clip that is still playing before starting the new one, and keeps the new handle
        /// for OnStop. A null parameter or an empty value leaves the current clip as it is.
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
