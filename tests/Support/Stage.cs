// Test support: a stage scene as the game's stage scenes carry it (camera rig, gunship, GameManager),
// with the few art pieces the flight and weapon code looks up (weapon sockets, the in-game HUD).
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.Tests
{
    public static class Stage
    {
        // Starts the game as the first scene does, then loads "Stage_E01_S01" built as its scene is.
        public static User Load()
        {
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++)
                PlayerLoop.RunFrame();
            // Objects of an earlier test are gone; the input updater is made again.
            TELRATO.Input.InputManager.instance.Initialize();

            BuildHud();

            SceneManager.Register("Stage_E01_S01", () =>
            {
                CameraManager cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
                cameras._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
                cameras._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
                cameras._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
                cameras._CameraVR.TrackingSpace = new GameObject("TrackingSpace").transform;
                cameras._CameraVR.TrackingSpace.SetParent(cameras._CameraVR.transform, false);
                GameObject camera = new GameObject("Main Camera");
                camera.tag = "MainCamera";
                cameras._Camera = camera.AddComponent<Camera>();

                new GameObject("Gunship").AddComponent<WeaponManager>();
                new GameObject("Stage_E01_S01").AddComponent<GameManager>();
                GameObject.Find("Gunship").AddComponent<User>();
            });
            SceneManager.LoadScene("Stage_E01_S01");
            Run(60);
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

        // An enemy of the non-player unit table, with a collider, at a distance along the crosshair's aim.
        public static NonPlayerUnit Enemy(int unitIndex, float distance, float radius = 6f)
        {
            Transform aim = CameraManager._Instance._Camera.transform;
            GameObject go = Inactive("Enemy" + unitIndex);
            go.layer = LayerMask.NameToLayer("UnitEnemy");
            go.transform.position = aim.position + aim.forward * distance;
            go.AddComponent<SphereCollider>().radius = radius;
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

        // The in-game UI prefab's HUD canvas with the crosshair and weapon buttons.
        static void BuildHud()
        {
            string key = OptionMgr.instance.LanguageUIKey;
            GameObject ui = Resources.Load<GameObject>("ResourcesInGame/" + key.TrimEnd('_') + "/" + key + "InGameUI");
            if (ui.GetComponent<InGameUI>() != null)
                return;
            ui.AddComponent<InGameUI>();
            GameObject hud = new GameObject("HUDCanvas");
            hud.transform.SetParent(ui.transform, false);
            hud.AddComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
            hud.AddComponent<UnityEngine.UI.CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
            GameObject crosshair = new GameObject("Crosshair");
            crosshair.transform.SetParent(hud.transform, false);
            crosshair.AddComponent<RectTransform>();
            CrosshairUI aim = crosshair.AddComponent<CrosshairUI>();
            aim.fMaxAngle = 30f;
            aim.aimObj = crosshair.AddComponent<UnityEngine.UI.Image>();
            aim.pointObj = new GameObject("Point");
            aim.pointObj.transform.SetParent(crosshair.transform, false);
            GameObject buttons = Inactive("WeaponButtons");
            buttons.AddComponent<GunshipWeaponUI>()._weaponButton = new GunshipWeaponButton[0];
            buttons.transform.SetParent(hud.transform, false);
            buttons.SetActive(true);
        }
    }
}
