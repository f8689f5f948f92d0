using System.IO;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // UserData.Initialize loads SaveData.json (a first run grants the default gunship and money); OnSave writes every section.
    public class SaveLoadTest : GameTest
    {
        static readonly string[] Sections = { "user", "stage", "unit", "module", "radar", "engine", "weapon", "defender", "item" };

        string SavePath { get { return Path.Combine(DataPath, "SaveData.json"); } }

        // Framework's start-up step: the tables, then the item manager and the user data.
        internal static void Start()
        {
            TableManager.instance.DoNothing();
            TableManager.instance.UnloadIntrodata();
            TableManager.instance.Load();
            ItemManager.instance.DoNothing();
            UserData.instance.DoNothing();
            UserData.instance.Initialize();
            PlayerLoop.RunFrame();
        }

        // A new run: every scene and singleton object goes, the save file stays.
        static void Restart()
        {
            foreach (var o in Resources.FindObjectsOfTypeAll(typeof(GameObject)))
                Object.DestroyImmediate(o);
            Start();
        }

        static JsonData Saved(string json, string section)
        {
            return JsonMapper.ToObject(json)["data"][section]["Data"];
        }

        static ItemElem Item(int index)
        {
            return InventoryManager.instance.FindItemOfIndexAtFirst<ItemElem>(EItemType.EquipItem, index);
        }

        [Fact]
        public void AFirstRunSavesTheDefaultGunshipAndARestartReadsBackMoneyAnItemAndAClearedStage()
        {
            Start();

            string first = File.ReadAllText(SavePath);
            Assert.Equal(11002001, (int)Saved(first, "unit")[0]["ItemIndex"]);
            Assert.Equal(5000, (int)Saved(first, "money")[0]["ItemValue"]);

            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 1200);
            ItemManager.instance.CreateItem(EItemType.EquipItem, 3, 0, 0, 7001, 21);
            UserData.instance.Stage.SetClearStage(1, 1, 0);
            UserData.instance.Stage.AddStage(1, 1, 0);
            UserData.instance.OnSave();

            Restart();

            Assert.Equal(3800, InventoryManager.instance.GetDollar());
            Assert.Equal(3, Item(7001).ItemValue);
            Assert.Equal(21, Item(7001).effect);
            Assert.True(UserData.instance.Stage.IsClearStage(1, 1, 0));
            Assert.False(UserData.instance.Stage.IsClearStage(1, 2, 0));
            // The stage it opened is saved under its episode's act.
            Assert.Equal(1, UserData.instance.Stage.GetStageInfo(1, 2, 0).act);
            Assert.NotNull(UserData.instance.Unit.Find(11002001));
        }

        // Loading again in a session (the save/load option screen does) gives back each section as written, the stage list not doubled.
        [Fact]
        public void LoadingASaveAgainGivesBackEverySectionAsWritten()
        {
            Start();
            UserData.instance.User.Data.level = 4;
            UserData.instance.User.Data.controllerMode = 3;
            InventoryManager.instance.UpdateUnitData(11002001, 2, 30, 1);
            ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 51001001);
            ItemManager.instance.CreateItem(EItemType.EquipItem, 2, 0, 0, 7002, 22);
            UserData.instance.Defender.slot2 = 11002001;
            UserData.instance.Stage.SetClearStage(1, 1, 0);
            UserData.instance.Stage.AddStage(1, 1, 0);
            UserData.instance.OnSave();
            string written = File.ReadAllText(SavePath);

            Assert.True(UserData.instance.OnLoad());

            string again = UserData.instance.OfflineDataToJson();
            foreach (string section in Sections)
                Assert.Equal(Saved(written, section).ToJson(), Saved(again, section).ToJson());
            Assert.Equal(2, Saved(again, "stage").Count);
            Assert.Equal(5000, (int)Saved(again, "money")[0]["ItemValue"]);
        }

        // An emptied save (OnReset) starts a new game; a file the parser rejects stops the load: nothing granted, nothing saved over it.
        [Fact]
        public void AnEmptiedSaveStartsANewGameAndAnUnreadableOneStopsTheLoad()
        {
            Start();
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 1000);
            UserData.instance.OnSave();
            UserData.instance.OnReset();
            Restart();
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
            Assert.Single(InventoryManager.instance.FindItemListOfType(EItemType.Unit));

            File.WriteAllText(SavePath, "{ not json");
            Debug.lines.Clear();
            Restart();
            Assert.Contains(Debug.lines, l => l.Contains("JsonException"));
            Assert.Empty(InventoryManager.instance.ItemList);
            ItemManager.instance.CreateMoney(EItemType.Dollar, 100);
            UserData.instance.OnSave();
            Assert.Equal("{ not json", File.ReadAllText(SavePath));
        }
    }
}
