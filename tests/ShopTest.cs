using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // the lobby's shop button opens WholeShopUI; a pack (itemShopTable -> itemPackTable) bought with Yes takes its price and adds its items.
    public class ShopTest : LobbyTest
    {
        [Fact]
        public void BuyingTwoPacksTakesTheirPricesAndAddsTheirItems()
        {
            Screens.Inspector<Button>(_contents._subMenuUI, "_shopBtn").onClick.Invoke();
            Assert.True(_contents._wholeShopUI.IsVisible());

            // The shop's one tab lists its rows by index: 1 (pack 3, gold), 2 (pack 1), 3 (pack 2).
            Buy(1);
            Buy(2);

            Assert.Equal(5000 - 300 - 300, InventoryManager.instance.GetDollar());
            Assert.Equal(1, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            Assert.Equal(1, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7002));
            Assert.Equal((int)EItemEffect.MaxHpUp, InventoryManager.instance.FindItemOfIndexAtFirst<ItemElem>(EItemType.EquipItem, 7001).effect);
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"];
            Assert.Equal(4400, (int)saved["money"]["Data"][0]["ItemValue"]);
            Assert.Equal(new[] { 7001, 7002 }, Indexes(saved["item"]["Data"]));
        }

        // Refusals come before anything is spent: no balance of the pack's currency, too little of it, or a pack that would pass 999 of an item.
        [Fact]
        public void APackIsRefusedWithoutItsCurrencyWithTooLittleOfItOrPastNineHundredNinetyNineItems()
        {
            Screens.Inspector<Button>(_contents._subMenuUI, "_shopBtn").onClick.Invoke();
            Queue<string> messages = Screens.Field<Queue<string>>(_contents._systemMsgUI, "_queueMessage");
            messages.Clear();

            Buy(0);
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 5000 - 299);
            Buy(1);
            InventoryManager.instance.AddItem(EItemType.Dollar, new MoneyElem { ItemValue = 1 });
            ItemManager.instance.CreateItem(EItemType.EquipItem, 999, 0, 0, 7002, 22);
            Buy(2);

            string failed = TableManager.instance.language.GetLanguage(404404);
            Assert.Equal(new[] { failed, failed, TableManager.instance.language.GetLanguage(404402) }, messages.ToArray());
            Assert.Equal(300, InventoryManager.instance.GetDollar());
            Assert.Null(InventoryManager.instance.GetMoney(EItemType.Gold));
            Assert.Equal(0, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7001));
            Assert.Equal(999, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7002));

            // One fewer and the same pack goes through.
            InventoryManager.instance.FindItemOfIndexAtFirst<ItemElem>(EItemType.EquipItem, 7002).ItemValue = 998;
            Buy(2);
            Assert.Equal(0, InventoryManager.instance.GetDollar());
            Assert.Equal(999, InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.EquipItem, 7002));
        }

        // Presses the pack in the given slot of the shop page and answers Yes.
        void Buy(int slot)
        {
            Button pack = Screens.Field<Button>(Screens.Inspector<Item_WholeShopPack[]>(_contents._wholeShopUI, "ItemPacks")[slot], "_button");
            Assert.True(pack.interactable);
            pack.onClick.Invoke();
            Screens.Inspector<Button>(_contents._messageBoxUI, "_yes").onClick.Invoke();
        }

        static int[] Indexes(JsonData items)
        {
            List<int> indexes = new List<int>();
            foreach (JsonData item in Lobby.Rows(items))
                indexes.Add((int)item["ItemIndex"]);
            indexes.Sort();
            return indexes.ToArray();
        }
    }
}
