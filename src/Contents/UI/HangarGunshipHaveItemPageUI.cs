/*
 * Lets the player pick spare weapons as upgrade material for the selected gunship, spend them for
 * experience, and level the gunship up once its experience reaches the current level's
 * requirement. UpdateUnitData loads the gunship and its level and upgrade rows, and it has to run
 * before UpdateList, OnCheckSlot or the upgrade methods read _levelData. UpdateList pages, five
 * slots at a time, through weapons that are neither installed nor default weapons. Slot toggles
 * add and remove entries in _selectWeaponList and keep _selectedWeaponItemExp in step, which is
 * mirrored to the material slot panel and the experience gauge. UpgradeGunship removes the
 * selected weapons from the inventory and adds their experience, or hands off to LevelUpGunship,
 * which pays the upgrade price and raises the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO.Contents.UI
{
    public class HangarGunshipHaveItemPageUI : TELRATO.UI.Base<Panel_HangarGunshipHaveItemPage>
    {

        /// <summary>
        /// Filled by reference in UpdateUnitData. The initial instance keeps it non-null before the
        /// first load.
        /// </summary>
        private UnitElem _curUnitElem = new UnitElem();
        private List<WeaponElem> _weaponList = new List<WeaponElem>();
        /// <summary>
        /// The selection survives page changes, because UpdateList turns toggles back on for
        /// weapons in it. Reset (on Hide) and a finished upgrade clear it.
        /// </summary>
        private List<WeaponElem> _selectWeaponList = new List<WeaponElem>();
        private PlayerUnitLevelData _levelData;
        private PlayerUnitUpgradeData _upgradeData;
        /// <summary>
        /// Set by OnCheckSlot. Either flag disables the unselected toggles.
        /// </summary>
        private bool _isExpFull = false;
        private bool _isSlotFull = false;
        private int MAX_SLOT_COUNT = 5;
        private int _pageCount;
        /// <summary>
        /// Sum of _AddExp over the selected weapons, shown as pending experience on the gauge.
        /// </summary>
        private int _selectedWeaponItemExp = 0;
        /// <summary>
        /// Most materials one upgrade can take, and the number of material panel slots that
        /// UpdateMaterialSlot writes.
        /// </summary>
        private int MAX_MATERIAL_COUNT = 10;
        private bool _wait;

        public HangarGunshipHaveItemPageUI()
        {
            panelVRName = "ui_Panel_HangarGunshipHaveItemPage_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // The arrow buttons use the same handlers as the slide gesture.
            _panel._leftPage += OnLeftPage;
            _panel._rightPage += OnRightPage;

            for (int i = 0; i < MAX_SLOT_COUNT; ++i)
            {
                int index = i;
                _panel.GetToggle(index).onValueChanged.RemoveAllListeners();
                _panel.GetToggle(index).onValueChanged.AddListener(
                    (bool on) =>
                    {
                        // The listener runs on both on and off changes; OnSelectWeapon reads the
                        // toggle's current state to decide between adding and removing.
                        _panel.OnClickSound();
                        OnSelectWeapon(_panel.GetWeaponIndex(index), index);
                    }
                );
            }
        }

        void OnLeftPage()
        {
            // At page 0 the count is clamped and the method returns without reloading.
            _pageCount--;

            if (_pageCount < 0)
            {
                _pageCount = 0;
                return;
            }

            // UpdateList may step the page back and return early when it passes the last page, but
            // UpdateExp still runs.
            UpdateList();

            UpdateExp();
        }

        void OnRightPage()
        {
            // There is no upper bound here; UpdateList undoes the increment when it runs past the
            // last page.
            _pageCount++;

            UpdateList();

            UpdateExp();
        }

        public override void Show()
        {
            base.Show();

            if (_panel == null)
            {
                return;
            }

            _panel.GoLastSibling();
            // The page resets to the first, and unit data is reloaded before UpdateList because
            // UpdateList reads _levelData.
            _pageCount = 0;

            UpdateUnitData();
            UpdateList();
        }

        public override void Hide()
        {
            // Reset runs before hiding, so each time the page hides, the selection and slot
            // toggles are cleared. UpdateList calls base.Hide directly, and that path skips this
            // reset.
            Reset();

            base.Hide();
        }

        public override bool OnPageSlideX(float intensity)
        {
            if (intensity != 0.0f)
            {
                if (!_wait)
                {
                    _wait = true;

                    if (intensity < 0)
                        OnLeftPage();
                    else if (intensity > 0)
                        OnRightPage();
                }
            }
            else
            {
                _wait = false;
            }

            return true;
        }

        public void Reset()
        {
            if (_panel == null)
            {
                return;
            }

            _selectedWeaponItemExp = 0;
            // Clearing the list before turning toggles off means any slot listener that runs finds
            // nothing left to remove.
            _selectWeaponList.Clear();

            for (int i = 0; i < MAX_SLOT_COUNT; ++i)
            {
                if (_panel.GetToggle(i).isOn)
                    _panel.GetToggle(i).isOn = false;
            }
        }

        public void UpdateUnitData()
        {
            Singleton<InventoryManager>.instance.FindItem<UnitElem>(Singleton<UserData>.instance.curSelectGunship, EItemType.Unit, ref _curUnitElem);
            PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_curUnitElem.ItemIndex);
            // MyUnitLevel indexes the unit's PlayerUnitLevelGroupIndexs array, so level 2 reads
            // element 2 and then that level row.
            _levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(unitData.PlayerUnitLevelGroupIndexs[_curUnitElem.MyUnitLevel]);
            // This upgrade row supplies the price and the next upgrade index for LevelUpGunship.
            _upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(_levelData.PlayerUnitUpgradeIndex);
            GunshipModelManager._instance.SetMaterial(Singleton<UserData>.instance.curSelectGunship, "body_01");
        }

        public void UpdateList()
        {
            // Once experience meets the requirement, the material list is hidden and only a
            // level-up can follow. base.Show and base.Hide are used so this class's overrides,
            // which reload and reset, do not run from inside the reload.
            if (_curUnitElem.PlayerUnitExpValue >= _levelData.RequiredExpValue)
            {
                if (this.IsVisible() == true)
                    base.Hide();
            }
            else
            {
                if (this.IsVisible() == false)
                    base.Show();
            }

            _weaponList.Clear();
            List<ItemContext> itemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
            for (int i = 0; i < itemList.Count; ++i)
            {
                WeaponElem weapon = (WeaponElem)itemList[i].ItemInfo;
                // Installed weapons (nonzero MyUnitSN) are never offered as material.
                if (weapon.MyUnitSN != 0)
                    continue;

                List<int> list = Singleton<TableManager>.instance.weaponBaseGroupTable.GetAllDefaultWeaponIndexs();
                // Weapons listed as a default for any base group are also left out.
                if (list.Contains(weapon.ItemIndex))
                    continue;

                _weaponList.Add(weapon);
            }

            // Ceiling division, as in the equip page. An empty list gives (-1)/5+1 = 1, so the
            // page still shows "1/1" with five blank slots.
            int maxPageCount = (_weaponList.Count - 1) / MAX_SLOT_COUNT + 1;
            int currentPage = _pageCount + 1;

            // Past the last page, the count steps back and the method returns, leaving the slots
            // and the label unchanged.
            if (maxPageCount < currentPage)
            {
                _pageCount--;
                return;
            }

            int curPageStartIndex = _pageCount * MAX_SLOT_COUNT;
            int idx = 0;
            for (int i = curPageStartIndex; i < curPageStartIndex + MAX_SLOT_COUNT; ++i)
            {
                if (_weaponList.Count <= i)
                {
                    _panel.SetSlotData(idx++, null, 0, 0, EWeaponIconType.gun, 0, false, string.Empty);
                }
                else
                {
                    WeaponElem weaponItem = _weaponList[i];
                    WeaponBaseData weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponItem.ItemIndex);
                    string weaponModelName = string.Empty;

                    if (weaponItem.MyUnitIndex == 0)
                    {
                        weaponItem.MyUnitIndex = Singleton<TableManager>.instance.playerUnitTable.FindUnitIndexByWeaponBaseGroupIndex(weaponItem.WeaponBaseGroupIndex);
                    }

                    int weaponModelNameIndex = Singleton<TableManager>.instance.playerUnitTable.GetData(weaponItem.MyUnitIndex).UnitName;
                    weaponModelName = Singleton<TableManager>.instance.language.GetLanguage(weaponModelNameIndex);

                    _panel.SetSlotData(
                        index: idx, 
                        weaponIndex: weaponItem, 
                        iconKind: weaponData._weaponKindIndex, 
                        iconImage: weaponData._iHangar_Icon, 
                        typeImage: Singleton<TableManager>.instance.weaponbasetable.GetWeaponTypeIcon(weaponData._iWeaponIndex), 
                        tire: weaponData._iTire, 
                        isEquip: false, 
                        gunshipName: weaponModelName
                    );

                    // Selection is checked by reference, so returning to a page turns selected
                    // weapons' toggles back on.
                    bool isSelected = false;
                    for (int j = 0; j < _selectWeaponList.Count; ++j)
                    {
                        if (_selectWeaponList[j] == weaponItem)
                        {
                            isSelected = true;
                            break;
                        }
                    }
                    // If setting isOn runs the slot listener, OnSelectWeapon's duplicate check and
                    // search leave the selection as it was.
                    _panel.GetToggle(idx).isOn = isSelected;
                    idx++;
                }
            }

            _panel.SetPageData(currentPage.ToString() + "/" + maxPageCount.ToString());
            bool isActive = (currentPage == 1) ? false : true;
            _panel.SetLeftButtonEnable(isActive);
            isActive = (currentPage == maxPageCount) ? false : true;
            _panel.SetRightButtonEnable(isActive);

            // The toggle enable states are rechecked for the newly drawn slots.
            OnCheckSlot();
        }

        public void UpdateExp()
        {

            // The pending sum is recomputed from the selection instead of adjusted.
            _selectedWeaponItemExp = 0;
            for (int i = 0; i < _selectWeaponList.Count; ++i)
            {
                WeaponBaseData _weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_selectWeaponList[i].ItemIndex);
                _selectedWeaponItemExp += _weaponData._AddExp;
            }
            // The gauge is given the pending experience on top of the gunship's current value.
            TSingleton<ContentsManager>.instance._gunshipExpGauge.AddExp(_selectedWeaponItemExp);

        }

        private void OnSelectWeapon(WeaponElem weaponIndex, int slotIndex)
        {
            // Empty slots hold no weapon and are ignored.
            if (weaponIndex == null)
                return;

            WeaponBaseData _weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponIndex.ItemIndex);

            // The toggle's current state, not the listener argument, decides between adding and
            // removing.
            if (_panel.GetToggle(slotIndex).isOn)
            {
                for (int i = 0; i < _selectWeaponList.Count; ++i)
                {
                    // An already selected weapon returns before the slot check and the material
                    // redraw.
                    if (_selectWeaponList[i] == weaponIndex)
                        return;
                }

                // For example, selecting weapons worth 30 and 50 gives 80, and deselecting the
                // first gives 50.
                _selectedWeaponItemExp += _weaponData._AddExp;
                _selectWeaponList.Add(weaponIndex);

            }
            else
            {
                for (int i = 0; i < _selectWeaponList.Count; ++i)
                {
                    if (_selectWeaponList[i] == weaponIndex)
                    {
                        _selectedWeaponItemExp -= _weaponData._AddExp;
                        // Only the first matching entry is removed, and its experience is
                        // subtracted once.
                        _selectWeaponList.Remove(weaponIndex);
                        break;
                    }
                }
            }

            OnCheckSlot();

            UpdateMaterialSlot();
        }

        /// <summary>
        /// Removes one weapon from the selection and redraws the material slots. If the weapon sits
        /// on the visible page, its toggle is turned off; the listener then finds it already gone.
        /// The pending sum is then recomputed from the remaining selection.
        /// </summary>
        public void OnRemoveWeapon(WeaponElem weaponIndex)
        {
            _selectWeaponList.Remove(weaponIndex);
            UpdateMaterialSlot();

            for (int i = 0; i < MAX_SLOT_COUNT; ++i)
            {
                if (_panel.GetWeaponIndex(i) == weaponIndex)
                {
                    _panel.GetToggle(i).isOn = false;
                }
            }

            UpdateExp();
            OnCheckSlot();
        }

        private void UpdateMaterialSlot()
        {
            // Material slots 0 to Count-1 show the selected weapons in selection order.
            for (int i = 0; i < _selectWeaponList.Count; ++i)
            {
                int resourceIndex = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_selectWeaponList[i].ItemIndex)._iHangar_Icon;
                int weaponKindIndex = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_selectWeaponList[i].ItemIndex)._weaponKindIndex;
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.UpdateSlotData(i, _selectWeaponList[i], weaponKindIndex, resourceIndex);
            }

            // The remaining material slots are cleared with -1 kind and icon. With 3 selected,
            // slots 3 to 9 are cleared.
            for (int i = _selectWeaponList.Count; i < MAX_MATERIAL_COUNT; ++i)
            {
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.UpdateSlotData(i, null, -1, -1);
            }
        }

        private void LevelUpGunship()
        {
            // Nothing is charged when the requirement is 0 or experience is still below it.
            if (_levelData.RequiredExpValue == 0)
                return;

            if (_curUnitElem.PlayerUnitExpValue < _levelData.RequiredExpValue)
                return;

            //레벨업 코드

            // 1. 다음 레벨에 필요한 가격을 확인
            // 2. 재화가 충분한지 확인
            // 2.1. 재화가 부족하면 메세지 띄우고 리턴 ( 레벨업 실패 )
            // 3. 레벨업 가능해서 재화 소모하고 
            // 3. 경험치 초기화하고 레벨업 / 업그레이드 인덱스 변경
            int money = 0;

            EItemType itemType = EItemType.Gold;
            // PriceKind 11 is paid from gold and 12 from dollars, which also switches the removal
            // type. Any other value logs an error and returns without charging.
            if (_upgradeData.PriceKind == 11)
                money = Singleton<InventoryManager>.instance.GetGold();
            else if (_upgradeData.PriceKind == 12)
            {
                money = Singleton<InventoryManager>.instance.GetDollar();
                itemType = EItemType.Dollar;
            }
            else
            {
                Debug.LogError("옳바르지 않는 재화입니다.");
                return;
            }

            // When money is short, system message 12005 is shown and nothing changes.
            if (_upgradeData.PriceValue > money)
            {
                TSingleton<ContentsManager>.instance._systemMsgUI.Message(12005);
                return;
            }

            Singleton<InventoryManager>.instance.RemoveMoney(itemType, _upgradeData.PriceValue);

            // Experience restarts at 0 with no carry-over, the level goes up by one, and the
            // upgrade index comes from the upgrade row.
            _curUnitElem.PlayerUnitExpValue = 0;
            _curUnitElem.MyUnitLevel++;
            _curUnitElem.UpgradeIndex = _upgradeData.PlayerUnitUpgradeIndex;

            // Reloading unit data picks up the new level's rows before the list, the other panels
            // and the save are refreshed.
            UpdateUnitData();
            UpdateList();
            TSingleton<ContentsManager>.instance._gunshipSelectUI.LoadGunship(_curUnitElem.ItemIndex);
            TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
            TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(0);
            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(_curUnitElem.ItemIndex);
            Singleton<UserData>.instance.OnSave();
            _selectedWeaponItemExp = 0;
            TSingleton<ContentsManager>.instance._hangarTopMenuUI.UpdateMenu();
            TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.Show();

            PlayerUnitData playerUnit = Singleton<TableManager>.instance.playerUnitTable.GetData(_curUnitElem.ItemIndex);

            // The level is formatted with "D2", so level 3 is logged as the unit name followed by
            // "03".
            AnalysisController.instance.LogEvent(
                "helicopter upgrade", 
                "upgradedTo", 
                Singleton<TableManager>.instance.language.GetLanguage(playerUnit.UnitName) + _curUnitElem.MyUnitLevel.ToString("D2"), 1);


            int hp = 0;
            int armor = 0;
            int ammo = 0;

            PlayerUnitUpgradeData tableData = Singleton<TableManager>.instance.unitUpgradeTable.Find(_curUnitElem.UpgradeIndex);
            if (tableData != null && _curUnitElem.UpgradeIndex > 0)
            {
                PlayerUnitData unitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_curUnitElem.ItemIndex);
                // Integer division by 10000: HP 2000 with HP_addValue 500 gives 100. Armor and
                // ammo divide their add values alone, so 25000 gives 2.
                hp = (unitData.HP * tableData.HP_addValue) / 10000;                
                armor = tableData.ArmorPower_addValue / 10000;
                ammo = tableData.AmmoTotalCount_addValue / 10000;
            }

            // UpgradeType 1 shows the level-up title with false, and 2 shows the upgrade title
            // with true. Any other type shows the effect panel without calling SetData.
            if (tableData.UpgradeType == 1)
            {
                TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.SetData(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_LevelUp), hp, armor, ammo, _curUnitElem.MyUnitLevel, false);
            }
            else if (tableData.UpgradeType == 2)
            {
                TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.SetData(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Upgrade), hp, armor, ammo, _curUnitElem.MyUnitLevel, true);
            }
        }

        public void UpgradeGunship(int addExp)
        {
            // With no requirement set, the call does nothing.
            if (_levelData.RequiredExpValue == 0)
                return;

            // Once experience meets the requirement, this call levels up instead, and addExp is
            // not used.
            if (_levelData.RequiredExpValue <= _curUnitElem.PlayerUnitExpValue)
            {
                LevelUpGunship();
                return;
            }

            // With nothing selected, system message 12004 is shown.
            if (addExp == 0)
            {
                //재료 선택하지않았다는 메세지
                TSingleton<ContentsManager>.instance._systemMsgUI.Message(12004);
                return;
            }

            // Each listed weapon whose serial number matches a selected one is removed from the
            // inventory once. A nonzero serial is looked up directly; otherwise the first
            // inventory weapon with the same item index is removed.
            for (int i = 0; i < _weaponList.Count; ++i)
            {
                for (int j = 0; j < _selectWeaponList.Count; ++j)
                {
                    if (_weaponList[i].ItemSN == _selectWeaponList[j].ItemSN)
                    {
                        WeaponElem removeWeaponItem = new WeaponElem();
                        if (_selectWeaponList[j].ItemSN != 0)
                        {
                            removeWeaponItem = Singleton<InventoryManager>.instance.FindItemOfSerialNumber(EItemType.Weapon, _selectWeaponList[j].ItemSN) as WeaponElem;
                        }
                        else
                        {
                            Singleton<InventoryManager>.instance.FindItem<WeaponElem>(_weaponList[i].ItemIndex, EItemType.Weapon, ref removeWeaponItem);
                        }
                        Singleton<InventoryManager>.instance.RemoveItem(EItemType.Weapon, removeWeaponItem.ItemSN);
                        break;
                    }
                }
            }

            // The gauge later receives the experience from before this upgrade.
            int oldExp = _curUnitElem.PlayerUnitExpValue;
            
            // Experience may pass the requirement. UpdateList then hides the list, and the next
            // call levels up.
            _curUnitElem.PlayerUnitExpValue += addExp;
            // Page count after the removal: with 11 listed and 3 selected, (11-1-3)/5+1 = 2, so a
            // view on page 3 steps back to page 2.
            int maxPageCount = (_weaponList.Count - 1 - _selectWeaponList.Count) / MAX_SLOT_COUNT + 1;
            if (_pageCount + 1 > maxPageCount)
                _pageCount--;

            // The selection and flags are cleared before reloading, so UpdateList turns no toggles
            // back on.
            _selectWeaponList.Clear();
            _isExpFull = false;
            _isSlotFull = false;
            UpdateUnitData();
            UpdateList();

            TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
            TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(oldExp);
            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(_curUnitElem.ItemIndex);
            Singleton<UserData>.instance.OnSave();
        }

        public override void OnLast()
        {
            base.OnLast();
            TSingleton<CommandManager>.instance.UIInput(false, true, false);
        }

        public override bool OnBack()
        {
            base.OnBack();
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.hangarMode);

            return false;
        }

        public void OnCheckSlot()
        {
            // For example, 70 current plus 40 pending against 100 required marks experience as
            // full.
            if (_curUnitElem.PlayerUnitExpValue + _selectedWeaponItemExp >= _levelData.RequiredExpValue)
            {
                _isExpFull = true;
            }
            else if (_isExpFull && (_curUnitElem.PlayerUnitExpValue + _selectedWeaponItemExp) < _levelData.RequiredExpValue)
            {
                _isExpFull = false;
            }

            // An empty selection never counts as full, so toggles stay usable when nothing is
            // picked.
            if (_selectWeaponList.Count == 0)
                _isExpFull = false;

            TSingleton<ContentsManager>.instance._gunshipExpGauge.AddExp(_selectedWeaponItemExp);

            // Ten selected materials fill the slots.
            if (_selectWeaponList.Count >= MAX_MATERIAL_COUNT)
                _isSlotFull = true;
            else
                _isSlotFull = false;

            bool enabled = true;
            if (_isExpFull || _isSlotFull)
                enabled = false;

            // Unselected toggles get the shared enable state. Selected toggles are always enabled
            // so they can still be deselected after a limit is reached.
            for (int i = 0; i < MAX_SLOT_COUNT; ++i)
            {
                if (_panel.GetToggle(i).enabled != enabled)
                {
                    if (!_panel.GetToggle(i).isOn)
                        _panel.GetToggle(i).enabled = enabled;
                }

                if (_panel.GetToggle(i).isOn)
                    _panel.GetToggle(i).enabled = true;
            }
        }
    }
}
