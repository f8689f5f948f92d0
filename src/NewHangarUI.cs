/*
 * Runs the hangar screen for the currently selected gunship. It finds its child UI parts once,
 * refreshes the gauge, description and selection views, and shows an upgrade button only when the
 * unit's current level offers an upgrade that has not been taken yet. Pressing that button clears
 * and reattaches the parts on the model, then opens a yes/no popup. Its callback checks dollars,
 * records the upgrade, charges the price, saves and refreshes the screen. _upgradeData is shared
 * state: UpdateUpgradeUnit sets it and the callback reads it.
 */
using UnityEngine;

namespace TELRATO
{
    public class NewHangarUI : FrontEndUIBase
    {
        GunshipDescUI _gunshipDesc;
        GunshipGaugeUI _gunshipGauge;
        public AnimationCurve panelSlidCurve;
        public AnimationCurve panelOpaCurve;

        PlayerUnitUpgradeData _upgradeData;
        GameObject _upgradeButton;

        NewHangerPartsInv _newHangerPartsInv;
        PartsDescUI _partsDescUI;

        /// <summary>
        /// This is found in the scene by Init, so it stays null until Initialize has run once.
        /// </summary>
        public GunshipModelManager _GunshipModelManager { get; private set; }
        public NewHangarPartsEffect _HangarPartsEffect { get; private set; }

        private void Start()
        {
            //Refund버튼을 숨긴다
            Transform refundButton = Utility.SearchHierarchyForTransform(transform, "RefundButton");
            // The refund button is deactivated only when it is found and is currently active.
            if (refundButton != null && refundButton.gameObject.activeSelf == true)            
                refundButton.gameObject.SetActive(false);           
        }

        /// <summary>
        /// This guard makes Init run once, so each later Initialize does not add another
        /// NewHangarPartsEffect component.
        /// </summary>
        bool _bInit = false;

        public override void Initialize()
        {
            base.Initialize();

            // Init has to run before UpdateUpgradeUnit, which dereferences _upgradeButton without
            // a null check.
            if (!_bInit)
                Init();

            UpdateGunshipUI();
            UpdateUpgradeUnit();

            //부품 오픈
            if (null != _newHangerPartsInv)
                _newHangerPartsInv.Open();
        }

        /// <summary>
        /// Pushes curSelectGunship into the gauge and the description. On every call it also
        /// searches the scene for the selection window and refreshes it if one is found.
        /// </summary>
        void UpdateGunshipUI()
        {
            //건슈초기 설정
            if (_gunshipGauge != null)
                _gunshipGauge.SetGunshipIndex(Singleton<UserData>.instance.curSelectGunship);

            if (_gunshipDesc != null)
                _gunshipDesc.SetDescGunshipIndex(Singleton<UserData>.instance.curSelectGunship);

            //건쉽선택창
            NewSelectGunshipUI newSGUI = FindObjectOfType<NewSelectGunshipUI>();

            if (newSGUI != null)
                newSGUI.UpdateGunshipUI();
        }

        /// <summary>
        /// Unlike Start, the named buttons and the parts inventory are used here without null
        /// checks. If RefundButton, StartButton, UpgradeButton or a NewHangerPartsInv child is
        /// missing, Init throws.
        /// </summary>
        void Init()
        {
            _gunshipDesc = GetComponentInChildren<GunshipDescUI>();
            _gunshipGauge = GetComponentInChildren<GunshipGaugeUI>();
            _GunshipModelManager = FindObjectOfType<GunshipModelManager>();

            _newHangerPartsInv = GetComponentInChildren<NewHangerPartsInv>();

            _partsDescUI = GetComponentInChildren<PartsDescUI>();

            Transform refundButton = Utility.SearchHierarchyForTransform(transform, "RefundButton");
            Transform startButton = Utility.SearchHierarchyForTransform(transform, "StartButton");

            //인벤 셋팅
            _newHangerPartsInv.Init(this, _partsDescUI,
                refundButton.GetComponent<UnityEngine.UI.Button>(), 
                startButton.GetComponent<UnityEngine.UI.Button>());

            Transform upgradeButton = Utility.SearchHierarchyForTransform(transform, "UpgradeButton");
            _upgradeButton = upgradeButton.gameObject;

            //업그레이드 버튼
            UnityEngine.UI.Text txt = _upgradeButton.GetComponentInChildren<UnityEngine.UI.Text>();

            // The button label comes from the language table by key.
            if (txt != null) txt.text = Singleton<TableManager>.instance.language.GetLanguage(194009);

            //파츠 이펙트
            _HangarPartsEffect = gameObject.AddComponent<NewHangarPartsEffect>();

            _bInit = true;
        }

