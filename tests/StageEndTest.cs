using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // MissionManager tracks the stage's objectives; CampaignManager.StageEnd grants exp, money and awards,
    // shows the result screen, saves, and the result's buttons go back to the lobby or replay.
    public class StageEndTest : GameTest
    {
        readonly ContentsManager _c;

        public StageEndTest()
        {
            Campaign.Start();
            _c = TSingleton<ContentsManager>.instance;
            Campaign.StartStage(1, false);
            Campaign.Run(600);
            Campaign.Begin();
        }

        static string ResultState(ContentsManager c)
        {
            object fsm = Screens.Field<object>(c._inGameResultUI, "_fsm");
            return fsm.GetType().GetMethod("GetCurrKey").Invoke(fsm, null).ToString();
        }

        [Fact]
        public void KillingTheStagesEnemiesClearsItGrantsTheTableRewardsAndGoesBackToTheLobby()
        {
            Assert.Equal("Stage_E01_S01", SceneManager.GetActiveScene().name);
            Assert.False(GameEnviroment.instance.isPauseGame);
            // The lobby's screens went with it.
            Assert.False(_c._navigationMenuUI.IsVisible());
            // The gun, as typed to the start, on the tank ahead, then turned to the one on the right.
            PlayerStart.Line("Space 5", 60);
            PlayerStart.Line("RightArrow 0.17", 60);
            PlayerStart.Line("Space 5", 60);
            Assert.Single(Campaign.Enemies());
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
            PlayerStart.Line("LeftArrow 0.34", 60);
            // The stage graph ends the stage 5 s after the last kill.
            PlayerStart.Line("Space 5", 360);
            Assert.Empty(Campaign.Enemies());
            // The stage graph's success node ends the stage.
            Assert.Equal(EMissionComplateType.Success, MissionManager.instance._eMissionComplateType);

            // Exp: CombatExp 1 gives 50 x 100% for the clear and 50 x 3/3 for the kills; 100 takes level 1 to 2.
            Assert.Equal(2, UserData.instance.User.Level);
            Assert.Equal(0, UserData.instance.User.Exp);
            Assert.Equal(100, UserData.instance.Unit.Find(11002001).PlayerUnitExpValue);
            Assert.Equal(5000 + 1000, InventoryManager.instance.GetDollar());
            Assert.True(_c._inGameResultUI.IsVisible());
            Assert.True(UserData.instance.Stage.IsClearStage(1, 1, 0));
            Assert.NotNull(UserData.instance.Stage.GetStageInfo(1, 2, 0));
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"];
            Assert.Equal(6000, (int)saved["money"]["Data"][0]["ItemValue"]);

            Campaign.Run(200);
            PlayerStart.Line("Return", 200);
            Assert.Equal("Exp", ResultState(_c));
            PlayerStart.Line("Return", 200);
            Assert.Equal("Reward", ResultState(_c));

            // The reward clip stops at its box-choice frame, its event pausing it; the first box is chosen.
            List<AwardResultInfo> drawn = Screens.Field<List<AwardResultInfo>>(RewardManager.instance, "_awardResultList");
            Assert.Equal(3, drawn.Count);
            PlayerStart.Line("click _rewardBoxSlot0/_boxBtn");
            if ((EItemType)drawn[0].awardType == EItemType.Dollar)
                Assert.Equal(6000 + 500, InventoryManager.instance.GetDollar());
            else
                Assert.Equal(1, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            Campaign.Run(200);

            // The reward buttons' lobby button.
            PlayerStart.Line("click _buttons_reward/_lobby", 600);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Equal(EGameMode.lobby, _c._tmpLobbyUI._mode);
            Assert.True(_c._navigationMenuUI.IsVisible());
        }

        // The other objective kinds a stage row names, decided each frame by MissionManager: an arrival succeeds once the
        // tagged unit is inside the tagged area; a survival objective fails once fewer tagged units live than it asks, which
        // alone leaves the stage undecided (only a time-out fails a mission; the stage graph reads the objective).
        [Fact]
        public void ArrivalAndSurvivalObjectives()
        {
            ObjectivesAlone();
            GameManager.Player.UnitTag.Add("Player");
            MissionAreaObject goal = new GameObject("Goal").AddComponent<MissionAreaObject>();
            goal._Tag.Add("Goal");
            goal._radius = 50f;
            goal.transform.position = GameManager.Player.transform.position + new Vector3(0f, 0f, 2000f);
            MissionManager.instance.Init(new StageBaseData { MissionObjList = new List<string> { "1003" } });
            Campaign.Run(10);
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
            goal.transform.position = GameManager.Player.transform.position;
            Campaign.Run(2);
            Assert.Equal(EMissionComplateType.Success, MissionManager.instance._eMissionComplateType);

            NonPlayerUnit ally = Campaign.Enemy(91001001, new Vector3(0f, 0f, 500f));
            ally.UnitTag[0] = "Ally";
            Campaign.Run(2);
            MissionManager.instance.Init(new StageBaseData { MissionObjList = new List<string> { "1004" } });
            Campaign.Run(10);
            Mission survival = (Mission)Screens.Field<System.Collections.IList>(MissionManager.instance, "_listMission")[0];
            Assert.Equal(EMissionComplateType.Check, survival._listSubMission[0]._eMissionComplateType);
            ally.Damage(new UnitDamage { _fDamage = 10000f });
            Campaign.Run(2);
            Assert.Equal(EMissionComplateType.Fail, survival._listSubMission[0]._eMissionComplateType);
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
        }

        // The stage graph off: it would end the stage at the first decided objective.
        static void ObjectivesAlone()
        {
            Object.FindObjectOfType<TELRATO.Player.Program.StageGraph>().enabled = false;
        }

        static EMissionComplateType Objective(int i)
        {
            return ((Mission)Screens.Field<System.Collections.IList>(MissionManager.instance, "_listMission")[0])._listSubMission[i]._eMissionComplateType;
        }

        // An item objective counts the tagged items the gunship has touched (each is taken once, then gone).
        [Fact]
        public void ItemObjective()
        {
            ObjectivesAlone();
            MissionManager.instance.Init(new StageBaseData { MissionObjList = new List<string> { "1005" } });
            Vector3 at = GameManager.Player.transform.position;
            GameObjectItem[] items = Enumerable.Range(0, 2).Select(i => new GameObject("Item" + i).AddComponent<GameObjectItem>()).ToArray();
            foreach (GameObjectItem item in items)
            {
                item._listTag.Add("Item");
                item.transform.position = at + new Vector3(0f, 0f, 3000f);
                SphereCollider trigger = item.gameObject.AddComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 20f;
            }
            Campaign.Run(10);
            Assert.Equal(EMissionComplateType.Fail, Objective(0));
            items[0].transform.position = at;
            Campaign.Run(10);
            Assert.Equal(1, Singleton<GameObjectItemManager>.instance.GetAcquisitionItemCount("Item"));
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
            items[1].transform.position = at;
            Campaign.Run(10);
            Assert.Equal(EMissionComplateType.Success, MissionManager.instance._eMissionComplateType);
        }

        // A time limit (Argument2 0) with a kill objective: the kills not made within 2 s fail the stage at the time-out.
        // A hold-out time (Argument2 1) decides only at the time-out: it succeeds unless another objective has failed.
        [Theory]
        [InlineData("1001;1006", false, EMissionComplateType.Fail)]
        [InlineData("1004;1007", false, EMissionComplateType.Success)]
        [InlineData("1004;1007", true, EMissionComplateType.Fail)]
        public void TimeObjectives(string objectives, bool loseTheAlly, EMissionComplateType atTimeOut)
        {
            NonPlayerUnit ally = Campaign.Enemy(91001001, new Vector3(0f, 0f, 500f));
            ally.UnitTag[0] = "Ally";
            Campaign.Run(2);
            MissionManager.instance.Init(new StageBaseData { MissionObjList = new List<string> { objectives } });
            if (loseTheAlly)
                ally.Damage(new UnitDamage { _fDamage = 10000f });
            Campaign.Run(100);
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
            Campaign.Run(30);
            Assert.Equal(atTimeOut, MissionManager.instance._eMissionComplateType);
        }

        // A hull objective with a kill objective: once the kills are made, the hull (whole percent) must be above 50.
        [Theory]
        [InlineData(51, EMissionComplateType.Success)]
        [InlineData(50, EMissionComplateType.Check)]
        public void HullObjective(int hullPercent, EMissionComplateType afterTheKills)
        {
            MissionManager.instance.Init(new StageBaseData { MissionObjList = new List<string> { "1001;1008" } });
            User player = GameManager.Player;
            player.hp = player.maxHP * hullPercent / 100;
            List<NonPlayerUnit> enemies = Campaign.Enemies();
            Campaign.Run(10);
            Assert.Equal(EMissionComplateType.Check, Objective(1));
            foreach (NonPlayerUnit enemy in enemies)
                enemy.Damage(new UnitDamage { _fDamage = 10000f, _attackUnit = player });
            Campaign.Run(10);
            Assert.Equal(hullPercent > 50 ? EMissionComplateType.Success : EMissionComplateType.Fail, Objective(1));
            Assert.Equal(afterTheKills, MissionManager.instance._eMissionComplateType);
        }

        // The stage left idle: the tanks shoot the gunship down, which fails the stage: the failure money and exp, no
        // award step, nothing cleared; replay reopens the mission setting.
        [Fact]
        public void LeftIdleTheTanksShootTheGunshipDownWhichFailsTheStageAndReplayReopensTheMissionSetting()
        {
            for (int i = 0; i < 60 && !_c._inGameResultUI.IsVisible(); i++)
                PlayerStart.Line("look 0 0", 600);
            Assert.True(GameManager.Player.death);
            Assert.Equal(EMissionComplateType.Fail, MissionManager.instance._eMissionComplateType);

            // CombatExp 1: 50 x 20% for a failure, no kills.
            Assert.Equal(10, UserData.instance.User.Exp);
            Assert.Equal(5000 + 200, InventoryManager.instance.GetDollar());
            Assert.False(UserData.instance.Stage.IsClearStage(1, 1, 0));
            Assert.Null(UserData.instance.Stage.GetStageInfo(1, 2, 0));

            PlayerStart.Line("Return", 200);
            PlayerStart.Line("Return", 200);
            Assert.Equal("Exp", ResultState(_c));

            // OK on the exp shows the failure buttons; their retry.
            PlayerStart.Line("Return", 200);
            PlayerStart.Line("click _buttons_exp/_retry", 600);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
            Assert.Equal(EGameMode.campaignMissionSetting, _c._tmpLobbyUI._mode);
            Assert.True(_c._missionSettingMenuUI.IsVisible());
        }
    }
}

