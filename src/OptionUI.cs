/*
 * Options panel for sound, music, vibration and resolution. Initialize copies ranges and current
 * values from OptionMgr into the sliders and the toggle group. Update then sends slider values to
 * SoundManager.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class OptionUI : SlidePanel
    {
        public Slider Sound;
        public Slider BGM;
        public ToggleGroup Vibration;

        /// <summary>
        /// Values captured in Initialize. Update compares against these, so SetVolumePer is called
        /// every frame while a slider differs from its starting value.
        /// </summary>
        public float SoundValue;
        public float BGMValue;

        public override void Initialize()
        {
            Sound.minValue = Singleton<OptionMgr>.instance.SoundVolumeMin;
            Sound.maxValue = Singleton<OptionMgr>.instance.SoundVolumeMax;
            SoundValue = Singleton<OptionMgr>.instance.SoundVolume;
            Sound.value = SoundValue;

            BGM.minValue = Singleton<OptionMgr>.instance.MusicVolumeMin;
            BGM.maxValue = Singleton<OptionMgr>.instance.MusicVolumeMax;
            BGMValue = Singleton<OptionMgr>.instance.MusicVolume;
            BGM.value = BGMValue;

            // Vibration on selects toggle 1, matching OnVibrate, which treats index 1 as on.
            int vibrationValue = (Singleton<OptionMgr>.instance.Vibrate) ? 1 : 0;
            ToggleGroupOn(Vibration, vibrationValue);
        }

        /// <summary>
        /// Turns on the toggle at the given child index and ignores an index past the child count.
        /// </summary>
        void ToggleGroupOn(ToggleGroup group, int index)
        {
            var list = group.GetComponentsInChildren<Toggle>();
            if (index < list.Length)
            {
                if (null != list[index])
                {
                    list[index].isOn = true;
                }
            }
        }

        void Update()
        {
            if (null != Sound && Sound.value != SoundValue)
            {
                Singleton<SoundManager>.instance.SetVolumePer(EAudioGroup.Sound, Sound.value);
            }
            if (null != BGM && BGM.value != BGMValue)
            {
                Singleton<SoundManager>.instance.SetVolumePer(EAudioGroup.Music, BGM.value);
            }
        }

        /// <summary>
        /// Index 1 means on and any other index means off. OptionMgr and GameManager are written
        /// only when GameManager's value changes.
        /// </summary>
        public void OnVibrate(int index)
        {
            bool bVibrate = (index == 1) ? true : false;
            if (GameManager.instance.Vibrate == bVibrate)
            {
                return;
            }
            Singleton<OptionMgr>.instance.Vibrate = bVibrate;
            GameManager.instance.Vibrate = bVibrate;
        }

        public void OnResolution(int index)
        {
            Singleton<OptionMgr>.instance.SetResolutionByIndex(index);
        }
    }
}
