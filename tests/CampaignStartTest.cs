using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // lobby -> episode -> stage -> mission setting (difficulty, item, ammo cost) -> start: the cost is charged,
    // the item used, the stage's cutscene then its scene loaded, and the stage's objectives built.
    public class CampaignStartTest : GameTest
    {
        readonly ContentsManager _c;

        public CampaignStartTest()
        {
            Campaign.Start();
            _c = TSingleton<ContentsManager>.instance;
            // A rocket bought beside the default ones costs ammo: 2000 x ModeAmmoCost 1000 / 10000 = 200 a stage.
            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 22001002);
            InventoryManager.instance.EquipItem(11002001, 22001002, EItemType.Weapon, 0, 1);
            // The hangar's weapon screen recalculates the cost after an equip.
            AmmoCostCalculator.instance.Calculate(true);
            ItemManager.instance.CreateItem(EItemType.EquipItem, 2, 0, 0, 7001, 21);
            // Stage 1 cleared opens stage 2.
            UserData.instance.Stage.SetClearStage(1, 1, 0);
            UserData.instance.Stage.AddStage(1, 1, 0);
        }

        [Fact]
        public void StartingStageTwoWithAnItemChargesTheCostUsesTheItemPlaysItsCutsceneAndBuildsItsObjectives()
        {
            Campaign.StartStage(2, true);

            Assert.Equal(5000 - 200, InventoryManager.instance.GetDollar());
            Assert.Equal(200, CampaignManager.instance._AmmoCost);
            Assert.Equal(1, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            Assert.Equal(new[] { 7001 }, CampaignManager.instance._activeItemIndex);
            Assert.Equal(2, CampaignManager.instance.stage);
            Assert.Equal(1, UserData.instance.User.Data.lastPlayEpisode);

            Campaign.Run(600);
            Assert.Equal("Cutscene_E01_S02", SceneManager.GetActiveScene().name);
            Assert.True(_c._skipUI.IsVisible());

            // Held OK skips the cutscene (2 s) and the stage the mission setting kept is loaded.
            PlayerStart.Line("Return 2.5", 600);
            Assert.Equal("Stage_E01_S02", SceneManager.GetActiveScene().name);
            Assert.NotNull(GameManager.instance);

            IList missions = Screens.Field<IList>(MissionManager.instance, "_listMission");
            Mission mission = Assert.IsType<Mission>(Assert.Single(missions.Cast<object>()));
            SubMission objective = Assert.Single(mission._listSubMission);
            Assert.Equal(1002, Screens.Field<MissionObjectiveBaseData>(objective, "_missionObjectiveBaseData").MissionObjectiveIndex);
            Assert.Equal(EMissionComplateType.Check, MissionManager.instance._eMissionComplateType);
        }

        // The cost is checked when the screen is drawn: with less money than the cost the start button is off, and a click
        // on it starts nothing, charges nothing and uses no item.
        [Fact]
        public void TooLittleMoneyForTheAmmoCostLeavesTheStartButtonOff()
        {
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 5000 - 150);
            AmmoCostCalculator.instance.Calculate(false);
            Assert.False(AmmoCostCalculator.instance.IsEnterAble(EStageType.Normal));

            Campaign.StartStage(2, true);

            Assert.False(Screens.Inspector<Button>(_c._missionSettingMenuUI, "_startButton").interactable);
            Assert.True(_c._missionSettingMenuUI.IsVisible());
            Assert.Equal(150, InventoryManager.instance.GetDollar());
            Assert.Equal(2, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            Campaign.Run(600);
            Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        }
    }
}
