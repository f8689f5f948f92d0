using System.IO;
using System.Reflection;
using LitJson;
using TELRATO.Contents.UI;
using TELRATO.Input;
using TELRATO.Input.Device;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TELRATO.Tests.Screens;

namespace TELRATO.Tests
{
    // the lobby's option screens change OptionMgr, which saves GameOptionSaveData.json; the change is
    // applied (mixer, language, input device) and a new start reads it back.
    public class OptionsTest : GameTest
    {
        ContentsManager _contents { get { return TSingleton<ContentsManager>.instance; } }

        readonly SystemLanguage _systemLanguage = Application.systemLanguage;

        public OptionsTest()
        {
            // A first start takes the system language: English unless a test says otherwise.
            Application.systemLanguage = SystemLanguage.English;
        }

        public override void Dispose()
        {
            Application.systemLanguage = _systemLanguage;
            base.Dispose();
        }

        string OptionPath { get { return Path.Combine(DataPath, "GameOptionSaveData.json"); } }

        JsonData Saved { get { return JsonMapper.ToObject(File.ReadAllText(OptionPath)); } }

        // The start as the player runs it, up to the lobby menu.
        static void Start()
        {
            LobbyNavigationTest.StartToLobby();
        }

        // A new run: every object goes (the audio mixer with the volumes set on it too), the files stay.
        static void Restart()
        {
            foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                Object.DestroyImmediate(o);
            foreach (var o in Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Audio.AudioMixer)))
                Object.DestroyImmediate(o);
            Start();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.RunFrame();
        }

        static string InKorean(EStrIndex index)
        {
            Language table = new Language();
            table.CreateTable();
            table.LoadLanguage(ELanguage.Korean);
            return table.GetLanguage(index);
        }

        [Fact]
        public void VolumeLanguageAndControlChosenOnTheOptionScreensAreSavedAndAppliedAgainOnANewStart()
        {
            int logged = Debug.lines.Count;
            Start();

            _contents._optionUI.Show();
            Inspector<Toggle[]>(_contents._optionUI, "_bgm")[2].isOn = true;
            Inspector<Toggle[]>(_contents._optionUI, "_sound")[5].isOn = true;
            Assert.Equal(-12f, SoundManager.instance.GetVolume(EAudioGroup.Music));
            Assert.Equal(0f, SoundManager.instance.GetVolume(EAudioGroup.Sound));

            Inspector<Button>(_contents._optionUI, "_simulationBtn").onClick.Invoke();
            Inspector<Button>(_contents._controlPopupUI, "_SelectBtn").onClick.Invoke();
            Assert.Equal(EType.Daydream, InputManager.instance.GetCurrentType());
            Assert.True(_contents._optionUI.IsVisible());
            // The control help follows the device: the simulation pages.
            Inspector<Button>(_contents._optionUI, "_controlBtn").onClick.Invoke();
            Assert.True(Inspector<Toggle>(_contents._optionControlUI, "_simulationToggle").isOn);
            Assert.Equal("1 / 3", Inspector<Text>(_contents._optionControlUI, "_pageText").text);
            _contents._optionControlUI.OnBack();

            Inspector<Button>(_contents._optionUI, "_languageBtn").onClick.Invoke();
            Inspector<ToggleCustom>(_contents._optionLanguageUI, "_koreaBtn").isOn = true;
            string english = Inspector<Text>(_contents._messageBoxUI, "_descText").text;
            Inspector<Button>(_contents._messageBoxUI, "_yes").onClick.Invoke();
            Frames(300);
            Assert.Equal(1, (int)Saved["LanguageIndex"]);
            // The lobby is built again in the new language and reopens the language screen.
            Assert.True(_contents._optionLanguageUI.IsVisible());

            Restart();

            Assert.Equal(40, OptionMgr.instance.MusicVolume);
            Assert.Equal(100, OptionMgr.instance.SoundVolume);
            Assert.Equal(1, OptionMgr.instance.LanguageIndex);
            Assert.Equal(-12f, SoundManager.instance.GetVolume(EAudioGroup.Music));
            Assert.Equal(EType.Daydream, InputManager.instance.GetCurrentType());
            _contents._optionUI.Show();
            Assert.True(Inspector<Toggle[]>(_contents._optionUI, "_bgm")[2].isOn);
            Assert.True(Inspector<Toggle[]>(_contents._optionUI, "_sound")[5].isOn);
            // The language popup now asks in Korean.
            Inspector<Button>(_contents._optionUI, "_languageBtn").onClick.Invoke();
            Assert.True(Inspector<ToggleCustom>(_contents._optionLanguageUI, "_koreaBtn").isOn);
            Inspector<ToggleCustom>(_contents._optionLanguageUI, "_englishBtn").isOn = true;
            string korean = Inspector<Text>(_contents._messageBoxUI, "_descText").text;
            Assert.NotEqual(english, korean);
            Assert.Equal(InKorean(EStrIndex.Popup_ChangeLanguage), korean);
            Assert.DoesNotContain(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Exception"));
        }

        // Volume steps: the screen's step i is i * 20 percent; 0 percent is silence (-80 dB), 1..100 map onto -20..0 dB,
        // and a volume under one step still shows as step 1. The start applies both saved volumes before the options open.
        [Fact]
        public void VolumeStepsMapOntoTheMixerAndASmallVolumeShowsAsTheFirstStep()
        {
            File.WriteAllText(OptionPath, "{ \"MusicVolume\": 10, \"MusicVolumeMax\": 100, \"SoundVolume\": 0, \"SoundVolumeMax\": 100, \"LanguageIndex\": 2 }");
            Start();

            Assert.Equal(-18f, SoundManager.instance.GetVolume(EAudioGroup.Music));
            Assert.Equal(-80f, SoundManager.instance.GetVolume(EAudioGroup.Sound));
            _contents._optionUI.Show();
            Toggle[] bgm = Inspector<Toggle[]>(_contents._optionUI, "_bgm");
            Assert.True(bgm[1].isOn);
            Assert.True(Inspector<Toggle[]>(_contents._optionUI, "_sound")[0].isOn);

            bgm[0].isOn = true;
            Assert.Equal(-80f, SoundManager.instance.GetVolume(EAudioGroup.Music));
            Assert.Equal(0, (int)Saved["MusicVolume"]);
            bgm[3].isOn = true;
            // The steps are one group: the old step goes out.
            Assert.False(bgm[0].isOn);
            Assert.Equal(-8f, SoundManager.instance.GetVolume(EAudioGroup.Music));
            Assert.Equal(60, (int)Saved["MusicVolume"]);
        }

        // A saved volume past its maximum is not clamped (only the sensitivities are): it is applied above 0 dB, and
        // the option screen has no step for it, so its Show stops at the out-of-range toggle.
        [Fact]
        public void ASavedVolumePastItsRangeIsAppliedUnclampedAndTheOptionScreenHasNoStepForIt()
        {
            File.WriteAllText(OptionPath, "{ \"MusicVolume\": 130, \"MusicVolumeMax\": 100, \"SoundVolume\": 80, \"HorizontalSensitivity\": 9, \"VerticalSensitivity\": 0, \"LanguageIndex\": 2 }");
            Start();

            Assert.Equal(130, OptionMgr.instance.MusicVolume);
            Assert.Equal(5, OptionMgr.instance.HorizontalSensitivity);
            Assert.Equal(1, OptionMgr.instance.VerticalSensitivity);
            Assert.Equal(6f, SoundManager.instance.GetVolume(EAudioGroup.Music), 3);
            Assert.Throws<System.IndexOutOfRangeException>(() => _contents._optionUI.Show());
        }

        // The first start (no file) takes the system language and writes the table's defaults; an unreadable file
        // leaves the defaults and is written over.
        [Fact]
        public void AFirstStartTakesTheSystemLanguageAndAnUnreadableFileFallsBackToTheDefaults()
        {
            Application.systemLanguage = SystemLanguage.Korean;
            Start();
            Assert.Equal(1, (int)Saved["LanguageIndex"]);
            Assert.Equal(80, (int)Saved["MusicVolume"]);
            Assert.Equal(TableManager.instance.language.GetLanguage(EStrIndex.Lobby_Shop), InKorean(EStrIndex.Lobby_Shop));

            File.WriteAllText(OptionPath, "{ \"MusicVolume\": 20, ");
            Restart();

            Assert.Equal(80, OptionMgr.instance.MusicVolume);
            Assert.Equal(2, (int)Saved["LanguageIndex"]);
            Assert.Equal(80, (int)Saved["MusicVolume"]);
        }

        // Picking the language already set asks nothing; answering No keeps the language and puts the highlight back.
        [Fact]
        public void TheCurrentLanguageAsksNothingAndNoKeepsTheLanguage()
        {
            Start();
            _contents._optionLanguageUI.Show();
            ToggleCustom english = Inspector<ToggleCustom>(_contents._optionLanguageUI, "_englishBtn");
            ToggleCustom korea = Inspector<ToggleCustom>(_contents._optionLanguageUI, "_koreaBtn");
            Assert.True(english.isOn);

            english.isOn = false;
            english.isOn = true;
            Assert.False(_contents._messageBoxUI.IsVisible());

            korea.isOn = true;
            Assert.True(_contents._messageBoxUI.IsVisible());
            Inspector<Button>(_contents._messageBoxUI, "_no").onClick.Invoke();
            Frames(300);
            Assert.Equal(2, OptionMgr.instance.LanguageIndex);
            Assert.Equal(2, (int)Saved["LanguageIndex"]);
            Assert.True(english.isOn);
            Assert.False(korea.isOn);
        }
    }
}
