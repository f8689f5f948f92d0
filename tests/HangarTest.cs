using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // the hangar: gunship setting (spare weapons fed as material, then the paid level-up) and weapon setting (equip from the detail card).
    public class HangarTest : LobbyTest
    {
        UnitElem Gunship { get { return InventoryManager.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, 11002001); } }

        [Fact]
        public void PowerUpLevelUpAndEquipChangeTheGunshipSpendMoneyAndMaterialsAndSave()
        {
            // Weapons won as stage awards are: three spare cannons and a rocket pod.
            for (int i = 0; i < 3; i++)
                ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 21001002);
            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 22001002);

            Screens.Inspector<Button>(_contents._navigationMenuUI, "_hangar").onClick.Invoke();
            ModeButton(1).onClick.Invoke();

            // Power-up: two spare cannons (60 exp each) are spent; the gauge keeps the experience at the 100 the first level needs.
            MaterialToggle(0).isOn = true;
            MaterialToggle(1).isOn = true;
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_upgradeButton").onClick.Invoke();
            Assert.Equal(100, Gunship.PlayerUnitExpValue);
            Assert.Equal(0, Gunship.MyUnitLevel);
            Assert.Equal(1, InventoryManager.instance.GetWeaponCount(21001002));
            Assert.Equal(5000, InventoryManager.instance.GetDollar());

            // Level-up: paid at the level's upgrade price (500 dollars).
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_levelUpButton").onClick.Invoke();
            Assert.Equal(1, Gunship.MyUnitLevel);
            Assert.Equal(0, Gunship.PlayerUnitExpValue);
            Assert.Equal(11002201, Gunship.UpgradeIndex);
            Assert.Equal(4500, InventoryManager.instance.GetDollar());

            // Weapon setting: the gun slot's list, then the rocket slot's, each equipped from its detail card.
            _contents._hangarGunshipHaveItemPage.OnBack();
            ModeButton(0).onClick.Invoke();
            Equip(0, 21001002);
            Equip(1, 22001002);

            List<WeaponElem> equipped = InventoryManager.instance.GetEquipWeaponList(Gunship.ItemSN);
            Assert.Equal(new[] { 21001002, 22001002 }, equipped.ConvertAll(w => w.ItemIndex).ToArray());

            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"];
            JsonData unit = saved["unit"]["Data"][0];
            Assert.Equal(1, (int)unit["MyUnitLevel"]);
            Assert.Equal(11002201, (int)unit["UpgradeIndex"]);
            Assert.Equal(4500, (int)saved["money"]["Data"][0]["ItemValue"]);
            List<int> savedOnGunship = new List<int>();
            foreach (JsonData weapon in Lobby.Rows(saved["weapon"]["Data"]))
                if ((long)weapon["MyUnitSN"] == Gunship.ItemSN)
                    savedOnGunship.Add((int)weapon["ItemIndex"]);
            savedOnGunship.Sort();
            Assert.Equal(new[] { 21001002, 22001002 }, savedOnGunship.ToArray());
        }

        // The level-up effect holds on its last frame until Back, then plays out and closes; Back then leaves the hangar.
        [Fact]
        public void TheLevelUpEffectEndsOnBackAndBackThenLeavesTheHangar()
        {
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_hangar").onClick.Invoke();
            ModeButton(1).onClick.Invoke();
            Gunship.PlayerUnitExpValue = 100;
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_levelUpButton").onClick.Invoke();
            Lobby.Run(120);
            Assert.True(_contents._hangarLevelUpEffectUI.IsVisible());
            PlayerStart.Line("Backspace");
            Lobby.Run(60);
            Assert.False(_contents._hangarLevelUpEffectUI.IsVisible());
            PlayerStart.Line("Backspace");
            PlayerStart.Line("Backspace");
            Assert.Equal(EGameMode.lobby, _contents._tmpLobbyUI._mode);
        }

        // Each refusal shows its system message until the message's clip ends, the fourth as the first three.
        [Fact]
        public void EachRefusalShowsItsMessageUntilItsClipEnds()
        {
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_hangar").onClick.Invoke();
            ModeButton(1).onClick.Invoke();
            for (int i = 0; i < 4; i++)
            {
                Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_upgradeButton").onClick.Invoke();
                Lobby.Run(2);
                Assert.Equal(new[] { TableManager.instance.language.GetLanguage(12004) }, Shown());
                Lobby.Run(150);
                Assert.Empty(Shown());
            }
        }

        // The level-up is paid at the level's upgrade price: too little is refused with a message, as is pressing power-up with no material;
        // the material list leaves out weapons on a gunship and the default ones.
        [Fact]
        public void MaterialsAndTheLevelUpPriceAreChecked()
        {
            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 21001002);
            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 21001001);
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_hangar").onClick.Invoke();
            ModeButton(1).onClick.Invoke();
            Assert.Equal(21001002, MaterialSlot(0)._weaponIndex.ItemIndex);
            Assert.Null(MaterialSlot(1)._weaponIndex);

            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_upgradeButton").onClick.Invoke();
            Assert.Equal(0, Gunship.PlayerUnitExpValue);
            Assert.Equal(1, InventoryManager.instance.GetWeaponCount(21001002));

            MaterialToggle(0).isOn = true;
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_upgradeButton").onClick.Invoke();
            Assert.Equal(60, Gunship.PlayerUnitExpValue);
            Assert.Equal(0, InventoryManager.instance.GetWeaponCount(21001002));

            // Full experience with 499 of the 500 dollars: refused, nothing spent.
            Gunship.PlayerUnitExpValue = 100;
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 5000 - 499);
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_levelUpButton").onClick.Invoke();
            Assert.Equal(0, Gunship.MyUnitLevel);
            Assert.Equal(499, InventoryManager.instance.GetDollar());
            Assert.Equal(new[] { TableManager.instance.language.GetLanguage(12004), TableManager.instance.language.GetLanguage(12005) }, Shown());

            // The top level needs no experience and takes no more.
            InventoryManager.instance.UpdateUnitData(11002001, 2, 0, 11002202);
            _contents._hangarGunshipHaveItemPage.UpdateUnitData();
            InventoryManager.instance.AddItem(EItemType.Dollar, new MoneyElem { ItemValue = 5000 });
            Screens.Inspector<Button>(_contents._hangarGunshipMaterialSlot, "_levelUpButton").onClick.Invoke();
            Assert.Equal(2, Gunship.MyUnitLevel);
            Assert.Equal(5499, InventoryManager.instance.GetDollar());
        }

        // A part (a radar, bought as the parts screen does) equipped on the gunship takes the place of its radar, is saved,
        // and is the radar the stage's radar manager reads; a weapon equipped in one group leaves the other group's weapon on.
        [Fact]
        public void AnEquippedRadarReplacesTheOldOneIsSavedAndReachesTheStage()
        {
            ItemManager.instance.CreateItem(EItemType.Radar, 0, 0, 0, 31001002);
            long radarSN = InventoryManager.instance.GetSN(EItemType.Radar, 31001002);
            InventoryManager.instance.EquipItem(11002001, 31001002, EItemType.Radar, radarSN);
            UserData.instance.OnSave();

            Assert.Equal(radarSN, InventoryManager.instance.FindItemOfEquipUnitSN(EItemType.Radar, Gunship.ItemSN).ItemSN);
            Assert.Equal(0, InventoryManager.instance.FindItemOfIndexAtFirst<RadarElem>(EItemType.Radar, 31001001).MyUnitSN);
            JsonData saved = JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"];
            Assert.Contains(Lobby.Rows(saved["radar"]["Data"]), r => (int)r["ItemIndex"] == 31001002 && (long)r["MyUnitSN"] == Gunship.ItemSN);

            // A stage's game manager (its scene object, not started here) with the player's gunship.
            GameObject stage = new GameObject("GameManager");
            stage.SetActive(false);
            GameManager.instance = stage.AddComponent<GameManager>();
            try
            {
                Unit player = new GameObject("Gunship").AddComponent<Unit>();
                GameManager.instance._gunshipObject = player.gameObject;
                RadarMgr radar = new RadarMgr(TableManager.instance.playerUnitTable.GetData(11002001), player);
                Assert.Equal(1300, radar.RadarRadius);
            }
            finally
            {
                GameManager.instance = null;
            }
            Assert.Equal(41001001, UserData.instance.Engine.GetEquipEngine(11002001).ItemIndex);

            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 21001002);
            InventoryManager.instance.EquipItem(11002001, 21001002, EItemType.Weapon, InventoryManager.instance.GetSN(EItemType.Weapon, 21001002));
            Assert.Equal(new[] { 21001002, 22001001 }, InventoryManager.instance.GetEquipWeaponList(Gunship.ItemSN).ConvertAll(w => w.ItemIndex).ToArray());
            Assert.Equal(0, InventoryManager.instance.FindItemOfIndexAtFirst<WeaponElem>(EItemType.Weapon, 21001001).MyUnitSN);
        }

        // A cannon equipped through the hangar's screens is the gun the stage then built gives the selected gunship (WeaponManager.SetWeaponEquip).
        [Fact]
        public void TheEquippedWeaponReachesTheStage()
        {
            ItemManager.instance.CreateItem(EItemType.Weapon, 1, 0, 0, 21001002);
            Screens.Inspector<Button>(_contents._navigationMenuUI, "_hangar").onClick.Invoke();
            ModeButton(0).onClick.Invoke();
            Equip(0, 21001002);

            User user = Stage.Load();
            Assert.Equal(11002001, user.UnitIndex);
            Assert.Equal(new[] { 21001002, 22001001 }, user._weaponManager._listWeapon.ConvertAll(w => w._iWeaponIndex).ToArray());
        }

        // The system messages on screen (each stays until its animation ends).
        string[] Shown()
        {
            List<string> shown = new List<string>();
            foreach (Item_SystemMsg item in Screens.Field<List<Item_SystemMsg>>(Screens.Field<object>(_contents._systemMsgUI, "_panel"), "_itemList"))
                if (item.gameObject.activeSelf)
                    shown.Add(Screens.Field<Text>(item, "_msgText").text);
            return shown.ToArray();
        }

        Item_HangarWeaponButton MaterialSlot(int slot)
        {
            return Screens.Inspector<Item_HangarWeaponButton[]>(_contents._hangarGunshipHaveItemPage, "_hangarWeaponSlot")[slot];
        }

        // The hangar menu's entries: 0 weapon setting, 1 gunship setting.
        Button ModeButton(int entry)
        {
            return Screens.Inspector<Item_HangarModeSelectSlot[]>(_contents._hangarModeSelectUI, "_item")[entry].GetComponent<Button>();
        }

        Toggle MaterialToggle(int slot)
        {
            return MaterialSlot(slot)._toggle;
        }

        // Picks the weapon slot, the listed weapon with that index, and presses Equip on its card.
        void Equip(int weaponSlot, int weaponIndex)
        {
            Screens.Field<Toggle>(Screens.Inspector<Item_HangarWeaponSlot[]>(_contents._hangarWeaponSlotInfoUI, "_weapon")[weaponSlot], "_toggle").isOn = true;
            Item_HangarWeaponButton[] list = Screens.Inspector<Item_HangarWeaponButton[]>(_contents._hangarEquipWeaponPageUI, "_hangarWeaponSlot");
            Item_HangarWeaponButton pick = System.Array.Find(list, b => b._weaponIndex != null && b._weaponIndex.ItemIndex == weaponIndex);
            pick._toggle.isOn = true;
            Item_HangarWeaponDetailInfo card = Screens.Inspector<Item_HangarWeaponDetailInfo[]>(_contents._hangarEquipDatailInfoUI, "_weaponDetail")[1];
            Screens.Inspector<Button>(card, "_equipButton").onClick.Invoke();
        }
    }
}
