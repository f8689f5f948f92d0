// Test support: a stage scene as the game's stage scenes carry it (camera rig, gunship, GameManager),
// on the start's platform (Daydream).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    public static class Stage
    {
        // Starts the game as the first scene does, then loads "Stage_E01_S01" built as its scene is;
        // beforeStage changes the user's data in between.
        public static User Load(System.Action beforeStage = null)
        {
            TSingleton<ContentsManager>.instance.Release();
            // The startup flag is static; a fresh process starts with it clear.
            typeof(Framework).GetField("_startup", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++)
                PlayerLoop.RunFrame();


            SceneManager.Register("Stage_E01_S01", () =>
            {
                CameraManager cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
                cameras._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
                cameras._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
                cameras._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
                cameras._CameraVR.TrackingSpace = new GameObject("TrackingSpace").transform;
                cameras._CameraVR.TrackingSpace.SetParent(cameras._CameraVR.transform, false);
                cameras._Camera = new GameObject("Camera").AddComponent<Camera>();

                // The gunship is on the "Player" layer with its hull's sphere collider.
                GameObject gunship = new GameObject("Gunship");
                gunship.layer = LayerMask.NameToLayer("Player");
                gunship.AddComponent<SphereCollider>().radius = 7f;
                gunship.AddComponent<WeaponManager>();
                new GameObject("Stage_E01_S01").AddComponent<GameManager>();
                // The scene's gunship is set in its inspector as the player's.
                GameObject.Find("Gunship").AddComponent<User>()._controlType = EUnitControlType.ePlayerControl;
            });
            // A stage in play: no pause or shutter left from an earlier scene.
            GameEnviroment.instance.isPauseGame = false;
            GameEnviroment.instance.isShutter = false;
            if (beforeStage != null)
                beforeStage();
            SceneManager.LoadScene("Stage_E01_S01");
            Run(60);
            // The stage's Enter shows the in-game UI, in VR with its HUD, once the loading screen fades.
            TSingleton<ContentsManager>.instance._vrHudUI.Show();
            return GameManager.Player;
        }

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                PlayerLoop.RunFrame();
        }

        // Holds a key for the given frames, then releases it.
        public static void Hold(KeyCode key, int frames)
        {
            UnityEngine.Input.SetKey(key, true);
            Run(frames);
            UnityEngine.Input.SetKey(key, false);
            Run(1);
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
