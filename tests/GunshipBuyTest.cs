using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // a gunship is bought from the gunship tree: GunshipTreeUI slot -> GunshipBuyUI buy -> Yes.
    public class GunshipBuyTest : LobbyTest
    {
        [Fact]
        public void BuyingTwoGunshipsFromTheTreeTakesTheirPricesAndGivesEachItsDefaultGear()
        {
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_tree").onClick.Invoke();
            Buy(2);
            // Back from the buy screen to the tree.
            PlayerStart.Line("Backspace");
            Buy(3);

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

        // The buy button checks the tree's price against the money before asking: too little is refused with a message, nothing taken or owned.
        [Fact]
        public void TooLittleMoneyIsRefusedBeforeTheConfirmBox()
        {
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_tree").onClick.Invoke();
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 5000 - 1499);
            Queue<string> messages = Screens.Field<Queue<string>>(_contents._systemMsgUI, "_queueMessage");
            messages.Clear();

            PlayerStart.Line("click Content/uieng_Item_GunshipTreeSelectSlot_CURVED/button#2");
            Assert.True(_contents._gunshipBuyUI.IsVisible());
            Screens.Inspector<Button>(_contents._gunshipBuyUI, "_buyButton").onClick.Invoke();

            Assert.False(_contents._messageBoxUI.IsVisible());
            Assert.Equal(TableManager.instance.language.GetLanguage(EStrIndex.Popup_ShortDollar), Assert.Single(messages));
            Assert.Equal(1499, InventoryManager.instance.GetDollar());
            Assert.Equal(0, InventoryManager.instance.GetSN(EItemType.Unit, 11002002));
            Assert.Equal(EHaveState.BuyAble, _contents._gunshipTreeUI._gunshipTreeItems[12].haveState);

            // With the price in hand the same press asks, and No leaves everything as it was.
            InventoryManager.instance.AddItem(EItemType.Dollar, new MoneyElem { ItemValue = 1 });
            Screens.Inspector<Button>(_contents._gunshipBuyUI, "_buyButton").onClick.Invoke();
            Assert.True(_contents._messageBoxUI.IsVisible());
            Screens.Inspector<Button>(_contents._messageBoxUI, "_no").onClick.Invoke();
            Assert.Equal(1500, InventoryManager.instance.GetDollar());
            Assert.Equal(0, InventoryManager.instance.GetSN(EItemType.Unit, 11002002));
        }

        // ItemManager's award types as the buy uses them: only the first copy of a unit brings default gear and open module
        // slots; money and an item with neither index are refused by CreateItem.
        [Fact]
        public void OnlyAFirstCopyBringsDefaultGearAndCreateItemRefusesMoneyAndEmptyIndexes()
        {
            int weapons = InventoryManager.instance.FindItemListOfType(EItemType.Weapon).Count;
            ItemManager.instance.CreateItem(EItemType.Unit, 1, 0, 11002002);
            ItemManager.instance.CreateItem(EItemType.Unit, 1, 0, 11002002);

            List<ItemContext> copies = InventoryManager.instance.FindItemListOfType(EItemType.Unit).FindAll(u => u.ItemInfo.ItemIndex == 11002002);
            Assert.Equal(2, copies.Count);
            Assert.Equal("0", ((UnitElem)copies[0].ItemInfo).moduleSlotArrayInfo);
            Assert.Equal(string.Empty, ((UnitElem)copies[1].ItemInfo).moduleSlotArrayInfo);
            Assert.Equal(weapons + 2, InventoryManager.instance.FindItemListOfType(EItemType.Weapon).Count);
            Assert.Empty(InventoryManager.instance.GetEquipWeaponList(copies[1].ItemInfo.ItemSN));

            int items = InventoryManager.instance.ItemList.Count;
            ItemManager.instance.CreateItem(EItemType.Dollar, 100, 0, 0, 1);
            ItemManager.instance.CreateItem(EItemType.Weapon, 1);
            Assert.Equal(items, InventoryManager.instance.ItemList.Count);
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
        }

        // Clicks the tree's n-th slot (1: 11002001, 2: 11002002, 3: 11003001) with the pointer, presses the buy screen's button and answers Yes.
        void Buy(int n)
        {
            PlayerStart.Line("click Content/uieng_Item_GunshipTreeSelectSlot_CURVED/button#" + n);
            Screens.Inspector<Button>(_contents._gunshipBuyUI, "_buyButton").onClick.Invoke();
            Screens.Inspector<Button>(_contents._messageBoxUI, "_yes").onClick.Invoke();
            PlayerLoop.RunFrame();
        }
    }
}
