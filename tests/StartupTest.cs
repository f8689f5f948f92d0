using System.IO;
using System.Reflection;
using TELRATO.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // the start as player runs it: vr_sceneinit's Intro starts the Framework (logo, intro screen,
    // "please touch"), OK (Return) goes on to preload, tables and user data, and the Lobby scene shows its menu.
    public class StartupTest : GameTest
    {
        [Fact]
        public void StartGoesFromPleaseTouchToTheLobbyMenuOnReturn()
        {
            // The startup flag is static; a fresh process starts with it clear.
            typeof(Framework).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            PlayerStart.RegisterScenes();
            int logged = Debug.lines.Count;

            SceneManager.LoadScene("vr_sceneinit");
            Run(600);

            ContentsManager contents = TSingleton<ContentsManager>.instance;
            Assert.Equal("vr_sceneinit", SceneManager.GetActiveScene().name);
            Assert.True(contents._introSceneUI.IsVisible());
            Panel_IntroScene intro = Object.FindObjectOfType<Panel_IntroScene>();
            Assert.Equal(TableManager.instance.language.GetLanguage(106002), Desc(intro).text);
            Assert.DoesNotContain("106002", Desc(intro).text);
            Assert.False(Framework.IsStartup());

            UnityEngine.Input.PressKey("Return");
            Run(600);

            Assert.True(Framework.IsStartup());
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.True(IXRENIXSceneManager.instance._currScene is TELRATO.Scene.Lobby lobby && lobby.IsEntered());
            Assert.False(contents._introSceneUI.IsVisible());
            Assert.False(contents._loadingUI.IsVisible());
            Assert.True(contents._tmpLobbyUI.IsVisible());
            Assert.True(contents._navigationMenuUI.IsVisible());
            Assert.True(contents._subMenuUI.IsVisible());
            Assert.NotNull(TableManager.instance.playerUnitTable.GetData(11002001));
            Assert.DoesNotContain(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Exception"));
        }

        // The item log as the game writes it for a user with no item log yet (user and login time, no item lists):
        // the next start reads it and still reaches the lobby.
        [Fact]
        public void StartReadsAnItemLogWithNoItemListsAndReachesTheLobby()
        {
            File.WriteAllText(Path.Combine(DataPath, "Log.json"), "{\"UserID\" : \"\", \"LastLogIn\" : \"12/14/2026 09:00:00\"}");
            typeof(Framework).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            PlayerStart.RegisterScenes();
            int logged = Debug.lines.Count;

            SceneManager.LoadScene("vr_sceneinit");
            Run(600);
            UnityEngine.Input.PressKey("Return");
            Run(600);

            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.DoesNotContain(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Exception"));
        }

        static Text Desc(Panel_IntroScene panel)
        {
            object inspector = typeof(Panel_IntroScene).GetField("_inspactor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            return (Text)inspector.GetType().GetField("_desc").GetValue(inspector);
        }

        static void Run(int frames)
        {
            PlayerStart.Run(frames);
        }
    }
}
