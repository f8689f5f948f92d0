// The start: does Unity's part and no more. It registers, for each scene name the game loads, the
// scene script that scene carries and the scene's objects the code looks up, loads the first scene,
// runs frames, turns each line of standard input into what the host gives the game (a key or button
// press, a held key, a pointer click, a head pose), prints what is shown, and ends at
// Application.Quit or at the end of input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TELRATO.AI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
            Console.WriteLine(Shown());

            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                string said = Line(line);
                if (said != null)
                    Console.WriteLine("[player] " + said);
                Run(FramesPerLine);
                Console.WriteLine(Shown());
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

        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !Application.quitRequested; i++)
                PlayerLoop.RunFrame();
        }

        // One typed line: "click NAME" (a pointer click on the shown object of that name or hierarchy path),
        // "look YAW PITCH" (the head pose, in degrees, pitch up positive), "KEY SECONDS" (the key held that
        // long, then released), or a key or button name (one press). Returns what the host says of it, or null.
        public static string Line(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            float seconds, yaw, pitch;
            if (words[0] == "click" && words.Length > 1)
                return Click(line.Trim().Substring(6).Trim());
            if (words[0] == "look" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out yaw)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out pitch))
            {
                UnityEngine.VR.InputTracking.SetLocalRotation(UnityEngine.VR.VRNode.Head, Quaternion.Euler(-pitch, yaw, 0f));
                return null;
            }
            if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                KeyCode key;
                if (!Enum.TryParse(words[0], true, out key))
                    return "no key named " + words[0];
                UnityEngine.Input.SetKey(key, true);
                Run(Mathf.RoundToInt(seconds / PlayerLoop.frameStep));
                UnityEngine.Input.SetKey(key, false);
                return null;
            }
            if (!UnityEngine.Input.PressKey(line.Trim()))
                UnityEngine.Input.PressButton(line.Trim());
            return null;
        }

        // A pointer click, as the controller's ray gives it through the pointer input module: to the first
        // object up from the one named that handles it ("NAME#2": the second shown of that name). Nothing shown
        // by that name: says so, changes nothing.
        static string Click(string name)
        {
            string path = name;
            int k = 1, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k))
                path = name.Substring(0, hash);
            GameObject target = ShownObjects().Where(go => go.name == path || Path(go).EndsWith("/" + path)).Skip(k - 1).FirstOrDefault();
            if (target == null)
                return "nothing shown is named " + name;
            PointerEventData pointer = new PointerEventData(EventSystem.current);
            for (Transform t = target.transform; t != null; t = t.parent)
                if (ExecuteEvents.Execute(t.gameObject, pointer, ExecuteEvents.pointerClickHandler))
                    break;
            return null;
        }

        // The objects of the shown screens (panels), those of the screen made last first.
        static IEnumerable<GameObject> ShownObjects()
        {
            return ShownPanels().Reverse().SelectMany(p => p.GetComponentsInChildren<Transform>()).Select(t => t.gameObject);
        }

        static IEnumerable<TELRATO.UI.Panel> ShownPanels()
        {
            return UnityEngine.Object.FindObjectsOfType<TELRATO.UI.Panel>().Where(p => p.gameObject.activeInHierarchy);
        }

        static string Path(GameObject go)
        {
            return go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
        }

        // What the user sees: the active scene, then each shown screen with the names of its clickable buttons and,
        // on the line under it, the texts it shows.
        public static string Shown()
        {
            var text = new System.Text.StringBuilder("[player] scene: " + SceneManager.GetActiveScene().name);
            foreach (TELRATO.UI.Panel panel in ShownPanels())
            {
                int under = Path(panel.gameObject).Length + 1;
                List<string> buttons = panel.GetComponentsInChildren<Selectable>()
                    .Where(s => s is IPointerClickHandler && s.IsActive() && s.IsInteractable()).Select(s => Path(s.gameObject).Substring(under)).ToList();
                // A name that stands more than once is told apart by its place: NAME#1, NAME#2, ...
                var counted = new Dictionary<string, int>();
                buttons = buttons.Select(b => buttons.Count(o => o == b) == 1 ? b : b + "#" + (counted[b] = counted.GetValueOrDefault(b) + 1)).ToList();
                text.Append("\n[player]   " + panel.name + ": " + string.Join(", ", buttons));
                // The texts that screen shows, in hierarchy order.
                List<string> texts = panel.GetComponentsInChildren<Text>().Where(t => t.IsActive() && !string.IsNullOrEmpty(t.text)).Select(t => t.text.Replace("\n", " ")).ToList();
                if (texts.Count > 0)
                    text.Append("\n[player]     " + string.Join(" | ", texts));
            }
            return text.ToString();
        }

        // Each scene name the code loads, with the scene script that scene carries (its scene type set on it)
        // and the scene's objects that the code looks up.
        public static void RegisterScenes()
        {
            SceneManager.Register("vr_sceneinit", () =>
            {
                MainCamera();
                Carry<TELRATO.Scene.Intro>("vr_sceneinit", TELRATO.Scene.EType.Intro);
            });
            SceneManager.Register("Lobby", () =>
            {
                MainCamera();
                Carry<TELRATO.Scene.Lobby>("Lobby", TELRATO.Scene.EType.Lobby);
                // The lobby's 3D gunship models, which the lobby menu sets its background on.
                new GameObject("GunshipModelManager").AddComponent<GunshipModelManager>();
            });
            SceneManager.Register("scene_empty", () => MainCamera());
            SceneManager.Register("Stage_E01_S01", () => Stage("Stage_E01_S01", 3, false));
            SceneManager.Register("Stage_E01_S02", () => Stage("Stage_E01_S02", 5, true));
            SceneManager.Register("Cutscene_E01_S02", () =>
            {
                MainCamera();
                Carry<TELRATO.Scene.CutScene>("Cutscene_E01_S02", TELRATO.Scene.EType.Cutscene);
            });
        }

        // The scene's camera, tagged as the main one.
        static Camera MainCamera()
        {
            GameObject camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            return camera.AddComponent<Camera>();
        }

        // The scene object with its script, whose serialized scene type is set before Awake, as a scene file holds it.
        public static void Carry<T>(string name, TELRATO.Scene.EType sceneType) where T : Component
        {
            GameObject sceneObject = new GameObject(name);
            sceneObject.SetActive(false);
            JsonUtility.FromJsonOverwrite("{\"_sceneType\":" + (int)sceneType + "}", sceneObject.AddComponent<T>());
            sceneObject.SetActive(true);
        }

        // A stage scene: the camera rig, the player's gunship (its inspector set to player control), the
        // GameManager, the enemies its objectives count (tanks of the non-player unit table, in a row ahead of the
        // gunship, and in stage 2 a helicopter off their line), and the stage graph's end nodes.
        static void Stage(string name, int enemies, bool helicopter)
        {
            CameraManager cameras = new GameObject("CameraManager").AddComponent<CameraManager>();
            cameras._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
            cameras._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
            cameras._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
            cameras._CameraVR.TrackingSpace = new GameObject("TrackingSpace").transform;
            cameras._CameraVR.TrackingSpace.SetParent(cameras._CameraVR.transform, false);
            cameras._Camera = MainCamera();

            // The gunship is on the "Player" layer with its hull's sphere collider.
            GameObject gunship = new GameObject("Gunship");
            gunship.layer = LayerMask.NameToLayer("Player");
            gunship.AddComponent<SphereCollider>().radius = 7f;
            gunship.AddComponent<WeaponManager>();
            Carry<GameManager>(name, TELRATO.Scene.EType.CampaignPlay);
            gunship.AddComponent<User>()._controlType = EUnitControlType.ePlayerControl;
            GameObject.Find(name).AddComponent<StageGraph>();

            // The enemies, facing the gunship.
            for (int i = 0; i < enemies; i++)
                Enemy("ai_VehicleFSM", 91001001, new Vector3((i - (enemies - 1) * 0.5f) * 40f, 0f, 300f)).transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            if (helicopter)
                Enemy("ai_HelicopterFSM", 91002001, new Vector3(150f, 30f, 450f), 1).transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }

        static GameObject Inactive(string name)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // An enemy as its prefab carries it: the table unit with the objectives' tag and a collider and mesh, the
        // weapon socket chain, its AI agent with its ai_ file, a patrol path ahead of it and the property indexes
        // (the attack's weapon body set; a dodge property index, when given).
        public static AIAgent Enemy(string aiFile, int unitIndex, Vector3 position, int dodgeIndex = 0)
        {
            GameObject obj = Inactive("Enemy" + unitIndex);
            obj.layer = LayerMask.NameToLayer("UnitEnemy");
            obj.transform.position = position;
            obj.AddComponent<SphereCollider>().radius = 6f;
            obj.AddComponent<MeshRenderer>();
            Transform part = obj.transform;
            foreach (string name in new[] { "meshObject", "dum_WeaponBody_01", "dum_WeaponBarrel_01", "eff_fire_01" })
            {
                Transform child = new GameObject(name).transform;
                child.SetParent(part, false);
                part = child;
            }
            NonPlayerUnit unit = obj.AddComponent<NonPlayerUnit>();
            unit.UnitIndex = unitIndex;
            unit.UnitTag.Add("Enemy");
            AIAgent agent = obj.AddComponent<AIAgent>();
            agent.AiJsonFileName = aiFile;
            PatrolPointAttribution path = new GameObject("PatrolPath").AddComponent<PatrolPointAttribution>();
            foreach (Vector3 ahead in new[] { new Vector3(0f, 0f, 20f), new Vector3(0f, 0f, 60f) })
            {
                GameObject point = new GameObject("point");
                point.transform.position = position + ahead;
                path.Nodes.Add(new Node(point.transform));
            }
            agent.PerformPatrolProperties = new PerformPatrolProp { PatrolPath = path, PatrolType = EAIMoveType.eRepeat };
            agent.AiBehaviourProperty.WeaponProbAbilityIndex = 1;
            agent.ActionEvaluatorProperties = new ActionEvaluatorProp { Index = 1 };
            agent.SeekEnemyProperties = new SeekEnemyProp { Index = 1 };
            agent.PerformAttackProperties = new[] { new PerformAttackProp { Index = 1, WeaponBody = obj.transform.Find("meshObject/dum_WeaponBody_01") } };
            agent.PerformDodgeProperties = new PerformDodgeProp { Index = dodgeIndex };
            agent.PerformStandStillProperties = new PerformStandStillManeuverProp { Index = 1 };
            agent.PerformCubanEightProperties = new PerformCubanEightManeuverProp();
            agent.PerformStrafeProperties = new PerformStrafeManeuverProp();
            obj.SetActive(true);
            return agent;
        }

        // Stands in for the stage scene's graph (a NodeCanvas graph asset, not written here): 5 s after the missions
        // are decided (the last wreck's death motion has ended and counts as destroyed) it runs the game's stage
        // success or failure node.
        public class StageGraph : MonoBehaviour
        {
            bool _ended;
            float _decidedAt = -1f;

            void Update()
            {
                EMissionComplateType result = MissionManager.instance._eMissionComplateType;
                if (_ended || result == EMissionComplateType.Check)
                    return;
                if (_decidedAt < 0f)
                    _decidedAt = Time.time;
                if (Time.time - _decidedAt < 5f)
                    return;
                _ended = true;
                NodeCanvas.Framework.ActionTask node = result == EMissionComplateType.Success ? new StageSuccess() : (NodeCanvas.Framework.ActionTask)new StageFailure();
                node.ExecuteAction(GameManager.instance, null);
            }
        }
    }
}
