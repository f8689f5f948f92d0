// Test support for the lobby's shop and hangar jobs: the start up to the lobby with the full game bought.
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using Welmeza.Billing;

namespace TELRATO.Tests
{
    // A test of the lobby's shop or hangar: the start up to the lobby menu with the full game owned, and the game's screens.
    public abstract class LobbyTest : GameTest
    {
        protected readonly ContentsManager _contents;

        protected LobbyTest()
        {
            Lobby.Start();
            _contents = TSingleton<ContentsManager>.instance;
        }

        public override void Dispose()
        {
            Lobby.Stop();
            base.Dispose();
        }
    }

    static class Lobby
    {
        // The start as player runs it, up to the lobby menu, with the full game owned.
        public static void Start()
        {
            DradevoInAppManager.SetBought("product_2");
            // A fresh process: new screens (they keep their built lists) and the startup flag clear.
            TSingleton<ContentsManager>.instance.Release();
            // The startup flag is static; a fresh process starts with it clear.
            typeof(Framework).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            PlayerStart.RegisterScenes();
            PlayerStart.ToLobby();
        }

        public static void Run(int frames)
        {
            PlayerStart.Run(frames);
        }

        public static void Stop()
        {
            DradevoInAppManager.SetBought("product_2", false);
        }

        public static IEnumerable<JsonData> Rows(JsonData list)
        {
            for (int i = 0; i < list.Count; i++)
                yield return list[i];
        }

    }
}
