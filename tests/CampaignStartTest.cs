using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

namespace TELRATO.Tests
{
    // J10: episode -> stage -> mission setting -> start.
    public class CampaignStartTest : GameTest
    {
        readonly ITestOutputHelper _out;
        public CampaignStartTest(ITestOutputHelper o) { _out = o; }

        [Fact]
        public void Probe()
        {
            Campaign.Start();
            ContentsManager c = TSingleton<ContentsManager>.instance;
            int n = Debug.lines.Count;
            try
            {
                long unit = InventoryManager.instance.GetSN(EItemType.Unit, 11002001);
                ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 22001002);
                InventoryManager.instance.EquipItem(11002001, 22001002, EItemType.Weapon, 0, 1);
                _out.WriteLine("weapons " + string.Join(",", InventoryManager.instance.GetEquipWeaponList(unit).Select(w => w.ItemIndex)));
                AmmoCostCalculator.instance.Calculate(true);
                ItemManager.instance.CreateItem(EItemType.EquipItem, 2, 0, 0, 7001, 21);
                UserData.instance.Stage.SetClearStage(1, 1, 0);
                UserData.instance.Stage.AddStage(1, 1, 0);
                c._tmpLobbyUI.ChangeMode(EGameMode.campaignEpisode);
                c._tmpLobbyUI.ChangeMode(EGameMode.campaignStage);
                Campaign.Click(Campaign.Inspector<Item_StageSelectSlot[]>(c._stageSelectMenuUI, "_item")[1].GetComponent<Button>());
                _out.WriteLine("select ok " + c._missionSettingMenuUI.IsVisible() + " cost " + AmmoCostCalculator.instance.GetCost(EStageType.Normal));
                var slot = Campaign.Inspector<Item_SpecialItemSlot[]>(c._missionSettingMenuUI, "_item")[0];
                Campaign.Click(Campaign.Inspector<Toggle>(slot, "_itemToggle"));
                Campaign.Click(Campaign.Inspector<Button>(c._missionSettingMenuUI, "_startButton"));
                _out.WriteLine("dollar " + InventoryManager.instance.GetDollar() + " items " + InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001) + " active " + string.Join(",", CampaignManager.instance._activeItemIndex));
                for (int i = 0; i < 5; i++) { Campaign.Run(120); _out.WriteLine("scene " + SceneManager.GetActiveScene().name); }
                UnityEngine.Input.SetKey(KeyCode.Return, true);
                for (int i = 0; i < 10; i++) { Campaign.Run(60); _out.WriteLine("scene " + SceneManager.GetActiveScene().name); }
                UnityEngine.Input.SetKey(KeyCode.Return, false);
                for (int i = 0; i < 5; i++) { Campaign.Run(120); _out.WriteLine("scene " + SceneManager.GetActiveScene().name); }
                _out.WriteLine("missions " + MissionManager.instance);
            }
            finally
            {
                foreach (var l in Debug.lines.Skip(n)) _out.WriteLine(l);
            }
        }
    }
}
