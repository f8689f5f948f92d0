using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // the stage graph's tasks, run by a behaviour tree owner, change the stage.
    public class StageTasksTest : GameTest
    {
        static NonPlayerUnit Unit(string tag)
        {
            var obj = new GameObject("Tank_" + tag);
            obj.SetActive(false);
            var unit = obj.AddComponent<NonPlayerUnit>();
            unit.UnitIndex = 91001001;
            unit.UnitTag.Add(tag);
            obj.SetActive(true);
            return unit;
        }

        // Support/Stage's scene with the tables loaded and the game running, whatever an earlier test left.
        internal static User LoadStage()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            TSingleton<GameEnviroment>.instance.isPauseGame = false;
            UserData.instance.curSelectGunship = 11002001;
            return Stage.Load();
        }

        static void Run(ActionTask task, Component owner, IBlackboard bb, int frames = 60)
        {
            var status = task.ExecuteAction(owner, bb);
            for (int i = 0; i < frames && status == Status.Running; i++)
            {
                PlayerLoop.RunFrame();
                status = task.UpdateAction();
            }
            PlayerLoop.RunFrames(frames);
        }

        [Fact]
        public void GraphTasksTurnAGroupOffAndOnSetTheMissionAndDamageATaggedUnit()
        {
            LoadStage();
            var graph = new GameObject("StageGraph");
            var owner = graph.AddComponent<BehaviourTreeOwner>();
            var bb = graph.AddComponent<Blackboard>();
            var a = Unit("Group1");
            var b = Unit("Group1");
            var other = Unit("Group2");
            PlayerLoop.RunFrames(2);

            Run(new UnitDisableByGroup { UnitTag = "Group1" }, owner, bb);
            Assert.False(a.gameObject.activeSelf);
            Assert.False(b.gameObject.activeSelf);
            Assert.True(other.gameObject.activeSelf);

            Run(new UnitEnableByGroup { UnitTag = "Group1", _dealy = 0.1f }, owner, bb);
            Assert.True(a.gameObject.activeSelf);
            Assert.True(b.gameObject.activeSelf);

            Run(new SetMissionsState { _bSuccess = true }, owner, bb);
            Assert.Equal(EMissionComplateType.Success, MissionManager.instance._eMissionComplateType);

            // Two damage ticks of a quarter of the maximum HP each, a second apart.
            int full = other.hp;
            Run(new UnitHPChangeByTag { UnitTag = "Group2", _ratio = -0.25f, _timeInterval = 1f, _count = 2 }, owner, bb, 90);
            Assert.Equal(full / 2, other.hp);
            Assert.Equal(full, a.hp);
        }

        // The graph's score condition compares as it is named; the objectives find every mission area of a tag.
        [Fact]
        public void TheScoreConditionComparesAsNamedAndEveryMissionAreaIsFound()
        {
            LoadStage();
            var owner = new GameObject("StageGraph").AddComponent<BehaviourTreeOwner>();
            var bb = owner.gameObject.AddComponent<Blackboard>();
            GameManager.instance._iScore = 5;
            Assert.True(new CheckStageScore { _score = 10, _compareMethod = ECompareMethod.LessThan }.CheckCondition(owner, bb));
            Assert.False(new CheckStageScore { _score = 10, _compareMethod = ECompareMethod.MoreThan }.CheckCondition(owner, bb));

            foreach (string name in new[] { "LandingA", "LandingB" })
            {
                var area = new GameObject(name);
                area.SetActive(false);
                area.AddComponent<MissionAreaObject>()._Tag.Add("Landing");
                area.SetActive(true);
            }
            PlayerLoop.RunFrame();
            Assert.Equal(2, Singleton<MissionAreaObjectManager>.instance.GetMissionAeraObject("Landing").Count);
        }
    }
}
