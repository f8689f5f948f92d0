/*
 * Builds the lobby's old front end by hand, then drives it the way a player would: partner cards,
 * the old gunship tree and buy screen, and the PvP screens. Each test calls Scene to create the
 * popups, top bar, gunship view and screens, wiring every field and button listener in code. It
 * then presses slots and clicks buttons, confirms popups, and checks the inventory and the "Data"
 * sections that Saved reads from SaveData.json. A local game server is started per test and its
 * address is handed to the game through TELRATO_GAME_SERVER before the lobby starts. Online
 * creates an account through the login screen, and Rival switches to a second account to put a
 * defence on the server.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace TELRATO.Tests
{
    // the old front end (FrontEndUI) as the lobby scene holds it: its screens switched with ChangeMode, each screen's
    // action on the inventory and the save.
    public class FrontEndTest : GameTest
    {
        /// <summary>
        /// Set only by Scene, so tests that call ChangeMode or OnBack must build the scene first.
        /// </summary>
        FrontEndUI _frontEnd;

        public FrontEndTest()
        {
            // Also done in Dispose; this call covers the first test run in a process, before any
            // Dispose has happened.
            FreshNet();
            // Start is given 0 and its return value becomes the port in the URL; the variable is
            // set before Lobby.Start, so anything the lobby reads at start-up sees this address.
            Environment.SetEnvironmentVariable("TELRATO_GAME_SERVER", "http://127.0.0.1:" + GameServer.Server.Start(0));
            Lobby.Start();
        }

        public override void Dispose()
        {
            GameServer.Server.Stop();
            Lobby.Stop();
            // The base teardown runs only after the server and lobby have stopped.
            base.Dispose();
            // Reset after the base teardown, which ends the test's objects, so the next test
            // cannot reach a manager whose helper object is already gone.
            FreshNet();
        }

        // The network manager lives for the process and holds the request helper object a test's end destroys: each
        // test (and the next one) gets a new one, as a new process would.
        static void FreshNet()
        {
            // Nulls the private static field by reflection, so the next access to CNetMgr gets a
            // new instance; if the field is renamed, GetField returns null and this line throws.
            typeof(CNetMgr).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Creates a named GameObject, parented without keeping world position when a parent is
        /// given. For example, Make&lt;Button&gt;("Ok", popup.messagePopup) gives a child "Ok"
        /// holding a RectTransform, an Image and the Button.
        /// </summary>
        static T Make<T>(string name, Component parent = null) where T : Component
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent.transform, false);
            // Skipped when T itself is RectTransform, because the final AddComponent adds that
            // one.
            if (typeof(T) != typeof(RectTransform))
                go.AddComponent<RectTransform>();
            // Every Selectable (Button, Toggle, InputField) also gets an Image alongside it.
            if (typeof(Selectable).IsAssignableFrom(typeof(T)))
                go.AddComponent<Image>();
            return go.AddComponent<T>();
        }

        static void Click(Component c)
        {
            // Sends the click straight to the object's handlers with no raycast, so a Button's
            // onClick listeners run even though nothing is drawn.
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        JsonData Saved(string section)
        {
            // Returns data.<section>.Data from the save file. For example,
            // Saved("money")[0]["ItemValue"] reads the first money row's value.
            return JsonMapper.ToObject(File.ReadAllText(Path.Combine(DataPath, "SaveData.json")))["data"][section]["Data"];
        }

        // The scene's front end: its shared popups, top bar, button navigation, gunship view and the screens.
        void Scene(EGameMode first)
        {
            // The starting mode is stored before any screen exists; the tests pass module,
            // gunshipTree or pvp.
            TSingleton<ContentsManager>.instance._tmpLobbyUI._mode = first;

            // The shared message popup that Popup returns: its OK, No and Cancel buttons and its
            // text are what the buy, equip and enchant confirmations use.
            var popup = Make<PopupUI>("PopupUI");
            popup.messagePopup = Make<MessagePopup>("MessagePopup", popup);
            popup.messagePopup.btnOk = Make<Button>("Ok", popup.messagePopup);
            popup.messagePopup.btnNo = Make<Button>("No", popup.messagePopup);
            popup.messagePopup.btnCancel = Make<Button>("Cancel", popup.messagePopup);
            popup.messagePopup.message = Make<Text>("Message", popup.messagePopup);
            popup.moduleEnchantPopup = Make<PartnerCardEnchantPopup>("EnchantPopup", popup);
            popup.modulePackPopup = Make<PartnerCardPackPopup>("PackPopup", popup);

            var top = Make<TopUI>("TopUI");
            top.mainTitle = Make<Text>("Main", top);
            top.subTitle = Make<Text>("Sub", top);
            top.goldValue = Make<Text>("Gold", top);
            top.dollarValue = Make<Text>("Dollar", top);
            top.hiddenObject = new GameObject("Hidden");
            Make<ButtonNavigation>("ButtonNavigation");

            // The gunship view needs its loading widgets, index labels, camera and look point
            // filled in before the owned gunship is added.
            var select = Make<NewSelectGunshipUI>("SelectGunship");
            select.loadingBG = Make<RectTransform>("LoadingBG", select);
            select.loadingLabel = Make<Text>("LoadingLabel", select);
            select._curGunshipIndex = Make<Text>("Cur", select);
            select._maxGunshipIndex = Make<Text>("Max", select);
            select._cameraLookPos = Make<Transform>("Look", select);
            select._mainCamera = Make<Camera>("Camera", select);
            // The model manager is taken from the scene that Lobby.Start has already built.
            select._gunshipModelManager = UnityEngine.Object.FindObjectOfType<GunshipModelManager>();
            // The gunship view lists the owned gunships its buy screen adds (AddNewGunship); the first run owns the default one.
            select.AddNewGunship(11002001);

            // As a scene loads: every field set before the screens wake.
            var screens = new GameObject("Screens").transform;
            // Components added under an inactive parent do not get Awake until it is activated, so
            // none of the screens below starts with unset references.
            screens.gameObject.SetActive(false);
            PartnerScreen(screens);
            TreeScreens(screens);
            PvPScreens(screens);
            screens.gameObject.SetActive(true);

            // Created after the screens are active, so it can find them already awake.
            _frontEnd = Make<FrontEndUI>("FrontEnd");
            // A linear 0 to 1 opacity curve.
            _frontEnd.panelOpaCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
            // The sprite arrays hold only nulls; they are sized 8, 8, 32 and 4, so an index inside
            // those ranges reads null rather than throwing.
            _frontEnd._imageGunshipIcon = new Sprite[8];
            _frontEnd._imageLevelS = new Sprite[8];
            _frontEnd._imageWeaponS = new Sprite[32];
            _frontEnd._imageClass = new Sprite[4];
            // Two frames, so the Start methods of the new objects run before the test acts.
            Lobby.Run(2);
        }

        /// <summary>
        /// Builds the partner-card screen. The slot manager and the screen share one inventory, one
        /// enchant panel and one shop object, each assigned to both fields. Equip, Enchant and Buy
        /// are wired here to OnEquip, OnCardEnchant and OnBuyCardPack.
        /// </summary>
        PartnerUI PartnerScreen(Component parent)
        {
            var ui = Make<PartnerUI>("PartnerUI", parent);
            var mgr = ui._pSlotMgr = Make<PartnerSlotMgr>("SlotMgr", ui);
            mgr._rtfItemPanel = Make<RectTransform>("Items", mgr);
            // The slot and pack templates; with two cards in the inventory, the tests find two
            // PartnerCardSlot objects under the item panel.
            mgr._OrgCardSlot = CardSlot(mgr);
            mgr._OrgPackSlot = Make<PartnerPackSlot>("PackSlot", mgr);
            mgr._OrgPackSlot._ImageBG = Make<Image>("BG", mgr._OrgPackSlot);
            // Four background sprite states, all null.
            mgr._OrgPackSlot._spriteState = new Sprite[4];
            mgr._OrgPackSlot._TxtCost = Make<Text>("Cost", mgr._OrgPackSlot);
            mgr._btnGradeSorting = Make<Button>("Grade", mgr);
            mgr._btnIndexSorting = Make<Button>("Index", mgr);
            mgr._spriteButtonState = new Sprite[3];

            var inv = ui._pCardInventory = mgr._pPartnerCardInventory = Make<PartnerCardInventory>("Inventory", ui);
            inv._rtCardInformation = Make<RectTransform>("Info", inv);
            inv._btnCardRefund = Make<Button>("Refund", inv);
            inv._btnCardEquip = Make<Button>("Equip", inv);
            // Only Equip gets a listener here; Refund and UnEquip stay unwired, so clicking them
            // does nothing in these tests.
            inv._btnCardEquip.onClick.AddListener(inv.OnEquip);
            inv._txtEquip = Make<Text>("EquipText", inv);
            inv._btnCardUnEquip = Make<Button>("UnEquip", inv);
            inv._pslotMgr = mgr;

            var enchant = ui._pCardEnchant = mgr._pPartnerCardEnchant = Make<PartnerCardEnchant>("Enchant", ui);
            // Index 0 is the enchant target and index 1 the material; the enchant button asks for
            // confirmation only once both hold a card.
            enchant._pSlot = new[] { Make<PartnerCardEnchantSlot>("Target", enchant), Make<PartnerCardEnchantSlot>("Material", enchant) };
            enchant._pslotMgr = mgr;
            enchant._btnEnchant = Make<Button>("EnchantButton", enchant);
            enchant._btnEnchant.onClick.AddListener(enchant.OnCardEnchant);
            enchant._txtEnchant = Make<Text>("EnchantText", enchant);

            var shop = ui._pCardShop = mgr._PartnerCardShop = Make<PartnerCardShop>("Shop", ui);
            shop._TextTip = Make<Text>("Tip", shop);
            shop._TextCost = Make<Text>("Cost", shop);
            shop._btnBuy = Make<Button>("Buy", shop);
            shop._btnBuy.onClick.AddListener(shop.OnBuyCardPack);
            shop._txtBuy = Make<Text>("BuyText", shop);

            mgr._FirstToggle = Make<Toggle>("InventoryTab", ui);
            // The toggle's value is ignored, so turning it either on or off switches to the
            // inventory.
            mgr._FirstToggle.onValueChanged.AddListener(on => ui.ChangeUI((int)EModuleUIType.Inventory));
            return ui;
        }

        /// <summary>
        /// The tree gets a scroll view with a single item child; the buy screen gets three weapon
        /// panels and two special-weapon panels.
        /// </summary>
        static void TreeScreens(Component parent)
        {
            var tree = Make<GunshipTreeUI_old>("GunshipTree", parent);
            tree._scrollRect = Make<ScrollRect>("MainScroll", tree);
            Make<RectTransform>("ScrollItem", tree._scrollRect);

            var buy = Make<GunshipBuyUI_old>("GunshipBuy", parent);
            buy._gunShipPay = Make<Text>("Pay", buy);
            buy._weaponInfo = new[] { WeaponInfo(buy), WeaponInfo(buy), WeaponInfo(buy) };
            buy._spWeaponInfo = new[] { WeaponInfo(buy), WeaponInfo(buy) };
            buy._buyGunship = Make<Button>("Buy", buy);
            buy._buyGunship.onClick.AddListener(buy.OnBuy);
            // A text child under the buy button, as a button label.
            Make<Text>("Label", buy._buyGunship);
        }

        /// <summary>
        /// Makes n named children, for example Many&lt;Text&gt;("Unit", user, 4) gives Unit0 to
        /// Unit3; with n = 0 the result is an empty array.
        /// </summary>
        static T[] Many<T>(string name, Component parent, int n) where T : Component
        {
            var list = new T[n];
            for (int i = 0; i < n; i++)
                list[i] = Make<T>(name + i, parent);
            return list;
        }

        /// <summary>
        /// The match screen gets three player rows of four unit texts and icons each; the select
        /// screen gets four defence slots, each made of a background, name, image and selection
        /// mark.
        /// </summary>
        static void PvPScreens(Component parent)
        {
            var match = Make<PvPMatchUI>("PvPMatch", parent);
            match._text = Make<Text>("Text", match);
            match._buttonText = Make<Text>("ButtonText", match);
            match._listMatchUserUI = Many<PvPMatchUserUI>("User", match, 3);
            foreach (var user in match._listMatchUserUI)
            {
                user._imageBG = Make<Image>("BG", user);
                user._name = Make<Text>("Name", user);
                user._aText = Many<Text>("Unit", user, 4);
                user._aImage = Many<Image>("Icon", user, 4);
            }

            var select = Make<PvPSelectUnitUI>("PvPSelect", parent);
            select._imageStart = Make<Image>("Start", select);
            select._textStart = Make<Text>("StartText", select);
            select._aImageBG = Many<Image>("SlotBG", select, 4);
            select._aUnitName = Many<Text>("SlotName", select, 4);
            select._aUnitImage = Many<Image>("SlotImage", select, 4);
            select._aSelectImage = Many<Image>("SlotSelect", select, 4);
            select._pvpUnitListUI = Make<PvPUnitListUI>("UnitList", select);
            // The unit list also carries the scroll that builds its gunship entries.
            var scroll = select._pvpUnitListUI.gameObject.AddComponent<GunshipSelectScroll>();
            scroll._selectGunshipItemLayer = Make<RectTransform>("Layer", scroll);
            var item = Make<SelectGunshipItem>("GunshipItem", scroll);
            item._nameText = Make<Text>("Name", item);
            item.gunshipIcon = Make<Image>("Icon", item);
            item.gunshipIconLevel = Make<Image>("Level", item);
            item._gunshipClass = Make<Image>("Class", item);
            item._gunshipTier = Make<Text>("Tier", item);
            item._pvpSelectIcon = Make<Image>("PvPSelect", item);
            // The item built here serves as the prefab the scroll copies, and it stays in the
            // scene under the scroll.
            scroll._selectGunshipItemPref = item.gameObject;
        }

        static GunshipBuyInWeaponUI WeaponInfo(Component parent)
        {
            var info = Make<GunshipBuyInWeaponUI>("Weapon", parent);
            info._weaponName = Make<Text>("Name", info);
            info._noWeaponBG = Make<Image>("NoWeapon", info);
            info._weaponBG = Make<Image>("BG", info);
            info._weaponIcon = Make<Image>("Icon", info);
            return info;
        }

        static PartnerCardSlot CardSlot(Component parent)
        {
            var slot = Make<PartnerCardSlot>("CardSlot", parent);
            slot._ImageBG = Make<Image>("BG", slot);
            slot._spriteState = new Sprite[4];
            slot.TextName = Make<Text>("Name", slot);
            slot._ImageGrade = Make<Image>("Grade", slot);
            slot._ImagePartner = Make<Image>("Partner", slot);
            slot._imageEquiped = Make<Image>("Equiped", slot);
            // An empty attribute list, so a slot shows no attribute icons.
            slot._ImageAttributes = new Image[0];
            slot._Regist = Make<Image>("Regist", slot);
            return slot;
        }

        // Logged in on the game-server stand-in through the login screen, as the player does.
        static void Online(string pilot = "pilot")
        {
            // Each call makes a new login screen, so a later call logs in as a different pilot on
            // the same device.
            var login = new GameObject("Login").AddComponent<Login>();
            login.id = Make<Text>("id", login);
            login.id.text = pilot;
            login.pass = Make<InputField>("pass", login);
            login.pass.text = "pw";
            login.loginButton = Make<Button>("login", login);
            login.createButton = Make<Button>("create", login);
            login.offlineBtn = new GameObject("offline");
            // Two frames let the login screen start before the button action runs.
            Lobby.Run(2);
            // Creates the account rather than logging in, so each pilot name works on a fresh
            // server.
            login.OnCreateID();
            // Three frames give the server's reply time to come back and be applied.
            Lobby.Run(3);
        }

        // Another player's device: an account with its defence set on the server.
        static void Rival()
        {
            Online("rival");
            // The default gunship is put on defence and sent to the server as the rival's.
            UserData.instance.Defender.slot1 = 11002001;
            TSingleton<GameMsgHandler>.instance.OnSend(new PvPSetDefenderRequest());
            Lobby.Run(3);
            // Cleared only locally, after the request has gone out; the later match search still
            // gets 11002001 from the server.
            UserData.instance.Defender.slot1 = 0;
        }

        static MessagePopup Popup { get { return PopupUI.instance.messagePopup; } }

        // The partner-card screen opens on its inventory; a card is equipped on the selected gunship and saved; the
        // shop lists the packs of the shop table and a pack's buy asks, then refuses offline and saves to the server online.
        [Fact]
        public void PartnerCardsOpenEquipAndBuy()
        {
            // Two cards with item index 8001, both unequipped.
            ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 8001);
            ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 8001);
            Scene(EGameMode.module);
            var ui = UnityEngine.Object.FindObjectOfType<PartnerUI>();
            var slots = ui._pSlotMgr._rtfItemPanel.GetComponentsInChildren<PartnerCardSlot>();
            Assert.True(ui._pCardInventory.gameObject.activeSelf);
            Assert.False(ui._pCardShop.gameObject.activeSelf);
            Assert.Equal(2, slots.Length);
            Assert.Equal(TableManager.instance.language.GetLanguage(921001), slots[1].TextName.text);

            // The press selects the second card, and the Equip click puts it on the default
            // gunship's serial number.
            slots[1].OnHandler();
            Click(ui._pCardInventory._btnCardEquip);
            long unitSN = InventoryManager.instance.GetSN(EItemType.Unit, 11002001);
            Assert.Equal(unitSN, slots[1].CardData.UnitSN);
            Assert.Equal(0, slots[0].CardData.UnitSN);
            Assert.True(slots[1].Equiped);
            // The equip is already in the save file, with no extra frames run.
            Assert.Contains(Lobby.Rows(Saved("module")), m => (long)m["ItemSN"] == slots[1].CardData.ItemSN && (long)m["UnitSN"] == unitSN);

            ui.ChangeUI((int)EModuleUIType.Shop);
            Assert.False(ui._pCardInventory.gameObject.activeSelf);
            var packs = ui._pSlotMgr._rtfItemPanel.GetComponentsInChildren<PartnerPackSlot>();
            Assert.Equal("500", Assert.Single(packs)._TxtCost.text);
            packs[0].OnHandler();
            Click(ui._pCardShop._btnBuy);
            // The buy first asks; the answer comes only on OK.
            Assert.Equal(TableManager.instance.language.GetLanguage(EStrIndex.Module_Shop_Buy_Question), Popup.message.text);
            Popup.OnOK();
            Assert.Equal("Failed OffLine Status", Popup.message.text);
            // Offline, the money and the card count stay at 5000 and 2.
            Assert.Equal(5000, InventoryManager.instance.GetDollar());
            Assert.Equal(2, InventoryManager.instance.FindItemListOfType(EItemType.Module).Count);

            // Online the confirmed buy takes the shop table's price, adds the pack table's card, saves it and sends the
            // save to the server. The save and load requests read a gold balance, which a new game does not have.
            ItemManager.instance.CreateMoney(EItemType.Gold, 10);
            Online();
            // 5000 minus 1000 leaves 4000; the 500 pack then leaves 3500.
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 1000);
            Click(ui._pCardShop._btnBuy);
            Popup.OnOK();
            Lobby.Run(3);
            Assert.Equal(3500, InventoryManager.instance.GetDollar());
            var cards = InventoryManager.instance.FindItemListOfType(EItemType.Module);
            Assert.Equal(3, cards.Count);
            Assert.Equal(8001, cards[2].ItemInfo.ItemIndex);
            Assert.Contains(Lobby.Rows(Saved("module")), m => (long)m["ItemSN"] == cards[2].ItemInfo.ItemSN);
            // The money drops to 2500 locally; the server's reply to GetRequest brings it back to
            // 3500, showing the buy reached the server.
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 1000);
            TSingleton<GameMsgHandler>.instance.OnSend(new GetRequest());
            Lobby.Run(3);
            Assert.Equal(3500, InventoryManager.instance.GetDollar());
        }

        // The old gunship tree lists the tree table's gunships; one bought through the old buy screen is refused short
        // of its price, else takes it, is owned and saved, and its tree slot shows it owned. Back, after the screen
        // change has ended, leaves the tree.
        [Fact]
        public void OldGunshipTreeBuy()
        {
            Scene(EGameMode.gunshipTree);
            var tree = UnityEngine.Object.FindObjectOfType<GunshipTreeUI_old>();
            // The items are keyed, not listed by position: there are five of them, and one sits
            // under key 12.
            Assert.Equal(5, tree._gunshipTreeItems.Count);
            GunshipTreeItem item = tree._gunshipTreeItems[12];
            Assert.Equal(EHaveState.BuyAble, item.haveState);

            // The slot's press sets the gunship to buy on the gunship view (its switch goes to the newer lobby's screens).
            NewSelectGunshipUI.instance.SetBuyGunship(11002002, item.haveState);
            _frontEnd.ChangeMode(EGameMode.gunshipBuy);
            // 130 frames let the screen change finish before the buy screen is looked up.
            Lobby.Run(130);
            var buy = UnityEngine.Object.FindObjectOfType<GunshipBuyUI_old>();
            // The price is shown with a thousands separator.
            Assert.Equal("1,500", buy._gunShipPay.text);
            // Short of its price the buy is refused.
            InventoryManager.instance.RemoveMoney(EItemType.Dollar, 4000);
            // 5000 minus 4000 leaves 1000, short of 1500, so the confirmed buy is refused.
            Click(buy._buyGunship);
            Popup.OnOK();
            Assert.Equal("Not enough dollars.", Popup.message.text);
            Assert.Equal(0, InventoryManager.instance.GetSN(EItemType.Unit, 11002002));
            // Back to 5000; the buy then leaves 3500.
            ItemManager.instance.CreateMoney(EItemType.Dollar, 4000);
            Click(buy._buyGunship);
            Popup.OnOK();

            Assert.Equal(3500, InventoryManager.instance.GetDollar());
            long sn = InventoryManager.instance.GetSN(EItemType.Unit, 11002002);
            Assert.NotEqual(0, sn);
            // The tree item's own state changes to owned, without rebuilding the tree.
            Assert.Equal(EHaveState.Have, item.haveState);
            Assert.Equal(3500, (int)Saved("money")[0]["ItemValue"]);
            Assert.Contains(Lobby.Rows(Saved("unit")), u => (long)u["ItemSN"] == sn);

            // Back from the buy screen returns the mode all the way to the lobby.
            _frontEnd.OnBack();
            Assert.Equal(EGameMode.lobby, TSingleton<ContentsManager>.instance._tmpLobbyUI._mode);
        }

        // Online, the unit screen puts the picked gunship on defence, saved and sent to the server; the rival's match
        // screen search then gets that defence.
        [Fact]
        public void PvPMatchScreensReachTheServer()
        {
            Online();
            Scene(EGameMode.pvp);
            var match = UnityEngine.Object.FindObjectOfType<PvPMatchUI>();
            _frontEnd.ChangeMode(EGameMode.pvpSelect);
            Lobby.Run(130);
            var select = UnityEngine.Object.FindObjectOfType<PvPSelectUnitUI>();
            // The first list entry is the one gunship owned, 11002001.
            select._pvpUnitListUI.SelectItem(0);
            Assert.True(select._aUnitName[0].enabled);
            // Start saves the defence and sends it; three frames let the reply land.
            select.OnStartClick();
            Lobby.Run(3);
            Assert.Equal(11002001, UserData.instance.Defender.slot1);
            Assert.Equal(11002001, (int)Saved("defender")["slot1"]);
            // The ally slot is filled from the same defence.
            Assert.Equal(11002001, PvPStageManager.instance.PlayerData.GetPvPPlayerAllyData(0)._unitElem.ItemIndex);

            Rival();
            // Searched from the match screen object built under the first account.
            match.OnSearch();
            Lobby.Run(3);
            Assert.Equal(11002001, PvPStageManager.instance.PlayerData.GetPvPPlayerEnemyData(0)._unitElem.ItemIndex);
        }

        // The enchant button opens only when every enchant slot holds a card: a target without its material is not
        // asked about, and offline no card goes in at all. Confirmed, the material's enchant EXP (module table) goes to
        // the target and the material is gone, saved.
        [Fact]
        public void AnEnchantTakesItsMaterialAndIsRefusedWithout()
        {
            ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 8001);
            ItemManager.instance.CreateItem(EItemType.Module, 1, 0, 0, 8001);
            Scene(EGameMode.module);
            var ui = UnityEngine.Object.FindObjectOfType<PartnerUI>();
            ui.ChangeUI((int)EModuleUIType.Enchant);
            Lobby.Run(1);
            var slots = ui._pSlotMgr._rtfItemPanel.GetComponentsInChildren<PartnerCardSlot>();
            Assert.Equal(2, slots.Length);

            // Offline, the press shows the offline message and the target slot stays empty.
            slots[0].OnHandler();
            Assert.Equal(TableManager.instance.language.GetLanguage(EStrIndex.Module_Enchant_Cant_OffLine), Popup.message.text);
            Assert.Null(ui._pCardEnchant._pSlot[0].CardData);

            Online();
            // The message is hidden first, so the next check on the popup's visibility reflects
            // only the enchant click.
            Popup.SetActive(false);
            slots[0].OnHandler();
            Assert.Same(slots[0].CardData, ui._pCardEnchant._pSlot[0].CardData);
            // With only the target set, the click opens no popup.
            Click(ui._pCardEnchant._btnEnchant);
            Assert.False(Popup.gameObject.activeSelf);

            slots[1].OnHandler();
            Click(ui._pCardEnchant._btnEnchant);
            Assert.True(Popup.gameObject.activeSelf);
            Assert.Equal(TableManager.instance.language.GetLanguage(EStrIndex.Module_Enchant_Question), Popup.message.text);

            var target = slots[0].CardData;
            // The serial number is kept, since the material card is removed on confirm.
            long material = slots[1].CardData.ItemSN;
            Popup.OnOK();
            // The 10 EXP is the material's value; two cards of index 8001 give the target 10.
            Assert.Equal(10, target.ModuleEXP);
            Assert.Same(target, Assert.Single(InventoryManager.instance.FindItemListOfType(EItemType.Module)).ItemInfo);
            var saved = Assert.Single(Lobby.Rows(Saved("module")));
            Assert.Equal(target.ItemSN, (long)saved["ItemSN"]);
            Assert.Equal(10, (int)saved["moduleExp"]);
            // The material slot is emptied after the enchant.
            Assert.Null(ui._pCardEnchant._pSlot[1].CardData);
        }
    }
}
