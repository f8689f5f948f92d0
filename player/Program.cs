// The start: does Unity's part and no more. It registers, for each scene name the game loads, the
// scene script that scene carries, loads the first scene, runs frames, turns each line of standard
// input into one press of a key or button, and ends at Application.Quit or at the end of input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Player
{
    public static class Program
    {
        // Frames run before the first line is read, and after each line (60 frames = 1 s).
        const int FramesPerLine = 600;

        public static int Main(string[] args)
        {
            RegisterScenes();
            StartServers();
            SceneManager.LoadScene("vr_sceneinit");
            Run(FramesPerLine);

            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (!UnityEngine.Input.PressKey(line))
                    UnityEngine.Input.PressButton(line);
                Run(FramesPerLine);
            }

            Console.WriteLine("[player] scene: " + SceneManager.GetActiveScene().name);
            return 0;
        }

        // The game-server and log-server stand-in on 127.0.0.1; the server settings (and the publisher's zone address) point at it unless already set.
        static void StartServers()
        {
            string address = "http://127.0.0.1:" + GameServer.Server.Start(0);
            foreach (string setting in new[] { "TELRATO_GAME_SERVER", "TELRATO_LOG_SERVER" })
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(setting)))
                    Environment.SetEnvironmentVariable(setting, address);
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TELRATO_ZONE_URL")))
                Environment.SetEnvironmentVariable("TELRATO_ZONE_URL", address + "/gbranch/branch/getzone");
        }

        static void Run(int frames)
        {
            for (int i = 0; i < frames && !Application.quitRequested; i++)
                PlayerLoop.RunFrame();
        }

        // Each scene name the code loads, with the scene script that scene carries and the scene type set on it.
        public static void RegisterScenes()
        {
            SceneManager.Register("vr_sceneinit", () => Carry<TELRATO.Scene.Intro>("vr_sceneinit", TELRATO.Scene.EType.Intro));
            SceneManager.Register("Lobby", () => Carry<TELRATO.Scene.Lobby>("Lobby", TELRATO.Scene.EType.Lobby));
            SceneManager.Register("scene_empty", () => { });
            SceneManager.Register("Stage_E01_S01", () => Carry<GameManager>("Stage_E01_S01", TELRATO.Scene.EType.CampaignPlay));
            SceneManager.Register("Stage_E01_S02", () => Carry<GameManager>("Stage_E01_S02", TELRATO.Scene.EType.CampaignPlay));
            SceneManager.Register("Cutscene_E01_S02", () => Carry<TELRATO.Scene.CutScene>("Cutscene_E01_S02", TELRATO.Scene.EType.Cutscene));
        }

        // The scene object with its script, whose serialized scene type is set before Awake, as a scene file holds it.
        static void Carry<T>(string name, TELRATO.Scene.EType sceneType) where T : Component
        {
            GameObject sceneObject = new GameObject(name);
            sceneObject.SetActive(false);
            JsonUtility.FromJsonOverwrite("{\"_sceneType\":" + (int)sceneType + "}", sceneObject.AddComponent<T>());
            sceneObject.SetActive(true);
        }
    }
}
