using System.Reflection;
using TELRATO.AI;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // J14: the gunship's active skill, used from its command (the ActiveSkill key), acts on the units in range.
    public class SkillsTest : GameTest
    {
        // Skill groups of table_PlayerUnitSkillGroup: one skill each.
        const int Flare = 1, EMP = 2, Shield = 5;
        int _group = -1;
        User _user;

        // The stage, with its scene object found as the scene switcher does after a load.
        User Load()
        {
            _user = Stage.Load();
            _group = _user.playerUnitData.PlayerUnitSkillGroupIndex;
            IXRENIXSceneManager.instance.FindScene();
            return _user;
        }

        // The gunship takes the skill of another skill group (its table row's), built as the program builds it.
        void UseSkillGroup(int group)
        {
            _user.playerUnitData.PlayerUnitSkillGroupIndex = group;
            _user.CreateActiveSkill();
        }

        public override void Dispose()
        {
            // The table row is shared for the whole run.
            if (_user != null)
                _user.playerUnitData.PlayerUnitSkillGroupIndex = _group;
            base.Dispose();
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

        [Fact]
        public void EmpStunsTheUnitItHitsShieldRestoresTheGunshipsShieldAndASkillRechargingIsRefused()
        {
            User user = Load();

            // EMP: held past its input time, released, its rocket stuns the helicopter in the aim.
            UseSkillGroup(EMP);
            AIAgent heli = Agent(91002001, 150f);
            Stage.Hold(KeyCode.F, 80);
            for (int i = 0; i < 120 && MoveStuns(heli) == 0; i++) Stage.Run(1);
            Assert.Equal(1, MoveStuns(heli));
            Assert.Equal(1, AttackStuns(heli));

            // Shield: one press restores the broken shield, which then takes a hit before the hull.
            UseSkillGroup(Shield);
            user._UnitShield.Broken();
            Stage.Hold(KeyCode.F, 2);
            float shield = user._UnitShield._CurValue;
            Assert.InRange(shield, 190f, 200f);
            int hp = user.hp;
            user.Damage(new UnitDamage { _fDamage = 50f, _vPos = user.transform.position });
            Assert.Equal(hp, user.hp);
            Assert.True(user._UnitShield._CurValue < shield);

            // Its one point is spent and recharging: pressed again, nothing happens.
            user._UnitShield.Broken();
            Stage.Hold(KeyCode.F, 2);
            Assert.Equal(0f, user._UnitShield._CurValue);

            // The recharge period over, the press restores the shield again.
            Stage.Run(6 * 60);
            Stage.Hold(KeyCode.F, 2);
            Assert.True(user._UnitShield._CurValue > 100f);
        }
    }
}
