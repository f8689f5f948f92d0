using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace TELRATO.Tests
{
    // in the lobby the start reaches, typed keys go through InputManager (StandAlone mapping) to CommandManager's
    // UI commands and UIManager's top panels; the lobby's buttons (as the pointer clicks them) change tmpLobbyUI's mode.
    public class LobbyNavigationTest : GameTest
    {
        [Fact]
        public void KeysAndButtonsMoveThroughTheLobbyModesAndBackReturns()
        {
            ContentsManager c = StartToLobby();
            int logged = Debug.lines.Count;

            // Help opens the lobby tutorial over the lobby; Back closes it.
            PlayerStart.Line("H");
            Assert.True(c._lobbyTutorialUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.False(c._lobbyTutorialUI.IsVisible());

            PlayerStart.Line("click _hangar");
            Assert.Equal(EGameMode.hangarMode, c._tmpLobbyUI._mode);
            Assert.True(c._hangarModeSelectUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.Equal(EGameMode.lobby, c._tmpLobbyUI._mode);
            Assert.False(c._hangarModeSelectUI.IsVisible());
            Assert.True(c._gunshipSelectUI.IsVisible());

            // Select gunship: with a second gunship owned, the page keys move the lobby's gunship carousel.
            ItemManager.instance.CreateItem(EItemType.Unit, 1, 0, 11003001);
            PlayerStart.Line("click _home");
            Assert.Equal(11002001, UserData.instance.curSelectGunship);
            PlayerStart.Line("PageUp");
            Assert.Equal(11003001, UserData.instance.curSelectGunship);
            PlayerStart.Line("PageDown");
            Assert.Equal(11002001, UserData.instance.curSelectGunship);

            PlayerStart.Line("click _tree");
            Assert.Equal(EGameMode.gunshipTree, c._tmpLobbyUI._mode);
            Assert.True(c._gunshipTreeUI.IsVisible());
            Assert.False(c._gunshipSelectUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.Equal(EGameMode.lobby, c._tmpLobbyUI._mode);
            Assert.False(c._gunshipTreeUI.IsVisible());

            // The shop opens over the lobby; Back closes it.
            PlayerStart.Line("click _shopBtn");
            Assert.True(c._wholeShopUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.False(c._wholeShopUI.IsVisible());
            Assert.True(c._tmpLobbyUI.IsVisible());

            PlayerStart.Line("click _start");
            Assert.Equal(EGameMode.campaignEpisode, c._tmpLobbyUI._mode);
            Assert.True(c._episodeSelectMenuUI.IsVisible());
            Assert.False(c._gunshipSelectUI.IsVisible());
            Assert.False(c._gunshipInfoUI.IsVisible());
            PlayerStart.Line("Backspace");
            Assert.Equal(EGameMode.lobby, c._tmpLobbyUI._mode);
            Assert.False(c._episodeSelectMenuUI.IsVisible());
            Assert.True(c._gunshipInfoUI.IsVisible());

            // A click on nothing shown is told, and changes nothing.
            Assert.Equal("nothing shown is named _shopBtn#2", PlayerStart.Line("click _shopBtn#2"));
            Assert.False(c._wholeShopUI.IsVisible());

            // Back on the lobby's first screen: the lobby panel takes it and stays; Escape (Android's back key) quits.
            PlayerStart.Line("Backspace");
            Assert.Equal(EGameMode.lobby, c._tmpLobbyUI._mode);
            Assert.True(c._tmpLobbyUI.IsVisible());
            Assert.False(Application.quitRequested);
            PlayerStart.Line("Escape");
            Assert.True(Application.quitRequested);
            Assert.DoesNotContain(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.StartsWith("Exception"));
        }

        [Fact]
        public void UIManagerGivesInputToTheTopActivePanelUntilOneTakesIt()
        {
            UIManager ui = UIManager.instance;
            ui.Clear();
            var calls = new List<string>();
            TELRATO.UI.Panel bottom = Panel("bottom", calls, true);
            TELRATO.UI.Panel middle = Panel("middle", calls, true);
            TELRATO.UI.Panel top = Panel("top", calls, false);
            ui.AddPanel(bottom);
            ui.AddPanel(middle);
            ui.AddPanel(top);

            // The top panel takes OK (returns false): the ones under it get nothing.
            ui.OnOk();
            Assert.Equal(new[] { "top" }, calls);

            // Added again, a panel moves to the top; a panel that passes (true) hands the input down.
            calls.Clear();
            ui.AddPanel(middle);
            Assert.Same(middle, ui.FindLastPanel());
            ui.OnOk();
            Assert.Equal(new[] { "middle", "top" }, calls);

            // An inactive panel is skipped; FirstPanel puts a panel last in line.
            calls.Clear();
            top.gameObject.SetActive(false);
            ui.FirstPanel(middle);
            ui.OnOk();
            Assert.Equal(new[] { "bottom", "middle" }, calls);

            // Back, page and slide skip a panel whose parent is hidden; OK still reaches it.
            calls.Clear();
            top.gameObject.SetActive(true);
            GameObject layer = new GameObject("layer");
            top.transform.SetParent(layer.transform);
            layer.SetActive(false);
            ui.OnBack();
            ui.OnOk();
            Assert.Equal(new[] { "back bottom", "back middle", "top" }, calls);

            // A removed panel gets no input.
            calls.Clear();
            ui.RemovePanel(top);
            ui.RemovePanel(bottom);
            ui.OnOk();
            Assert.Equal(new[] { "middle" }, calls);
            ui.Clear();
        }

        [Fact]
        public void TypedKeysReachOnlyTheUICommandsThatAreBound()
        {
            ContentsManager c = StartToLobby();
            var calls = new List<string>();
            TELRATO.UI.Panel top = Panel("top", calls, false);
            top._funcPageUp = () => { calls.Add("page up"); return false; };
            top._funcSlideX = (v) => { if (v != 0f) calls.Add("slide " + v); return false; };
            top._funcHelp = () => { calls.Add("help"); return false; };
            UIManager.instance.AddPanel(top);

            PlayerStart.Line("Return");
            PlayerStart.Line("PageUp");
            PlayerStart.Line("RightArrow");
            PlayerStart.Line("LeftArrow");
            PlayerStart.Line("H");
            Assert.Equal(new[] { "top", "page up", "slide 1", "slide -1", "help" }, calls);

            // Unbound, OK reaches no panel.
            calls.Clear();
            CommandManager.instance.UIInput(false, true);
            PlayerStart.Line("Return");
            Assert.Empty(calls);
            CommandManager.instance.UIInput(true, true);
            PlayerStart.Line("Return");
            Assert.Equal(new[] { "top" }, calls);
        }

        // The shop's Yes/No box is the top panel: OK is its Yes (the purchase), and the shop under it gets nothing.
        [Fact]
        public void OKOnAMessageBoxAnswersItAndStopsThere()
        {
            ContentsManager c = StartToLobby();
            PlayerStart.Line("click _shopBtn");
            int dollar = InventoryManager.instance.GetDollar();
            PlayerStart.Line("click ItemPacks1/_button");
            Assert.True(c._messageBoxUI.IsVisible());

            PlayerStart.Line("Return");
            Assert.False(c._messageBoxUI.IsVisible());
            Assert.True(c._wholeShopUI.IsVisible());
            Assert.Equal(dollar - 300, InventoryManager.instance.GetDollar());
        }

        // A box whose answer opens another box leaves that one open, to be answered in turn.
        [Fact]
        public void ABoxOpenedByAnAnswerStaysOpen()
        {
            ContentsManager c = StartToLobby();
            var box = c._messageBoxUI;
            box.MessageBoxYesNo(null, "first", yes => box.MessageBoxOK(null, "second"));
            PlayerStart.Line("Return");
            Assert.True(box.IsVisible());
            Assert.Equal("second", Screens.Inspector<UnityEngine.UI.Text>(box, "_descText").text);
            PlayerStart.Line("Return");
            Assert.False(box.IsVisible());
        }

        static TELRATO.UI.Panel Panel(string name, List<string> calls, bool passOn)
        {
            TELRATO.UI.Panel panel = new GameObject(name).AddComponent<TELRATO.UI.Panel>();
            panel._funcOK = () => { calls.Add(name); return passOn; };
            panel._funcBack = () => { calls.Add("back " + name); return true; };
            return panel;
        }

        // The start as player runs it, with the Lobby scene's gunship model manager, up to the lobby menu.
        internal static ContentsManager StartToLobby()
        {
            // A fresh process: screens new, the startup flag clear.
            TSingleton<ContentsManager>.instance.Release();
            typeof(Framework).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(Application).GetProperty("quitRequested").SetValue(null, false);
            PlayerStart.RegisterScenes();
            PlayerStart.ToLobby();
            Assert.True(TSingleton<ContentsManager>.instance._tmpLobbyUI.IsVisible());
            return TSingleton<ContentsManager>.instance;
        }
    }
}
