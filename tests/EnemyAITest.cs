using System.Linq;
using TELRATO.AI;
using TELRATO.FSM;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // J13: an enemy with an ai_ file runs the state machine StateFactory builds from it.
    public class EnemyAITest : GameTest
    {
        // An enemy as its prefab carries it: the table unit, its ai_ file, a patrol path and the property indexes.
        static AIAgent Enemy(string aiFile, int unitIndex, Vector3 position, int dodgeIndex = 0)
        {
            var obj = new GameObject("Enemy" + unitIndex);
            obj.SetActive(false);
            obj.transform.position = position;
            obj.AddComponent<SphereCollider>().radius = 3;
            Transform part = obj.transform;
            foreach (var name in new[] { "meshObject", "dum_WeaponBody_01", "dum_WeaponBarrel_01", "eff_fire_01" })
            {
                var child = new GameObject(name).transform;
                child.SetParent(part, false);
                part = child;
            }
            obj.AddComponent<NonPlayerUnit>().UnitIndex = unitIndex;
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
            agent.PerformDodgeProperties = new PerformDodgeProp { Index = dodgeIndex };
            agent.PerformStandStillProperties = new PerformStandStillManeuverProp { Index = 1 };
            agent.PerformCubanEightProperties = new PerformCubanEightManeuverProp();
            agent.PerformStrafeProperties = new PerformStrafeManeuverProp();
            obj.SetActive(true);
            return agent;
        }

        [Fact]
        public void TankPatrolsFindsTheGunshipHitsItsShieldAndDiesWithItsDeathMotion()
        {
            User gunship = StageTasksTest.LoadStage();
            gunship.transform.position = new Vector3(0, 50, 3000);
            // The stage's target HP bar is up, as the opened shutter shows it: it holds no unit of its own.
            TSingleton<ContentsManager>.instance._autoTargetUI.Show();
            AIAgent tank = Enemy("ai_VehicleFSM", 91001001, Vector3.zero);

            PlayerLoop.RunFrames(240);
            Assert.Equal(new Unit[] { gunship }.Concat(Campaign.Enemies()).Append(tank.Owner), UnitManager.instance.allUnitDicionary.Values);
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

            // Its shots hit the gunship: the shield takes them until it is spent, then the hull.
            int hp = gunship.hp;
            Assert.True(gunship._UnitShield._CurValue > 0);
            for (int i = 0; i < 1200 && gunship.hp == hp; i++)
                PlayerLoop.RunFrame();
            Assert.True(gunship.hp < hp);
            Assert.Equal(0f, gunship._UnitShield._CurValue);

            tank.Owner.Damage(new UnitDamage { _fDamage = 100000f, _vPos = tank.transform.position });
            float y = tank.transform.position.y;
            PlayerLoop.RunFrames(30);
            Assert.True(tank.Owner.death);
            Assert.Equal("Death", tank.StateMachine.CurrentState.Name);
            Assert.NotEqual(y, tank.transform.position.y);
        }

        // The gunship's rockets fired with the enemy helicopter as their target: its dodge outranks its attack, it
        // leaves its chase for the dodge and moves metres aside for the dodge time, and the rockets miss.
        [Fact]
        public void HelicopterUnderARocketAimedAtItDodgesAsideAndTheRocketMisses()
        {
            User gunship = StageTasksTest.LoadStage();
            // Off the line of the stage's tanks.
            AIAgent heli = Enemy("ai_HelicopterFSM", 91002001, new Vector3(150f, 30f, 450f), 1);
            Weapon rockets = gunship._weaponManager._listWeapon[1];
            rockets.OnFire(heli.transform.position - gunship.transform.position, new System.Collections.Generic.List<Transform> { heli.transform });

            string CombatState() => heli.StateMachine?.CurrentState?.SubMachine?.CurrentState?.Name;
            for (int i = 0; i < 60 && CombatState() != "Dodge"; i++)
                Stage.Run(1);
            Assert.Equal("Dodge", CombatState());
            Vector3 at = heli.transform.position;
            int hp = heli.Owner.hp;
            Stage.Run(90);
            Assert.InRange(Vector3.Distance(at, heli.transform.position), 4f, 10f);
            Assert.Equal(hp, heli.Owner.hp);
        }

        // The ai_ files name tasks by their full type name; the state factory looks them up without the namespace.
        [Fact]
        public void TaskNamesResolveWithoutTheirNamespaceAndAnUnknownTaskIsRefused()
        {
            StateFactory.instance.Initialize();
            var elem = new NCSaveElem { StartState = 1 };
            var node = new NCNodeElem { Id = 1, Name = "Patrol" };
            node.Actions.Add(new NCActionElem { ClassName = "TELRATO.MovePatrolPoint" });
            elem.Nodes.Add(node);
            elem.Conditions.Add(new NCConnectionElem { ClassName = "TELRATO.IsDeath", SourceNode = 1, TargetNode = 2 });

            StateMachine machine = StateFactory.instance.CreateFsm(elem, null);
            Assert.IsType<TELRATO.FSM.MovePatrolPoint>(Assert.Single(machine.FindState(1).ActionMap));

            node.Actions[0].ClassName = "TELRATO.NoSuchTask";
            Assert.Throws<System.Exception>(() => StateFactory.instance.CreateFsm(elem, null));
            Assert.Throws<System.Exception>(() => NCLoader.instance.Load(null, "ai/ai_VehicleFSM"));
        }
    }
}
