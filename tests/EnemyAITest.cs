using System.Linq;
using TELRATO.AI;
using TELRATO.FSM;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // an enemy with an ai_ file runs the state machine StateFactory builds from it.
    public class EnemyAITest : GameTest
    {
        [Fact]
        public void TankPatrolsFindsTheGunshipHitsItsShieldAndDiesWithItsDeathMotion()
        {
            User gunship = StageTasksTest.LoadStage();
            gunship.transform.position = new Vector3(0, 50, 3000);
            // The stage's target HP bar is up, as the opened shutter shows it: it holds no unit of its own.
            TSingleton<ContentsManager>.instance._autoTargetUI.Show();
            AIAgent tank = TELRATO.Player.Program.Enemy("ai_VehicleFSM", 91001001, Vector3.zero);

            PlayerLoop.RunFrames(240);
            Assert.Equal(new Unit[] { gunship }.Concat(Campaign.Enemies()), UnitManager.instance.allUnitDicionary.Values);
            Assert.Equal("Patrol", tank.StateMachine.CurrentState.Name);
            Assert.True(tank.transform.position.z > 10f);
            Assert.Null(tank.mainEnemy);

            gunship.transform.position = new Vector3(0, 50, 300);
            bool fired = false;
            // Its attack is chosen on a roll each second.
            for (int i = 0; i < 3600 && !fired; i++)
            {
                PlayerLoop.RunFrame();
                fired = Object.FindObjectsOfType<Projectile>().Length > 0;
            }
            Assert.Same(gunship, tank.mainEnemy);
            Assert.Equal("ai_NestedFSM_VehicleCombat", tank.StateMachine.CurrentState.Name);
            Assert.True(fired);

            // Its shots hit the gunship: the shield takes them; with the shield broken, the hull.
            float shield = gunship._UnitShield._CurValue;
            for (int i = 0; i < 3600 && gunship._UnitShield._CurValue >= shield; i++)
                PlayerLoop.RunFrame();
            Assert.True(gunship._UnitShield._CurValue < shield);
            int hp = gunship.hp;
            gunship._UnitShield.Broken();
            for (int i = 0; i < 3600 && gunship.hp == hp; i++)
                PlayerLoop.RunFrame();
            Assert.True(gunship.hp < hp);

            tank.Owner.Damage(new UnitDamage { _fDamage = 100000f, _vPos = tank.transform.position });
            float y = tank.transform.position.y;
            PlayerLoop.RunFrames(30);
            Assert.True(tank.Owner.death);
            Assert.Equal("Death", tank.StateMachine.CurrentState.Name);
            Assert.NotEqual(y, tank.transform.position.y);
        }

        // A helicopter fighting the gunship (its attack running), under the gunship's rockets fired with it as their
        // target: its dodge outranks its attack, it leaves the attack for the dodge and moves metres aside for the
        // dodge time, and the rockets miss; nothing is logged as an exception.
        [Fact]
        public void HelicopterFightingTheGunshipDodgesARocketAimedAtItAndTheRocketMisses()
        {
            User gunship = StageTasksTest.LoadStage();
            // Off the line of the stage's tanks, as stage 2 holds it.
            AIAgent heli = TELRATO.Player.Program.Enemy("ai_HelicopterFSM", 91002001, new Vector3(150f, 30f, 450f), 1);
            string CombatState() => heli.StateMachine?.CurrentState?.SubMachine?.CurrentState?.Name;
            // Its attack is chosen on a roll each second.
            for (int i = 0; i < 3600 && CombatState() != "ai_NestedFSM_HelicopterAttackFSM"; i++)
                Stage.Run(1);
            Assert.Equal("ai_NestedFSM_HelicopterAttackFSM", CombatState());
            int logged = Debug.lines.Count;

            Weapon rockets = gunship._weaponManager._listWeapon[1];
            rockets.OnFire(heli.transform.position - gunship.transform.position, new System.Collections.Generic.List<Transform> { heli.transform });
            for (int i = 0; i < 300 && CombatState() != "Dodge"; i++)
                Stage.Run(1);
            Assert.Equal("Dodge", CombatState());
            Vector3 at = heli.transform.position;
            int hp = heli.Owner.hp;
            Stage.Run(90);
            Assert.InRange(Vector3.Distance(at, heli.transform.position), 4f, 10f);
            Assert.Equal(hp, heli.Owner.hp);
            Assert.DoesNotContain(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Exception"));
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
