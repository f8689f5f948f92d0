using TELRATO.Input;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TELRATO.Tests.Screens;

namespace TELRATO.Tests
{
    // in a stage the pause key (O, the Option command) opens PauseMainUI; general changes the volume and the
    // device, Back returns to the menu, the option key resumes through the shutter, exit goes back to the lobby.
    public class PauseTest : GameTest
    {
        [Fact]
        public void PauseKeyOpensTheMenuSettingsChangeResumeAndExitToLobby()
        {
            ContentsManager c = EnterStage();
            Assert.Equal(Input.Device.EType.Daydream_v2, InputManager.instance.GetCurrentType());

            // On the arcade device (Daydream_v2) the pause key is held two seconds.
            PlayerStart.Line("O 1", 1);
            Assert.False(c._pauseMainUI.IsVisible());
            PlayerStart.Line("O 2.2", 1);
            Assert.True(c._pauseMainUI.IsVisible());
            Assert.True(GameEnviroment.instance.isPauseGame);
            PlayerStart.Run(60);

            // Control: the description's pages turn, Back returns to the menu.
            PlayerStart.Line("click _controlBtn");
            Assert.True(c._controlDescUI.IsVisible());
            Text page = Inspector<Text>(c._controlDescUI, "_PageText");
            Assert.Equal("1/2", page.text);
            PlayerStart.Line("click _nextBtn");
            Assert.Equal("2/2", page.text);
            PlayerStart.Line("Backspace");
            Assert.False(c._controlDescUI.IsVisible());
            Assert.True(c._pauseMainUI.IsVisible());
            PlayerStart.Run(60);

            // General: the music volume toggle for 40, then the simulation device; OK closes its notice, Back returns to the menu.
            PlayerStart.Line("click _generalBtn");
            Assert.True(c._pauseGeneralUI.IsVisible());
            Assert.False(c._pauseMainUI.IsVisible());
            Inspector<Toggle[]>(c._pauseGeneralUI, "_bgm")[2].isOn = true;
            Assert.Equal(40, OptionMgr.instance.MusicVolume);
            PlayerStart.Line("click _simulationBtn");
            Assert.Equal(Input.Device.EType.Daydream, InputManager.instance.GetCurrentType());
            Assert.True(Inspector<GameObject>(c._pauseGeneralUI, "_popup").activeSelf);
            PlayerStart.Line("Return");
            Assert.False(Inspector<GameObject>(c._pauseGeneralUI, "_popup").activeSelf);
            PlayerStart.Line("Backspace");
            Assert.False(c._pauseGeneralUI.IsVisible());
            Assert.True(c._pauseMainUI.IsVisible());

            // Resume: on the simulation device the pause key acts on press; the shutter counts down after OK.
            PlayerStart.Line("O");
            Assert.False(c._pauseMainUI.IsVisible());
            Assert.True(c._shutterUI.IsVisible());
            Assert.True(GameEnviroment.instance.isPauseGame);
            PlayerStart.Line("Return");
            PlayerStart.Run(200);
            Assert.False(c._shutterUI.IsVisible());
            Assert.False(GameEnviroment.instance.isPauseGame);

            // Pause again, exit, confirm: the loading screen covers and the lobby comes back.
            PlayerStart.Line("O");
            Assert.True(c._pauseMainUI.IsVisible());
            PlayerStart.Run(60);
            PlayerStart.Line("click _exitBtn");
            PlayerStart.Run(60);
            PlayerStart.Line("click _exitYesBtn");
            Assert.True(c._loadingUI.IsVisible() || c._fadeUI.IsVisible());
            PlayerStart.Run(900);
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
            PlayerStart.Line("O 2.2", 1);
            PlayerStart.Run(60);
            PlayerStart.Line("Backspace");
            Assert.False(c._pauseMainUI.IsVisible());
            Assert.True(c._shutterUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.False(c._shutterUI.IsVisible());

            InputManager.instance.SetInputDevice(Input.Device.EType.Daydream);
            PlayerStart.Line("O");
            Assert.True(c._pauseMainUI.IsVisible());
            PlayerStart.Run(60);
            PlayerStart.Line("Backspace");
            Assert.True(c._pauseMainUI.IsVisible());
            PlayerStart.Line("click _generalBtn");
            PlayerStart.Line("Backspace");
            Assert.False(c._pauseGeneralUI.IsVisible());
            Assert.True(c._pauseMainUI.IsVisible());
        }

        // From the lobby the start reaches, stage 1-1 as the mission start enters it: the loading screen, then the
        // scene switcher's CampaignPlay state loads the stage scene (as the start builds it)
        // and enters it; the shutter's Back (arcade device) and the opening clips hand control over.
        static ContentsManager EnterStage()
        {
            ContentsManager c = LobbyNavigationTest.StartToLobby();
            CampaignManager.instance.episode = 1;
            CampaignManager.instance.stage = 1;
            CampaignManager.instance.SetEpisodeStageDifficulty();
            c._loadingUI.ShowEffect(() => IXRENIXSceneManager.instance.ChangeScene(TELRATO.Scene.EType.CampaignPlay, true, null), true);
            PlayerStart.Run(900);
            Assert.Equal("Stage_E01_S01", SceneManager.GetActiveScene().name);
            Assert.True(c._shutterUI.IsVisible());
            PlayerStart.Line("Backspace", 300);
            Assert.False(GameEnviroment.instance.isPauseGame);
            return c;
        }
    }
}
