// Test support: the start as player/ runs it: its scene registrations, its line handling and its frames.
using TELRATO.Player;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    static class PlayerStart
    {
        public static void RegisterScenes()
        {
            Program.RegisterScenes();
        }

        // Loads vr_sceneinit and, at "please touch", presses OK (Return): on to the lobby menu.
        public static void ToLobby()
        {
            SceneManager.LoadScene("vr_sceneinit");
            Run(600);
            Line("Return", 600);
        }

        // One line typed to the start (a key, "KEY SECONDS", "click NAME", "look YAW PITCH"), then the frames
        // run after it; returns what the start says of the line, or null.
        public static string Line(string line, int frames = 2)
        {
            string said = Program.Line(line);
            Run(frames);
            return said;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                PlayerLoop.RunFrame();
        }

    }
}