        /// <summary>
        /// Nothing happens while _upgradeData is null, which UpdateUpgradeUnit sets when the
        /// current level has no upgrade.
        /// </summary>
        public void OnClickUpgrade()
        {
            if (_upgradeData != null)
            {
                ResetParts();

                UnitElem curUnit = Singleton<UserData>.instance.Unit.Find(Singleton<UserData>.instance.curSelectGunship);
                PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(curUnit.ItemIndex);

                // The unit's current level indexes its level group list. The
                // PlayerUnitUpgradeIndex of that level is passed as the popup value and comes back
                // in the callback's value argument.
                PlayerUnitLevelData level = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(unitData.PlayerUnitLevelGroupIndexs[curUnit.MyUnitLevel]);
                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, 11015, CallBackUpgradeUnit, level.PlayerUnitUpgradeIndex);
            }
        }

        /// <summary>
        /// The button is hidden first, so each early return leaves it hidden. That happens when the
        /// level data is missing or an upgrade is already recorded. The quest event is reached only
        /// while UpgradeIndex is 0.
        /// </summary>
        void UpdateUpgradeUnit()
        {
            if (_upgradeButton.activeSelf)
                _upgradeButton.SetActive(false);

            UnitElem curUnit = Singleton<UserData>.instance.Unit.Find(Singleton<UserData>.instance.curSelectGunship);
            PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(curUnit.ItemIndex);
            PlayerUnitLevelData level = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(unitData.PlayerUnitLevelGroupIndexs[curUnit.MyUnitLevel]);

            if (level == null)
                return;

            if (curUnit.UpgradeIndex > 0)
                return;

            //업그레이드가 있을 때, 업그레이드 버튼 표시
            if (level.PlayerUnitUpgradeIndex != 0)
            {
                // The cached row supplies PriceValue for the confirmation callback.
                _upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(level.PlayerUnitUpgradeIndex);

                if (!_upgradeButton.activeSelf)
                    _upgradeButton.SetActive(true);
            }
            else
                _upgradeData = null;

            Singleton<QuestManager>.instance.SetQuestEvent(QuestType.Quest_GunshipUpgrade, curUnit.ItemIndex, 0, 1);
        }

        void CallBackUpgradeUnit(bool ret, object value)
        {
            // A No answer skips straight to the refresh at the end.
            if (ret)
            {
                // 코인 금액 확인
                if (Singleton<InventoryManager>.instance.GetDollar() < _upgradeData.PriceValue)
                {
                    PopupUI popupUI = Singleton<PopupUI>.instance;
                    popupUI.messagePopup.ShowPopup(EMessagePopupType.OK, 11039, null, null);
                }
                else
                {
                    // 진짜 업글
                    // curGunship 값을 변경한다.
                    UnitElem curUnit = Singleton<UserData>.instance.Unit.Find(Singleton<UserData>.instance.curSelectGunship);
                    // The popup was opened with the upgrade index of the unit's current level as its
                    // value, so that index is what gets stored here; a nonzero UpgradeIndex later makes
                    // UpdateUpgradeUnit return before showing the button again.
                    curUnit.UpgradeIndex = (int)value;

                    // 돈차감
                    CalculateMoney(2, _upgradeData.PriceValue);

                    // Saving comes after both the UpgradeIndex change and the charge, so the two
                    // are stored together.
                    Singleton<UserData>.instance.OnSave();

                    // The selected gunship's body material is swapped to show the upgrade.
                    _GunshipModelManager.SetMaterial(Singleton<UserData>.instance.curSelectGunship, "body_01");

                    Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11044, null, null);
                }
            }

            // This refresh runs for both Yes and No. After a successful upgrade, UpdateUpgradeUnit
            // hides the button again.
            UpdateGunshipUI();

            // 버튼에 대한 업그레이드가 가능한지
            UpdateUpgradeUnit();
        }


        /// <summary>
        /// Nothing is done without a model manager. Otherwise all parts are cleared and the
        /// currently equipped list is reattached.
        /// </summary>
        void ResetParts()
        {
            if (_GunshipModelManager != null)
            {
                _GunshipModelManager.ClearParts();

                //현재 할당 된 장착리스트 적용
                if (_newHangerPartsInv != null)
                    _newHangerPartsInv.AttachEquipWeapons();
            }
        }

        //화면 닫기
        public override void Close()
        {
            if (_newHangerPartsInv != null)
                _newHangerPartsInv.Close();
        }

        /// <summary>
        /// Kind 1 pays in gold and kind 2 in dollars. Any other kind removes nothing and still
        /// returns true. For example, with kind 1, a price of 100 and 80 gold, it returns false and
        /// removes nothing.
        /// </summary>
        public bool CalculateMoney(int priceKind, int price)
        {
            bool enough = true;
            switch (priceKind)
            {
                case 1:
                    if (Singleton<InventoryManager>.instance.GetGold() >= price)
                        Singleton<InventoryManager>.instance.RemoveMoney(EItemType.Gold, price);
                    else
                        enough = false;
                    break;

                case 2:
                    if (Singleton<InventoryManager>.instance.GetDollar() >= price)

                        Singleton<InventoryManager>.instance.RemoveMoney(EItemType.Dollar, price);
                    else
                        enough = false;
                    break;
            }

            return enough;
        }
    }
}
