// Test support: the start as player/ runs it, with the Lobby scene's own gunship model manager (an
// environment object the start does not build).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    static class PlayerStart
    {
        // The scenes the start registers up to the lobby; the lobby scene's environment holds the
        // gunship model manager the lobby menu sets its background on.
        public static void RegisterScenes()
        {
            SceneManager.Register("vr_sceneinit", () => Carry<TELRATO.Scene.Intro>("vr_sceneinit", TELRATO.Scene.EType.Intro));
            SceneManager.Register("scene_empty", () => { });
            SceneManager.Register("Lobby", () =>
            {
                Carry<TELRATO.Scene.Lobby>("Lobby", TELRATO.Scene.EType.Lobby);
                new GameObject("GunshipModelManager").AddComponent<GunshipModelManager>();
            });
        }

        // Loads vr_sceneinit and, at "please touch", presses OK (Return): on to the lobby menu.
        public static void ToLobby()
        {
            SceneManager.LoadScene("vr_sceneinit");
            Run(600);
            UnityEngine.Input.PressKey("Return");
            Run(600);
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                PlayerLoop.RunFrame();
        }

        // As player registers a scene: its scene script, with the serialized scene type set before Awake.
        public static void Carry<T>(string name, TELRATO.Scene.EType sceneType) where T : Component
        {
            GameObject sceneObject = new GameObject(name);
            sceneObject.SetActive(false);
            JsonUtility.FromJsonOverwrite("{\"_sceneType\":" + (int)sceneType + "}", sceneObject.AddComponent<T>());
            sceneObject.SetActive(true);
        }
    }
}
