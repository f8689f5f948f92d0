using System.IO;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // Google sign-in and cloud save: GPGSManager and the Play Games saved game "SaveData.json".
    public class CloudSaveTest : GameTest
    {
        readonly ContentsManager _contents = TSingleton<ContentsManager>.instance;
        readonly GPGSManager _gpgs;

        public CloudSaveTest()
        {
            // As Framework's start-up steps on Daydream: tables, the VR screens, Play Games, the save.
            TableManager.instance.LoadIntrodata();
            TableManager.instance.language.LoadLanguage(ELanguage.English);
            TableManager.instance.Load();
            UIManager.instance.SetPlatformType(Framework.Platform.Daydream);
            new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
            // The options screens live in the lobby scene (its object kept inactive: its Awake starts the game).
            GameObject lobby = new GameObject("Lobby");
            lobby.SetActive(false);
            Scene.Lobby scene = lobby.AddComponent<Scene.Lobby>();
            JsonUtility.FromJsonOverwrite("{\"_sceneType\":" + (int)Scene.EType.Lobby + "}", scene);
            IXRENIXSceneManager.instance._currScene = scene;
            _gpgs = new GameObject("GPGSManager").AddComponent<GPGSManager>();
            _gpgs.InitializeGPGS();
            UserData.instance.Initialize();
            Frames(2);
        }

        public override void Dispose()
        {
            // A cloud load asks the rebuilt lobby to reopen this screen; no lobby here takes the request.
            _contents._reserveOptionSaveLoadUI = false;
            base.Dispose();
        }

        [Fact]
        public void SignInSaveChangeTheLocalSaveAndLoadRestoresTheCloudCopy()
        {
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
            _contents._googleUserInfoUI.Show();
            PlayerStart.Line("click _login", 0);
            Assert.True(_gpgs.bLogin);

            _contents._optionSaveLoadUI.Show();
            PlayerStart.Line("click _saveBtn", 0);
            // Until the service answers, on a later frame, its message shows and Back is refused; then its buttons come back.
            Assert.False(_contents._optionSaveLoadUI.OnBack());
            Frames(2);
            Assert.True(File.Exists(Path.Combine(DataPath, "SavedGames", "SaveData.json.bin")));
            Assert.True(Screens.Inspector<GameObject>(_contents._optionSaveLoadUI, "_buttonNode").activeSelf);

            // Signed out, a save stays local.
            PlayerStart.Line("click _login", 0);
            Assert.False(_gpgs.bLogin);
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 1000);
            UserData.instance.OnSave();

            PlayerStart.Line("click _login", 0);
            PlayerStart.Line("click _loadBtn", 0);
            Frames(120);
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
            Assert.Contains("5000", File.ReadAllText(Path.Combine(DataPath, "SaveData.json")));
        }

        [Fact]
        public void ALoadWithNothingSavedEmptiesTheLocalSaveAndKeepsThePlayedData()
        {
            _contents._googleUserInfoUI.Show();
            PlayerStart.Line("click _login", 0);
            _contents._optionSaveLoadUI.Show();
            PlayerStart.Line("click _loadBtn", 0);
            Frames(120);
            // An empty saved game reads as a success with no data, and that is copied over the local save.
            Assert.Equal(string.Empty, File.ReadAllText(Path.Combine(DataPath, "SaveData.json")));
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
            Assert.False(_contents._optionSaveLoadUI.IsVisible());
            Assert.True(_contents._reserveOptionSaveLoadUI);
        }

        [Fact]
        public void SignedOutSaveAndLoadNeverStart()
        {
            _contents._optionSaveLoadUI.Show();
            PlayerStart.Line("click _saveBtn", 0);
            PlayerStart.Line("click _loadBtn", 0);
            Assert.False(Directory.Exists(Path.Combine(DataPath, "SavedGames")));
            Assert.False(_gpgs.Using());
            Assert.True(_contents._optionSaveLoadUI.IsVisible());
            Assert.True(_contents._systemMsgUI.IsVisible());
            Assert.Contains("5000", File.ReadAllText(Path.Combine(DataPath, "SaveData.json")));
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.RunFrame();
        }
    }
}
