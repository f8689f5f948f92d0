using TELRATO.AI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace TELRATO.Tests
{
    // J13: an enemy with an ai_ file runs the state machine StateFactory builds from it.
    public class EnemyAITest : GameTest
    {
        static GameObject Inactive(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            return go;
        }

        // A stage scene with its camera rig, the gunship and the GameManager, reached through the start.
        static User LoadStage(Vector3 gunshipPos)
        {
            Framework.Startup();
            for (int i = 0; i < 600 && !Framework.IsStartup(); i++) PlayerLoop.RunFrame();
            Framework.instance._platform = Framework.Platform.Mobile;
            SceneManager.Register("Stage_E01_S01", () =>
            {
                var cm = new GameObject("CameraManager").AddComponent<CameraManager>();
                cm._CameraMain = new GameObject("NormalCamera").AddComponent<NormalCamera>();
                cm._CameraSpecial = Inactive("SpecialCamera").AddComponent<SpecialStageCamera>();
                cm._CameraVR = Inactive("VRCamera").AddComponent<VRCamera>();
                var cam = new GameObject("Main Camera");
                cam.tag = "MainCamera";
                cm._Camera = cam.AddComponent<Camera>();
                var g = new GameObject("Gunship");
                g.transform.position = gunshipPos;
                g.AddComponent<SphereCollider>().radius = 5;
                g.AddComponent<WeaponManager>();
                new GameObject("Stage_E01_S01").AddComponent<GameManager>();
                g.AddComponent<User>();
            });
            SceneManager.LoadScene("Stage_E01_S01");
            PlayerLoop.RunFrames(60);
            return GameManager.Player;
        }

        // The enemy tank as its prefab carries it: the table unit, its ai_ file, a patrol path and the property indexes.
        static AIAgent Tank(string aiFile)
        {
            var obj = Inactive("EnemyTank");
            obj.AddComponent<SphereCollider>().radius = 3;
            Transform part = obj.transform;
            foreach (var name in new[] { "meshObject", "dum_WeaponBody_01", "dum_WeaponBarrel_01", "eff_fire_01" })
            {
                var child = new GameObject(name).transform;
                child.SetParent(part, false);
                part = child;
            }
            obj.AddComponent<NonPlayerUnit>().UnitIndex = 91001001;
            var agent = obj.AddComponent<AIAgent>();
            agent.AiJsonFileName = aiFile;
            var path = new GameObject("PatrolPath").AddComponent<PatrolPointAttribution>();
            foreach (var p in new[] { new Vector3(0, 0, 20), new Vector3(0, 0, 60) })
            {
                var n = new GameObject("point");
                n.transform.position = p;
                path.Nodes.Add(new Node(n.transform));
            }
            agent.PerformPatrolProperties = new PerformPatrolProp { PatrolPath = path, PatrolType = EAIMoveType.eRepeat };
            agent.AiBehaviourProperty.WeaponProbAbilityIndex = 1;
            agent.ActionEvaluatorProperties = new ActionEvaluatorProp { Index = 1 };
            agent.SeekEnemyProperties = new SeekEnemyProp { Index = 1 };
            agent.PerformAttackProperties = new[] { new PerformAttackProp { Index = 1 } };
            agent.PerformDodgeProperties = new PerformDodgeProp();
            agent.PerformStandStillProperties = new PerformStandStillManeuverProp { Index = 1 };
            agent.PerformCubanEightProperties = new PerformCubanEightManeuverProp();
            agent.PerformStrafeProperties = new PerformStrafeManeuverProp();
            obj.SetActive(true);
            return agent;
        }

        [Fact]
        public void TankPatrolsFindsTheGunshipFiresAndDiesWithItsDeathMotion()
        {
            var platform = Framework.instance._platform;
            try
            {
                User gunship = LoadStage(new Vector3(0, 50, 3000));
                AIAgent tank = Tank("ai_VehicleFSM");

                PlayerLoop.RunFrames(240);
                Assert.Equal("Patrol", tank.StateMachine.CurrentState.Name);
                Assert.True(tank.transform.position.z > 10f);
                Assert.Null(tank.mainEnemy);

                gunship.transform.position = new Vector3(0, 50, 300);
                bool fired = false;
                for (int i = 0; i < 600 && !fired; i++)
                {
                    PlayerLoop.RunFrame();
                    fired = Object.FindObjectsOfType<Projectile>().Length > 0;
                }
                Assert.Same(gunship, tank.mainEnemy);
                Assert.Equal("ai_NestedFSM_VehicleCombat", tank.StateMachine.CurrentState.Name);
                Assert.True(fired);

                tank.Owner.Damage(new UnitDamage { _fDamage = 100000f, _vPos = tank.transform.position });
                float y = tank.transform.position.y;
                PlayerLoop.RunFrames(30);
                Assert.True(tank.Owner.death);
                Assert.Equal("Death", tank.StateMachine.CurrentState.Name);
                Assert.NotEqual(y, tank.transform.position.y);
            }
            finally
            {
                Framework.instance._platform = platform;
            }
        }
    }
}
