// Test support: a stage scene reached through the start, with the camera rig, the gunship and the GameManager.
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    public static class Stage
    {
        public static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // The platform the start set (Framework's data: Daydream).
        public static Framework.Platform Platform;

        // Runs the stage as the Mobile platform (the VR gunship rig is not built here); callers restore
        // Framework.instance._platform to Platform.
        public static User Load(Vector3 gunshipPos)
        {
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++) PlayerLoop.RunFrame();
            Platform = Framework.instance._platform;
            // As the start sets it; a UIManager made again after another test's clean-up starts in Mobile mode.
            UIManager.instance.SetPlatformType(Platform);
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            Framework.instance._platform = Framework.Platform.Mobile;
            // A stage another test ended (its result screen) leaves the game paused.
            TSingleton<GameEnviroment>.instance.isPauseGame = false;
            SceneManager.Register("Stage_E01_S01", () =>
            {
                var cm = new GameObject("CameraManager").AddComponent<CameraManager>();
                cm._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
                cm._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
                cm._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cm._Camera = cam.AddComponent<Camera>();
                var g = Inactive("Gunship");
                g.transform.position = gunshipPos;
                g.AddComponent<SphereCollider>().radius = 5;
                g.AddComponent<WeaponManager>();
                new GameObject("Stage_E01_S01").AddComponent<GameManager>();
                g.AddComponent<User>().UnitIndex = 11002001;
                g.SetActive(true);
            });
            SceneManager.LoadScene("Stage_E01_S01");
            PlayerLoop.RunFrames(60);
            return GameManager.Player;
        }
    }
}