namespace TELRATO.Tests
{
    // The stage end's rules: exp and level-ups, the money of a clear and of a failure, the award draws.
    public class StageRewardRulesTest : GameTest
    {
        public StageRewardRulesTest()
        {
            SaveLoadTest.Start();
        }

        // Each level's RequiredUserExpValue is the exp to the next one, 0 the last level: 100 to level 2, 300 to level 3.
        [Fact]
        public void ExpCarriesOverLevelUpsAndStopsAtTheLastLevel()
        {
            var steps = new System.Collections.Generic.Dictionary<int, CalculateExpResult>();
            Assert.Equal(40, RewardManager.instance.CalculateUserExp(40, steps));
            Assert.Equal(1, UserData.instance.User.Level);
            Assert.Equal(40, UserData.instance.User.Exp);

            steps.Clear();
            RewardManager.instance.CalculateUserExp(120, steps);
            Assert.Equal(2, UserData.instance.User.Level);
            Assert.Equal(60, UserData.instance.User.Exp);
            Assert.Equal(new[] { 1, 2 }, steps.Keys.ToArray());
            Assert.Equal(40, steps[1]._StartExp);
            Assert.Equal(300, steps[2]._TotalExp);

            steps.Clear();
            RewardManager.instance.CalculateUserExp(1000, steps);
            Assert.Equal(3, UserData.instance.User.Level);
            Assert.Equal(0, UserData.instance.User.Exp);

            // The gunship's exp stops at its level's requirement.
            UserData.instance.curSelectGunship = 11002001;
            RewardManager.instance.CaculateUnitExp(500);
            Assert.Equal(100, UserData.instance.Unit.Find(11002001).PlayerUnitExpValue);
        }

