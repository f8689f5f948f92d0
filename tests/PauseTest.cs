using System.Reflection;
using TELRATO.Input;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TELRATO.Tests.Screens;

namespace TELRATO.Tests
{
    // J15: in a stage the pause key (O, the Option command) opens PauseMainUI; general changes the volume and the
    // device, Back returns to the menu, the option key resumes through the shutter, exit goes back to the lobby.
    public class PauseTest : GameTest
    {
        [Fact]
        public void PauseKeyOpensTheMenuSettingsChangeResumeAndExitToLobby()
        {
            ContentsManager c = EnterStage();
            Assert.Equal(Input.Device.EType.Daydream_v2, InputManager.instance.GetCurrentType());

            // On the arcade device (Daydream_v2) the pause key is held two seconds.
            HoldKey(KeyCode.O, 60);
            Assert.False(c._pauseMainUI.IsVisible());
            HoldKey(KeyCode.O, 130);
            Assert.True(c._pauseMainUI.IsVisible());
            Assert.True(GameEnviroment.instance.isPauseGame);
            LobbyNavigationTest.Run(60);

            // General: the music volume toggle for 40, then the simulation device; OK closes its notice, Back returns to the menu.
            Click(c._pauseMainUI, "_generalBtn");
            Assert.True(c._pauseGeneralUI.IsVisible());
            Assert.False(c._pauseMainUI.IsVisible());
            Inspector<Toggle[]>(c._pauseGeneralUI, "_bgm")[2].isOn = true;
            Assert.Equal(40, OptionMgr.instance.MusicVolume);
            Click(c._pauseGeneralUI, "_simulationBtn");
            Assert.Equal(Input.Device.EType.Daydream, InputManager.instance.GetCurrentType());
            Assert.True(Inspector<GameObject>(c._pauseGeneralUI, "_popup").activeSelf);
            LobbyNavigationTest.Key("Return");
            Assert.False(Inspector<GameObject>(c._pauseGeneralUI, "_popup").activeSelf);
            LobbyNavigationTest.Key("Backspace");
            Assert.False(c._pauseGeneralUI.IsVisible());
            Assert.True(c._pauseMainUI.IsVisible());

            // Resume: on the simulation device the pause key acts on press; the shutter counts down after OK.
            LobbyNavigationTest.Key("O");
            Assert.False(c._pauseMainUI.IsVisible());
            Assert.True(c._shutterUI.IsVisible());
            Assert.True(GameEnviroment.instance.isPauseGame);
            LobbyNavigationTest.Key("Return");
            LobbyNavigationTest.Run(200);
            Assert.False(c._shutterUI.IsVisible());
            Assert.False(GameEnviroment.instance.isPauseGame);

            // Pause again, exit, confirm: the loading screen covers and the lobby comes back.
            LobbyNavigationTest.Key("O");
            Assert.True(c._pauseMainUI.IsVisible());
            LobbyNavigationTest.Run(60);
            Click(c._pauseMainUI, "_exitBtn");
            LobbyNavigationTest.Run(60);
            Click(c._pauseMainUI, "_exitYesBtn");
            Assert.True(c._loadingUI.IsVisible() || c._fadeUI.IsVisible());
            LobbyNavigationTest.Run(900);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.True(c._tmpLobbyUI.IsVisible());
            Assert.False(c._pauseMainUI.IsVisible());
            Assert.Equal(40, OptionMgr.instance.MusicVolume);
        }

        // In a stage Back acts only as the controller allows: on the arcade device it closes the pause menu to the
        // shutter, on the simulation device the pause menu ignores it; the general screen closes on either.
        [Fact]
        public void BackInAStageClosesThePauseMenuOnlyOnTheArcadeDevice()
        {
            ContentsManager c = EnterStage();
            HoldKey(KeyCode.O, 130);
            LobbyNavigationTest.Run(60);
            LobbyNavigationTest.Key("Backspace");
            Assert.False(c._pauseMainUI.IsVisible());
            Assert.True(c._shutterUI.IsVisible());
            LobbyNavigationTest.Key("Backspace");
            Assert.False(c._shutterUI.IsVisible());

            InputManager.instance.SetInputDevice(Input.Device.EType.Daydream);
            LobbyNavigationTest.Key("O");
            Assert.True(c._pauseMainUI.IsVisible());
            LobbyNavigationTest.Run(60);
            LobbyNavigationTest.Key("Backspace");
            Assert.True(c._pauseMainUI.IsVisible());
            Click(c._pauseMainUI, "_generalBtn");
            LobbyNavigationTest.Key("Backspace");
            Assert.False(c._pauseGeneralUI.IsVisible());
            Assert.True(c._pauseMainUI.IsVisible());
        }

        // From the lobby the start reaches, stage 1-1 as the mission start enters it: the loading screen, then the
        // scene switcher's CampaignPlay state loads the stage scene (built as Stage builds it, with its scene type)
        // and enters it; the shutter's Back (arcade device) and the opening clip's end event hand control over.
        static ContentsManager EnterStage()
        {
            ContentsManager c = LobbyNavigationTest.StartToLobby();
            SceneManager.Register("Stage_E01_S01", () => Campaign.BuildStage("Stage_E01_S01"));
            CampaignManager.instance.episode = 1;
            CampaignManager.instance.stage = 1;
            CampaignManager.instance.SetEpisodeStageDifficulty();
            c._loadingUI.ShowEffect(() => IXRENIXSceneManager.instance.ChangeScene(TELRATO.Scene.EType.CampaignPlay, true, null), true);
            LobbyNavigationTest.Run(900);
            Assert.Equal("Stage_E01_S01", SceneManager.GetActiveScene().name);
            Assert.True(c._shutterUI.IsVisible());
            LobbyNavigationTest.Key("Backspace");
            Panel_StartDirecting directing = Object.FindObjectOfType<Panel_StartDirecting>();
            ((AnimationEventer)typeof(Panel_StartDirecting).GetField("_animationEventer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(directing)).SetEndEvent();
            LobbyNavigationTest.Run(2);
            // The cockpit shutter's opening clip (a cockpit model part the test stage has not) shows the mission list in its event.
            c._missionUI.Show();
            Assert.False(GameEnviroment.instance.isPauseGame);
            return c;
        }

        static void HoldKey(KeyCode key, int frames)
        {
            UnityEngine.Input.SetKey(key, true);
            LobbyNavigationTest.Run(frames);
            UnityEngine.Input.SetKey(key, false);
            LobbyNavigationTest.Run(1);
        }

        // A button of a screen's panel, as the pointer clicks it.
        static void Click(object screen, string button)
        {
            UnityEngine.EventSystems.ExecuteEvents.Execute(Inspector<Button>(screen, button).gameObject, new UnityEngine.EventSystems.PointerEventData(null), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);
            LobbyNavigationTest.Run(2);
        }

    }
}
