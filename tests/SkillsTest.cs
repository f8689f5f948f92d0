using System.Reflection;
using TELRATO.AI;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // the gunship's active skill, used from its command (the ActiveSkill key), acts on the units in range;
    // a module fitted to it brings its passive skill.
    public class SkillsTest : GameTest
    {
        // The gunships of table_PlayerUnit that carry each skill (their skill group's).
        const int Flare = 11002001, EMP = 11002002, Bomber = 11003001, DroneSpawn = 11003002, Shield = 11003003;

        // The stage, with its scene object found as the scene switcher does after a load; the user owns and has
        // picked the gunship (as the gunship screen picks it) before the stage loads.
        static User Load(int gunship = Flare, System.Action beforeStage = null)
        {
            User user = Stage.Load(() =>
            {
                if (gunship != Flare)
                    ItemManager.instance.CreateItem(EItemType.Unit, 1, 0, gunship);
                UserData.instance.curSelectGunship = gunship;
                if (beforeStage != null)
                    beforeStage();
            });
            IXRENIXSceneManager.instance.FindScene();
            return user;
        }

        // An enemy of the table with an AI agent, at a distance along the view.
        static AIAgent Agent(int unitIndex, float distance)
        {
            NonPlayerUnit unit = Stage.Enemy(unitIndex, distance);
            unit.gameObject.SetActive(false);
            AIAgent agent = unit.gameObject.AddComponent<AIAgent>();
            agent.ActionEvaluatorProperties = new ActionEvaluatorProp { Index = 1 };
            agent.SeekEnemyProperties = new SeekEnemyProp { Index = 1 };
            agent.PerformAttackProperties = new[] { new PerformAttackProp { Index = 1 } };
            agent.PerformStandStillProperties = new PerformStandStillManeuverProp { Index = 1 };
            // A ground unit moves along a path.
            var path = new GameObject("PatrolPath").AddComponent<PatrolPointAttribution>();
            path.Nodes.Add(new Node(unit.transform));
            agent.PerformPatrolProperties = new PerformPatrolProp { PatrolPath = path, PatrolType = EAIMoveType.eRepeat };
            unit.gameObject.SetActive(true);
            Stage.Run(2);
            return agent;
        }

        static int MoveStuns(AIAgent agent)
        {
            return (int)typeof(AIAgent).GetField("_refCountMoveStun", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(agent);
        }

        static int AttackStuns(AIAgent agent)
        {
            return (int)typeof(AIAgent).GetField("_refCountAttkStun", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(agent);
        }

        // A guided missile of the enemy's, fired from the unit at the target as a weapon fires it.
        static Projectile Missile(Unit from, Unit at)
        {
            GameObject go = ResourceManager.instance.LoadResource<GameObject>("ammo_Missile01", true, true);
            Projectile missile = ProjectileFactory.CreateProjectile(go, EWeaponType.MissileAirToAir, from.teamEnum);
            missile.Reset();
            missile.transform.position = from.transform.position;
            missile.transform.LookAt(at.transform.position);
            missile.OnFire(new WeaponBaseData { _eWeaponType = EWeaponType.MissileAirToAir }, TableManager.instance.ammomanager.FindIndex(53001001),
                from, missile.transform.position, missile.transform.forward, false, 0, 0, at.transform);
            return missile;
        }

        [Fact]
        public void FlareDecoysAMissileFiredAtTheGunship()
        {
            User user = Load();

            // The default gunship's skill, the flare: its decoys draw the missile fired at it away, where it bursts.
            Assert.Equal(Flare, user.UnitIndex);
            NonPlayerUnit fighter = Stage.Enemy(91002001, 400f);
            Projectile missile = Missile(fighter, user);
            Stage.Run(30);
            Assert.Equal(Projectile.Guide.State.Guide, missile._Guide._State);
            Stage.Hold(KeyCode.F, 2);
            for (int i = 0; i < 60 && missile._Guide._State == Projectile.Guide.State.Guide; i++) Stage.Run(1);
            Assert.Equal(Projectile.Guide.State.FakeGuide, missile._Guide._State);
            for (int i = 0; i < 300 && !missile.death; i++) Stage.Run(1);
            Assert.Equal(Projectile.Guide.State.Finish, missile._Guide._State);
            Assert.True(Vector3.Distance(missile.transform.position, user.transform.position) > 50f);
        }

        // EMP, on the gunship bought second: held past its input time and released, its rocket stuns the helicopter
        // in the aim.
        [Fact]
        public void EmpStunsTheUnitItHitsAndARechargingSkillIsRefused()
        {
            Load(EMP);
            AIAgent heli = Agent(91002001, 150f);
            Stage.Hold(KeyCode.F, 80);
            for (int i = 0; i < 120 && MoveStuns(heli) == 0; i++) Stage.Run(1);
            Assert.Equal(1, MoveStuns(heli));
            Assert.Equal(1, AttackStuns(heli));

            // Its one point spent, it recharges: held and released again, no second EMP comes.
            Stage.Hold(KeyCode.F, 80);
            Stage.Run(60);
            Assert.Equal(1, MoveStuns(heli));
        }

        // Bomber: the skill held on the ground in the aim past its input time lays its mark; released (on the
        // simulation device) it calls the bomber, whose bombs fall on the enemy there. Paused while they fall,
        // they hang where they are until play resumes.
        [Fact]
        public void BomberBombsTheEnemyOnTheGroundInTheAim()
        {
            Load(Bomber, () => TELRATO.Input.InputManager.instance.SetInputDevice(TELRATO.Input.Device.EType.Daydream));
            Transform aim = CameraManager._Instance._Camera.transform;
            GameObject ground = new GameObject("Terrain");
            ground.layer = LayerMask.NameToLayer("Terrain");
            ground.transform.position = aim.position + aim.forward * 300f;
            ground.transform.rotation = aim.rotation;
            ground.AddComponent<BoxCollider>().size = new Vector3(400f, 400f, 10f);
            // A tank whose hull spans the bombardment radius (50) around the mark.
            NonPlayerUnit tank = Stage.Enemy(91001001, 290f, 60f);
            int hp = tank.hp;
            Stage.Hold(KeyCode.F, 80);
            for (int i = 0; i < 1200 && Object.FindObjectOfType<ProjectileBomb>() == null; i++) Stage.Run(1);
            PlayerStart.Line("O", 1);
            Transform bomb = Object.FindObjectOfType<ProjectileBomb>().transform;
            Vector3 at = bomb.position;
            Stage.Run(60);
            Assert.Equal(at, bomb.position);
            Assert.Equal(hp, tank.hp);
            PlayerStart.Line("O");
            PlayerStart.Line("Return");
            for (int i = 0; i < 1200 && tank.hp == hp; i++) Stage.Run(1);
            Assert.True(tank.hp < hp);
        }

        // Drone spawn: from its command, the table's number of drones (2), one each spawn interval (0.5 s),
        // at its spawn positions around the gunship, each running its drone graph.
        [Fact]
        public void DroneSpawnLaunchesItsDronesOneAnIntervalAtTheTablePositions()
        {
            User user = Load(DroneSpawn);
            // No enemy left for the drones to go for, so that they stay where they spawn.
            Campaign.Enemies().ForEach(tank => Object.Destroy(tank.gameObject));
            Stage.Hold(KeyCode.F, 2);
            Assert.Single(Object.FindObjectsOfType<AIAgent>());
            Stage.Run(40);
            AIAgent[] drones = Object.FindObjectsOfType<AIAgent>();
            Assert.Equal(2, drones.Length);
            Assert.Contains(drones, d => d.transform.position == user.transform.TransformPoint(new Vector3(0, 0, 5)));
            Assert.Contains(drones, d => d.transform.position == user.transform.TransformPoint(new Vector3(5, 0, 0)));
            Assert.All(drones, d => Assert.Same(user, d.Owner.ParentUnit));
            Assert.All(drones, d => Assert.True(d.Owner.hp > 0));
            Assert.All(drones, d => Assert.NotNull(d.StateMachine.CurrentState));
        }

        // The drones rush the enemy in the aim; each blows up within its trigger range, its blast (the drone
        // table's damage) hitting the enemy.
        [Fact]
        public void DronesRushTheEnemyInTheAimAndTheirBlastDamagesIt()
        {
            Load(DroneSpawn);
            NonPlayerUnit tank = Stage.Enemy(91001001, 150f);
            int hp = tank.hp;
            Stage.Hold(KeyCode.F, 2);
            for (int i = 0; i < 900 && tank.hp == hp; i++) Stage.Run(1);
            Assert.True(tank.hp < hp);
        }

        // The passive skill of a module fitted to the gunship: with the hull at or below 30% (its condition) it
        // restores a quarter of it, once (its count limit).
        [Fact]
        public void AFittedModulesPassiveSkillRestoresTheHullBelowItsCondition()
        {
            User user = Load(Flare, () =>
            {
                ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 8002);
                var module = (ModuleItemElem)InventoryManager.instance.FindItemListOfType(EItemType.Module)[0].ItemInfo;
                module.UnitSN = InventoryManager.instance.GetSN(EItemType.Unit, 11002001);
            });
            user._UnitShield.Broken();
            user.Damage(new UnitDamage { _fDamage = user.maxHP * 0.5f, _vPos = user.transform.position });
            Stage.Run(2);
            Assert.Equal(user.maxHP / 2, user.hp);
            user.Damage(new UnitDamage { _fDamage = user.maxHP * 0.3f, _vPos = user.transform.position });
            int hp = user.hp;
            Stage.Run(2);
            Assert.Equal(hp + (int)(user.maxHP * 0.25f), user.hp);
            user.Damage(new UnitDamage { _fDamage = user.maxHP * 0.3f, _vPos = user.transform.position });
            hp = user.hp;
            Stage.Run(2);
            Assert.Equal(hp, user.hp);
        }

        // The shield skill restores a broken shield, which takes a hit whole before the hull;
        // once its recharge period is over it can be used again.
        [Fact]
        public void ShieldSkillRestoresTheShieldThatTakesHitsBeforeTheHull()
        {
            User user = Load(Shield);
            user._UnitShield.Broken();
            Stage.Hold(KeyCode.F, 2);
            float shield = user._UnitShield._CurValue;
            Assert.InRange(shield, 190f, 200f);
            int hp = user.hp;
            user.Damage(new UnitDamage { _fDamage = 50f, _vPos = user.transform.position });
            Assert.Equal(hp, user.hp);
            Assert.True(user._UnitShield._CurValue < shield);
            // Refused while recharging; usable again after its period (5 s).
            user._UnitShield.Broken();
            Stage.Hold(KeyCode.F, 2);
            Assert.Equal(0f, user._UnitShield._CurValue);
            Stage.Run(6 * 60);
            Stage.Hold(KeyCode.F, 2);
            Assert.True(user._UnitShield._CurValue > 100f);
        }

        // The EMP a rocket carries stuns only the unit types its table lists; the stun ends after its effect time (3 s).
        [Fact]
        public void EmpStunsOnlyListedUnitTypesAndTheStunEnds()
        {
            User user = Load();
            SkillEffectEMPData emp = TableManager.instance.skillEffectEmpTable.FindData(1);
            AIAgent tank = Agent(91001001, 150f), heli = Agent(91002001, 100f);
            foreach (AIAgent hit in new[] { tank, heli })
            {
                var task = new TELRATO.SmallTask.Players.EMPTask(emp.EffectTime, emp.EffectType, emp.ShieldAttackPower, emp.AffectUnitTypeList);
                task.SetData(user, hit.Owner);
                hit.Owner.AddTask(task);
            }
            Assert.Equal(0, MoveStuns(tank));
            Assert.Equal(1, MoveStuns(heli));
            Assert.Equal(1, AttackStuns(heli));
            Stage.Run(2 * 60);
            Assert.Equal(1, MoveStuns(heli));
            Stage.Run(90);
            Assert.Equal(0, MoveStuns(heli));
            Assert.Equal(0, AttackStuns(heli));
        }

        // A status effect on an agent's status effect manager: the movement stun holds the agent for its second, then lets go.
        [Fact]
        public void StatusEffectStunEndsAfterItsTime()
        {
            Load();
            AIAgent heli = Agent(91002001, 150f);
            var manager = (StatusEffectManager)typeof(AIAgent).GetField("_statusEffectManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(heli);
            var stun = new MovementStun();
            stun.Init(heli);
            Assert.True(manager.AddAction(stun));
            Assert.False(manager.AddAction(null));
            Assert.Equal(1, MoveStuns(heli));
            Stage.Run(30);
            Assert.Equal(1, MoveStuns(heli));
            Stage.Run(40);
            Assert.Equal(0, MoveStuns(heli));
        }
    }
}
