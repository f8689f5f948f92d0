/*
 * NodeCanvas action task that hides the in-game UI and shows a two-button dialog whose picture,
 * sound and localized texts depend on the current input device. The task keeps running until a
 * button callback stores 1 or 2 in SaveReturnValueAs and sets _bEnd; the next OnUpdate then ends
 * the task, hides the dialog and shows the in-game UI again.
 */
using TELRATO.Input.Device;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO {
    [Category("★ TELRATO Tutorial")]
    public class ShowDialogWindow : ActionTask {
        /// <summary>
        /// Each kind of content comes in three sets, chosen in OnExecute: Daydream uses the
        /// Simulation set, Daydream_v2 the Arcade set, and any other input type the plain or
        /// GamePad set.
        /// </summary>
        public BBParameter<Sprite>   ResourceImage;
        public BBParameter<Sprite>   ResourceDaydreamSimulation;
        public BBParameter<Sprite>   ResourceDaydreamArcade;
        public BBParameter<GameObject>   Sound;
        public BBParameter<GameObject>   SoundDaydreamSimulation;
        public BBParameter<GameObject>   SoundDaydreamArcade;
        public BBParameter<int> SubtitleIndexGamePad = 0;
        public BBParameter<int> SubtitleIndexDaydreamSimulation = 0;
        public BBParameter<int> SubtitleIndexDaydreamArcade = 0;
        /// <summary>
        /// Subtitle values are indices into the language table, looked up through GetLanguage when
        /// the dialog opens.
        /// </summary>
        public BBParameter<int> Button1SubtitleIndexGamePad = 0;
        public BBParameter<int> Button1SubtitleIndexDaydreamSimulation = 0;
        public BBParameter<int> Button1SubtitleIndexDaydreamArcade = 0;
        public BBParameter<int> Button2SubtitleIndexGamePad = 0;
        public BBParameter<int> Button2SubtitleIndexDaydreamSimulation = 0;
        public BBParameter<int> Button2SubtitleIndexDaydreamArcade = 0;
        public BBParameter<int> SaveReturnValueAs = 0;

        bool _bEnd;

        protected override void OnExecute() {
            // Cleared on each run so a press from an earlier run cannot end this one at its first
            // update.
            _bEnd = false;

            TSingleton<ContentsManager>.instance._inGameUI.Hide();

            var windows = TSingleton<ContentsManager>.instance._dialogPopupUI;
            windows.Show();
            // Registers the callbacks before filling the content; only they set _bEnd, so without
            // a press the task never finishes.
            windows.CallbackButton01(CallbackButton01);
            windows.CallbackButton02(CallbackButton02);

            switch (InputManager.instance.GetCurrentType()) {
                case EType.Daydream : {
                    // The sound is optional: an unset parameter skips playback, and a set one is
                    // played by its GameObject's name on the Player audio group.
                    if (false == SoundDaydreamSimulation.isNull) {
                        Singleton<SoundManager>.instance.Play(SoundDaydreamSimulation.value.name, EAudioGroup.Player, false, true);
                    }
                    windows.SetSprite(ResourceDaydreamSimulation.value);
                    windows.SetText(Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndexDaydreamSimulation.value));
                    windows.SetButton01Text(Singleton<TableManager>.instance.language.GetLanguage(Button1SubtitleIndexDaydreamSimulation.value));
                    windows.SetButton02Text(Singleton<TableManager>.instance.language.GetLanguage(Button2SubtitleIndexDaydreamSimulation.value));
                }
                break;
                case EType.Daydream_v2 : {
                    if (false == SoundDaydreamArcade.isNull) {
                        Singleton<SoundManager>.instance.Play(SoundDaydreamArcade.value.name, EAudioGroup.Player, false, true);
                    }
                    windows.SetSprite(ResourceDaydreamArcade.value);
                    windows.SetText(Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndexDaydreamArcade.value));
                    windows.SetButton01Text(Singleton<TableManager>.instance.language.GetLanguage(Button1SubtitleIndexDaydreamArcade.value));
                    windows.SetButton02Text(Singleton<TableManager>.instance.language.GetLanguage(Button2SubtitleIndexDaydreamArcade.value));
                }
                break;
                default : {
                    if (false == Sound.isNull) {
                        Singleton<SoundManager>.instance.Play(Sound.value.name, EAudioGroup.Player, false, true);
                    }
                    windows.SetSprite(ResourceImage.value);
                    windows.SetText(Singleton<TableManager>.instance.language.GetLanguage(SubtitleIndexGamePad.value));
                    windows.SetButton01Text(Singleton<TableManager>.instance.language.GetLanguage(Button1SubtitleIndexGamePad.value));
                    windows.SetButton02Text(Singleton<TableManager>.instance.language.GetLanguage(Button2SubtitleIndexGamePad.value));
                }
                break;
            }
        }

        protected override void OnUpdate() {
            if (true == _bEnd) {
                // EndAction comes first; the dialog is hidden and the in-game UI shown in the same
                // update.
                EndAction();

                TSingleton<ContentsManager>.instance._dialogPopupUI.Hide();
                TSingleton<ContentsManager>.instance._inGameUI.Show();
            }
        }

        void CallbackButton01() {
            // Only flags the end; the UI switches back in OnUpdate on the task's next tick.
            SaveReturnValueAs.value = 1;
            _bEnd = true;
        }

        void CallbackButton02() {
            SaveReturnValueAs.value = 2;
            _bEnd = true;
        }
    }
}
