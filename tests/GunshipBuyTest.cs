using System.IO;
using System.Reflection;
using LitJson;
using TELRATO.Contents.UI;
using UnityEngine;
using UnityEngine.UI;
using Welmeza.Billing;
using Xunit;

namespace TELRATO.Tests
{
    // J6: a gunship is bought from the gunship tree: GunshipTreeUI slot -> GunshipBuyUI buy -> Yes.
    public class GunshipBuyTest : GameTest
    {
        readonly ContentsManager _contents = TSingleton<ContentsManager>.instance;

        public GunshipBuyTest()
        {
            Lobby.Start();
        }

        public override void Dispose()
        {
            Lobby.Stop();
            base.Dispose();
        }

        [Fact]
        public void BuyingTwoGunshipsFromTheTreeTakesTheirPricesAndGivesEachItsDefaultGear()
        {
            _contents._tmpLobbyUI.ChangeMode(EGameMode.gunshipTree);
            Buy(12);
            Buy(21);

            Assert.Equal(5000 - 1500 - 2500, InventoryManager.instance.GetDollar());
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"];
            Assert.Equal(1000, (int)saved["money"]["Data"][0]["ItemValue"]);
            foreach (int unit in new[] { 11002002, 11003001 })
            {
                long sn = InventoryManager.instance.GetSN(EItemType.Unit, unit);
                Assert.NotEqual(0, sn);
                Assert.Equal(EHaveState.Have, _contents._gunshipTreeUI._gunshipTreeItems[unit == 11002002 ? 12 : 21].haveState);
                Assert.Equal(2, InventoryManager.instance.GetEquipWeaponList(sn).Count);
                Assert.Equal(31001001, InventoryManager.instance.FindItemOfEquipUnitSN(EItemType.Radar, sn).ItemIndex);
                Assert.Equal(41001001, InventoryManager.instance.FindItemOfEquipUnitSN(EItemType.Engine, sn).ItemIndex);
                Assert.Contains(Lobby.Rows(saved["unit"]["Data"]), u => (int)u["ItemIndex"] == unit && (long)u["ItemSN"] == sn);
                Assert.Contains(Lobby.Rows(saved["radar"]["Data"]), r => (long)r["MyUnitSN"] == sn);
            }
        }

        // Opens the tree slot, presses the buy screen's button and answers Yes.
        void Buy(int treeSlot)
        {
            _contents._gunshipTreeUI._gunshipTreeItems[treeSlot].button.onClick.Invoke();
            Lobby.Inspector<Button>(_contents._gunshipBuyUI, "_buyButton").onClick.Invoke();
            Lobby.Inspector<Button>(_contents._messageBoxUI, "_yes").onClick.Invoke();
            PlayerLoop.RunFrame();
        }
    }
}
