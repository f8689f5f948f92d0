using System.Collections.Generic;
using System.Reflection;
using TELRATO.Contents.UI;
using UnityEngine;
using UnityEngine.UI;
using Welmeza.Billing;
using Xunit;
using static TELRATO.Tests.Screens;

namespace TELRATO.Tests
{
    // the full-game purchase goes through IAPManager to billing, which answers unpaid; the trial
    // gates follow IAPManager.HasProduct.
    public class PurchaseTest : GameTest
    {
        readonly ContentsManager _contents = TSingleton<ContentsManager>.instance;
        Item_GunshipTreeSelectSlot _treeSlot;
        Item_StageSelectSlot _stageSlot;

        public PurchaseTest()
        {
            TableManager.instance.LoadIntrodata();
            TableManager.instance.Load();
            // As Framework's first start-up step, then the publisher sign-in of the intro.
            IAPManager.instance.DoNothing();
            IXRENIXDradevoManager.AutoLogin();
            PlayerLoop.RunFrame();
        }

        public override void Dispose()
        {
            DradevoInAppManager.SetBought("product_2", false);
            base.Dispose();
        }

        [Fact]
        public void BuyButtonGoesThroughBillingAndComesBackUnpaid()
        {
            _contents._gunshipInfoUI.Show();
            Button package = Inspector<Button>(_contents._gunshipInfoUI, "_buyAllPackage");
            Assert.True(package.gameObject.activeSelf);

            package.onClick.Invoke();
            Assert.True(_contents._purchaseUI.IsVisible());
            Assert.False(package.gameObject.activeSelf);

            int logged = Debug.lines.Count;
            Inspector<Button>(_contents._purchaseUI, "_buyBtn").onClick.Invoke();

            Assert.Contains(Debug.lines.GetRange(logged, Debug.lines.Count - logged), l => l.Contains("Purchase failed : product_2"));
            Assert.False(IAPManager.instance.HasProduct());
            Assert.False(Inspector<GameObject>(_contents._purchaseUI, "_purchaseGroup").activeSelf);
            Assert.False(Inspector<GameObject>(_contents._purchaseUI, "_noticeGroup").activeSelf);
            // The unpaid answer refreshes the screens: the package offer is back.
            Assert.True(package.gameObject.activeSelf);
        }

        [Fact]
        public void TrialGatesOpenOnlyWhenBillingReportsTheProductBought()
        {
            Singleton<CampaignManager>.instance.episode = 2;
            Singleton<CampaignManager>.instance.stage = 5;
            _contents._gunshipInfoUI.Load();
            _contents._episodeSelectMenuUI.Load();
            _contents._missionSettingMenuUI.Load();
            _contents._gunshipBuyUI.Load();
            // One slot of the gunship tree, placed as GunshipTreeUI.UpdateTree places each.
            _contents._gunshipTreeUI._gunshipTreeItems = new Dictionary<int, Item_GunshipTreeSelectSlot>();
            _treeSlot = ResourceManager.instance.LoadResource<GameObject>("ui_Item_GunshipTreeSelectSlot_CURVED").GetComponent<Item_GunshipTreeSelectSlot>();
            _treeSlot.Initialize(11);
            // A stage slot of the stage-select panel: a button carrying the slot.
            _stageSlot = Inspector<Item_StageSelectSlot[]>(Prefab<Panel_StageSelectMenu>("ui_Panel_StageSelectMenu_CURVED"), "_item")[0];
            IAPManager.instance.CheckIApUI(false);
            Assert.Equal(new[] { false, false, false, false, false, false }, Gates());

            // The inventory is read when billing is set up, as at the next start.
            DradevoInAppManager.SetBought("product_2");
            IAPManager.ReleaseInstance();
            IAPManager.instance.DoNothing();
            PlayerLoop.RunFrame();

            Assert.True(IAPManager.instance.HasProduct());
            Assert.Equal(new[] { true, true, true, true, true, true }, Gates());
        }

        // Whether each trial gate is open, read after the screens redraw as they do when shown.
        bool[] Gates()
        {
            _stageSlot.SetData(5, false, false, false);

            Panel_GunshipBuy buyPanel = Field<Panel_GunshipBuy>(_contents._gunshipBuyUI, "_panel");
            buyPanel.SetButton(EHaveState.BuyAble);

            _treeSlot.haveState = EHaveState.BuyAble;

            return new[]
            {
                _stageSlot.GetComponent<Button>().interactable,
                Inspector<Button>(_contents._missionSettingMenuUI, "_startButton").gameObject.activeSelf,
                !Inspector<Button>(_contents._episodeSelectMenuUI, "_buyAllPackage").gameObject.activeSelf,
                !Inspector<Button>(_contents._gunshipInfoUI, "_buyAllPackage").gameObject.activeSelf,
                Inspector<Button>(_contents._gunshipBuyUI, "_buyButton").gameObject.activeSelf,
                _treeSlot._haveText.text == TableManager.instance.language.GetLanguage(EStrIndex.GunshipBuy_Buy),
            };
        }

        // The prefab ResourceManager loads for a UI name.
        static T Prefab<T>(string name) where T : Component
        {
            string path = name.Replace("ui_", OptionMgr.instance.LanguageUIKey);
            return Resources.Load<T>("ResourcesInGame/" + path.Substring(0, path.IndexOf('_')) + "/" + path);
        }

    }
}