        // A clear pays ClearFixedAward (1000), a failure FailureFixedAward (200); the three boxes are drawn from the clear's
        // random award (1003: below 5000 of 10000 the $500, else the item 7001), and a chosen box is granted.
        [Fact]
        public void ClearAndFailureMoneyAndTheAwardDraws()
        {
            Assert.Equal(1000, RewardManager.instance.CaculateResultMoney(1, 1, 0, true));
            Assert.Equal(200, RewardManager.instance.CaculateResultMoney(1, 1, 0, false));
            Assert.Equal(1003, RewardManager.instance.GetArrayAward(1, 1, 0).AwardIndex);

            Random.InitState(7);
            List<AwardResultInfo> draws = RewardManager.instance.GetAwardList(1003, 400);
            Assert.Equal(400, draws.Count);
            int dollars = draws.Count(d => d.awardType == (int)EItemType.Dollar && d.AwardValueCount == 500);
            Assert.Equal(400 - dollars, draws.Count(d => d.awardType == (int)EItemType.EquipItem && d.awardValue == 7001 && d.AwardValueCount == 1));
            Assert.InRange(dollars, 160, 240);

            int item = draws.FindIndex(d => d.awardValue == 7001);
            RewardManager.instance.AddReward(item);
            Assert.Equal(1, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            RewardManager.instance.AddReward(draws.FindIndex(d => d.awardType == (int)EItemType.Dollar));
            Assert.Equal(5000 + 500, InventoryManager.instance.GetDollar());
        }
    }
}
