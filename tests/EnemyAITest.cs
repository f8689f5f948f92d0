using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace TELRATO.Tests
{
    // J13: an enemy unit runs the state machine of its ai_ file.
    public class EnemyAITest : GameTest
    {
        readonly ITestOutputHelper _out;
        public EnemyAITest(ITestOutputHelper o) { _out = o; }

        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        [Fact]
        public void Explore()
        {
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++) PlayerLoop.RunFrame();
            UnityEngine.SceneManagement.SceneManager.Register("Stage_E01_S01", () =>
            {
                var cm = new GameObject("CameraManager").AddComponent<CameraManager>();
                cm._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
                cm._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
                cm._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cm._Camera = cam.AddComponent<Camera>();
                var g = new GameObject("Gunship");
                g.transform.position = new Vector3(0, 50, 3000);
                g.AddComponent<SphereCollider>().radius = 5;
                g.AddComponent<WeaponManager>();
                new GameObject("Stage_E01_S01").AddComponent<GameManager>();
                g.AddComponent<User>();
            });
            UnityEngine.SceneManagement.SceneManager.LoadScene("Stage_E01_S01");
            for (int i = 0; i < 120; i++) PlayerLoop.RunFrame();
            var user = GameManager.Player;
            var gunship = user.gameObject;
            _out.WriteLine("player " + user + " hp " + user.HP + " team " + user.teamEnum);

            var enemyObj = new GameObject("EnemyTank");
            enemyObj.SetActive(false);
            enemyObj.AddComponent<SphereCollider>().radius = 3;
            var enemy = enemyObj.AddComponent<NonPlayerUnit>();
            enemy.UnitIndex = 91001001;
            var agent = enemyObj.AddComponent<AIAgent>();
            agent.AiJsonFileName = "ai_VehicleFSM";
            var path = new GameObject("PatrolPath").AddComponent<PatrolPointAttribution>();
            foreach (var p in new[] { new Vector3(20, 0, 0), new Vector3(20, 0, 40) })
            {
                var n = new GameObject("pt");
                n.transform.position = p;
                n.transform.SetParent(path.transform);
                path.Nodes.Add(new Node(n.transform));
            }
            agent.PerformPatrolProperties = new TELRATO.AI.PerformPatrolProp { PatrolPath = path, PatrolType = EAIMoveType.eRepeat };
            agent.AiBehaviourProperty.WeaponProbAbilityIndex = 1;
            agent.ActionEvaluatorProperties = new TELRATO.AI.ActionEvaluatorProp { Index = 1 };
            agent.SeekEnemyProperties = new TELRATO.AI.SeekEnemyProp { Index = 1 };
            agent.PerformAttackProperties = new[] { new TELRATO.AI.PerformAttackProp { Index = 1 } };
            agent.PerformDodgeProperties = new TELRATO.AI.PerformDodgeProp();
            agent.PerformStandStillProperties = new TELRATO.AI.PerformStandStillManeuverProp { Index = 1 };
            agent.PerformCubanEightProperties = new TELRATO.AI.PerformCubanEightManeuverProp();
            agent.PerformStrafeProperties = new TELRATO.AI.PerformStrafeManeuverProp();
            enemyObj.SetActive(true);

            for (int i = 0; i < 600; i++)
            {
                PlayerLoop.RunFrame();
                if (i == 0) _out.WriteLine("weapons " + agent.AiBehaviourProperty.WeaponIndexList?.Length + " " + agent.WeaponList.Count + " ctl " + enemy.controlType + " table " + enemy.unitTable);
                if (i == 300) gunship.transform.position = new Vector3(0, 50, 300);
                if (i % 30 == 0)
                    _out.WriteLine("{0} state={1} sub={2} pos={3} enemy={4} gunshipHP={5} moved={6}", i, agent.StateMachine?.CurrentState?.Name, agent.StateMachine?.CurrentState?.SubMachine?.CurrentState?.Name, enemyObj.transform.position, agent.mainEnemy, user.HP, agent.movement?.state + " proj " + UnityEngine.Object.FindObjectsOfType<Projectile>().Length);
            }
            foreach (var l in Debug.lines) _out.WriteLine(l);
        }
    }
}
