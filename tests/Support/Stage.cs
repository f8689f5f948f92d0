// Test support: the stage scene as the start builds it (camera rig, gunship, GameManager, enemies, whose AI
// is off), on the start's platform (Daydream).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    public static class Stage
    {
        // Starts the game as the first scene does, then loads "Stage_E01_S01" as the start builds it;
        // beforeStage changes the user's data in between.
        public static User Load(System.Action beforeStage = null)
        {
            TSingleton<ContentsManager>.instance.Release();
            // The startup flag is static; a fresh process starts with it clear.
            typeof(Framework).GetField("_startup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++)
                PlayerLoop.RunFrame();
            PlayerStart.RegisterScenes();
            // A stage in play: no pause or shutter left from an earlier scene.
            GameEnviroment.instance.isPauseGame = false;
            GameEnviroment.instance.isShutter = false;
            if (beforeStage != null)
                beforeStage();
            SceneManager.LoadScene("Stage_E01_S01");
            Run(1);
            // The scene's enemies stay out of the fight (their AI off), so a test sees the gunship alone.
            foreach (AIAgent agent in Object.FindObjectsOfType<AIAgent>())
                agent.enabled = false;
            Run(59);
            // The cockpit shutter opens (its clip plays 1 s) and the pause key is let in, as the opening's end does.
            GameManager.Player._cockpitShutter.SetState(CockpitShutter.STATE.OPEN);
            TSingleton<CommandManager>.instance.UIOption(true);
            Run(70);
            // The stage's Enter shows the in-game UI, in VR with its HUD, once the loading screen fades.
            TSingleton<ContentsManager>.instance._vrHudUI.Show();
            return GameManager.Player;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                PlayerLoop.RunFrame();
        }

        // Holds a key for the given frames, then releases it, as the start's "KEY SECONDS" line does.
        public static void Hold(KeyCode key, int frames)
        {
            PlayerStart.Line(key + " " + (frames * PlayerLoop.frameStep).ToString(System.Globalization.CultureInfo.InvariantCulture), 1);
        }

        // An enemy of the non-player unit table, with a collider and a mesh, at a distance along the view's aim.
        public static NonPlayerUnit Enemy(int unitIndex, float distance, float radius = 6f)
        {
            Transform aim = CameraManager._Instance._Camera.transform;
            GameObject go = Inactive("Enemy" + unitIndex);
            go.layer = LayerMask.NameToLayer("UnitEnemy");
            go.transform.position = aim.position + aim.forward * distance;
            go.AddComponent<SphereCollider>().radius = radius;
            go.AddComponent<MeshRenderer>();
            NonPlayerUnit unit = go.AddComponent<NonPlayerUnit>();
            unit.UnitIndex = unitIndex;
            go.SetActive(true);
            return unit;
        }

        static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }
    }
}
