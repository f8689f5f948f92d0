/*
 * Runs an account round trip against a local game server that each test instance starts and that
 * Dispose stops before the base cleanup. Screen builds a filled-in Login component, and Send
 * pushes a packet through GameMsgHandler; both, like every button press, then advance the player
 * loop so queued replies are handled before assertions. The one test creates two accounts and
 * saves one through the pause menu's quit. It switches between them by logging in, matches one
 * against the other's defender, refuses an unknown id and removes one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // accounts and PvP defenders on the game-server stand-in, through Login, GameMsgHandler, CNetMgr and the
    // Online receivers.
    public class GameServerTest : GameTest
    {
        public GameServerTest()
        {
            // The port the server returns goes into TELRATO_GAME_SERVER as a loopback address, so
            // the game's requests reach this instance.
            int port = GameServer.Server.Start(0);
            Environment.SetEnvironmentVariable("TELRATO_GAME_SERVER", "http://127.0.0.1:" + port);
        }

        public override void Dispose()
        {
            // The server is stopped before base cleanup, and the next test's constructor starts a
            // new one.
            GameServer.Server.Stop();
            base.Dispose();
        }

        static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
                PlayerLoop.RunFrame();
        }

        // The login screen with its fields filled, as the player types them.
        static Login Screen(string id)
        {
            var login = new GameObject("Login").AddComponent<Login>();
            login.id = new GameObject("id").AddComponent<Text>();
            login.id.text = id;
            login.pass = new GameObject("pass").AddComponent<InputField>();
            login.pass.text = "pw";
            login.loginButton = new GameObject("login").AddComponent<Button>();
            login.createButton = new GameObject("create").AddComponent<Button>();
            login.offlineBtn = new GameObject("offline");
            // Two frames let the new components run Start and a first Update before the caller
            // presses a button.
            Frames(2);
            return login;
        }

        static void Send(SendPacket packet)
        {
            TSingleton<GameMsgHandler>.instance.OnSend(packet);
            // Three frames give the request's reply time to come back and be handled before the
            // test reads UserData or the stage manager.
            Frames(3);
        }

        [Fact]
        public void TwoAccountsSaveLoadMatchEachOtherAndOneIsRemoved()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            UserData user = UserData.instance;
            user.Initialize();
            Frames(2);
            // Ten gold is set locally before any account exists. The asserts below show that login
            // and GetRequest replace it with the account's own amount.
            ItemManager.instance.CreateMoney(EItemType.Gold, 10);

            Screen("pilot1").OnCreateID();
            Frames(3);
            // The id comes from UserData after the frames, so it is whatever the server assigned,
            // not the typed text.
            string id1 = user.User.Data.id;
            Screen("pilot2").OnCreateID();
            Frames(3);
            string id2 = user.User.Data.id;
            Assert.False(string.IsNullOrEmpty(id1));
            Assert.NotEqual(id1, id2);

            // pilot2 puts the default gunship on defence and saves through the pause menu's quit.
            user.Defender.slot1 = 11002001;
            Send(new PvPSetDefenderRequest());
            user.User.Data.level = 7;
            InventoryManager.instance.GetMoney(EItemType.Gold).ItemValue = 250;
            var pause = new GameObject("pause").AddComponent<PauseUI>();
            // The quit entry is what saves pilot2's level and gold. The pause object is destroyed
            // before the frames so only the save goes on.
            pause.OnSelectMenu((int)EStep.quit);
            UnityEngine.Object.DestroyImmediate(pause.gameObject);
            Frames(3);

            Screen("pilot1").OnLogin();
            Frames(3);
            Assert.Equal(id1, user.User.Data.id);
            Send(new GetRequest());
            Assert.NotEqual(7, user.User.Data.level);
            // pilot1 was never saved, so it loads 100 gold, neither the local 10 nor pilot2's 250.
            Assert.Equal(100, InventoryManager.instance.GetMoney(EItemType.Gold).ItemValue);

            Send(new PvPMatchRequest());
            PvPPlayerData enemy = PvPStageManager.instance.PlayerData.GetPvPPlayerEnemyData(0);
            // pilot2 is the only other account, so the first enemy is its saved defender slot
            // 11002001.
            Assert.Equal(11002001, enemy._unitElem.ItemIndex);

            Screen("pilot2").OnLogin();
            Frames(3);
            Assert.Equal(id2, user.User.Data.id);
            Send(new GetRequest());
            Assert.Equal(7, user.User.Data.level);
            Assert.Equal(250, InventoryManager.instance.GetMoney(EItemType.Gold).ItemValue);
            Assert.Equal("pilot2", user.User.Data.nick);

            // An unknown id is refused: the receiver's retry creates no account from the empty stored token.
            Screen("nobody").OnLogin();
            // Six frames allow for the refused login and the receiver's retry, and the current id
            // must still be pilot2's.
            Frames(6);
            Assert.Equal(id2, user.User.Data.id);

            Screen("pilot2").RemoveID();
            Frames(3);
            Screen("pilot1").OnLogin();
            Frames(3);
            Assert.Equal(id1, user.User.Data.id);
            Screen("pilot2").OnLogin();
            Frames(6);
            // After RemoveID the pilot2 login fails, so the session stays on pilot1.
            Assert.Equal(id1, user.User.Data.id);
        }
    }
}
