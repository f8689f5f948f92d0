using UnityEngine;
using Xunit;
using Xunit.Abstractions;

namespace TELRATO.Tests
{
    public class SkillsTest : GameTest
    {
        readonly ITestOutputHelper _out;
        public SkillsTest(ITestOutputHelper o) { _out = o; }

        // The gunship takes the skill of another skill group, as the program builds it (User.CreateActiveSkill).
        static void UseSkillGroup(User user, int group)
        {
            user.playerUnitData.PlayerUnitSkillGroupIndex = group;
            user.CreateActiveSkill();
        }

        [Fact]
        public void Explore()
        {
            User user = Stage.Load();
            IXRENIXSceneManager.instance.FindScene();
            _out.WriteLine("scene " + IXRENIXSceneManager.instance._currScene + " " + IXRENIXSceneManager.instance._currScene?.sceneType);
            int group = user.playerUnitData.PlayerUnitSkillGroupIndex;
            try
            {
                UseSkillGroup(user, 5);
                user._UnitShield.Broken();
                _out.WriteLine("shield " + user._UnitShield._CurValue + " hp " + user.hp);
                Stage.Hold(KeyCode.F, 2);
                Stage.Run(2);
                _out.WriteLine("shield " + user._UnitShield._CurValue + " hp " + user.hp);
            }
            finally { user.playerUnitData.PlayerUnitSkillGroupIndex = group; }
        }
    }
}
