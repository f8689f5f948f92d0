/*
 * Shows the owned weapons of one weapon base group in pages of five toggle slots and keeps slot 0
 * selected after every page change. Show, both page handlers and OnPageSlideX go through
 * UpdateScrollList with the group last passed in. UpdateScrollList filters the inventory again on
 * each call and fills the panel's slots, page label and arrow buttons. _pageCount is shared state:
 * the page handlers change it first, and UpdateScrollList pulls it back when it runs past the last
 * page. Selecting a slot attaches that weapon to the gunship model and sends it to the equip
 * detail view, and an empty slot clears that view.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO.Contents.UI
{
    public class HangarEquipWeaponPageUI : TELRATO.UI.Base<Panel_HangarEquipWeaponPage>
    {
        /// <summary>
        /// Group from the latest UpdateScrollList call, which page changes and Show reload. It is
        /// stored before the null-panel check, so a call made before the panel exists is still kept
        /// for the next Show.
        /// </summary>
        private int _lastLoadGroupIndex;
        /// <summary>
        /// Slots per page, also used as the toggle loop bound. A page starts at _pageCount * 5, so
        /// _pageCount 1 shows list entries 5 to 9.
        /// </summary>
        private int MAX_SLOT_COUNT = 5;
        /// <summary>
        /// Every owned weapon of the current group, not just the visible page; it is rebuilt on
        /// each UpdateScrollList.
        /// </summary>
        private List<WeaponElem> _equipItemIndexList = new List<WeaponElem>();
        private int _pageCount;
        /// <summary>
        /// Slot counter while UpdateScrollList fills the page; it runs 0 to 4 apart from the list
        /// index.
        /// </summary>
        private int _equipIndex;
        /// <summary>
        /// Latch for OnPageSlideX: a nonzero slide sets it and turns one page, and it stays set
        /// until intensity returns to zero, so a held slide turns only one page.
        /// </summary>
        private bool _wait;

        public HangarEquipWeaponPageUI()
        {
            panelVRName = "ui_Panel_HangarEquipWeaponPage_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();

            // The panel's arrow buttons call the same handlers that the slide gesture uses.
            _panel._leftPage += OnLeftPage;
            _panel._rightPage += OnRightPage;

            // 각 슬롯의 버튼 이벤트를 등록
            for (int i = 0; i < MAX_SLOT_COUNT; ++i)
            {
                // A copy of the loop variable, so each lambda keeps its own slot number instead of
                // the final value of i.
                int index = i;
                // Clearing first leaves a single listener per toggle if the panel is loaded again.
                _panel.GetToggle(index).onValueChanged.RemoveAllListeners();
                _panel.GetToggle(index).onValueChanged.AddListener(
                    (bool on) =>
                    {
                        // 장착할 무기를 선택했을때 처리
                        OnSelectWeapon(on, _panel.GetWeaponIndex(index));
                        // The click sound plays on both on and off changes, while OnSelectWeapon
                        // only acts on the on change.
                        _panel.OnClickSound();
                    }
                );
            }
        }

        public void OnLeftPage()
        {
            // At page 0 the count is clamped and the reload is skipped, so the slots stay as they
            // are, but slot 0 is still selected below.
            _pageCount--;

            if (_pageCount < 0)
            {
                _pageCount = 0;
            }
            else
            {
                UpdateScrollList(_lastLoadGroupIndex);
            }

            // Slot 0's weapon is selected explicitly, then both isOn and toggleIsOn are set: slot
            // 0 on, every other slot off, so the highlight matches the selection.
            OnSelectWeapon(true, _panel.GetWeaponIndex(0));
            _panel.GetToggle(0).isOn = true;
            _panel.GetToggle(0).toggleIsOn = true;

            for (int i = 1; i < MAX_SLOT_COUNT; i++)
            {
                _panel.GetToggle(i).isOn = false;
                _panel.GetToggle(i).toggleIsOn = false;
            }
        }

        public void OnRightPage()
        {
            // There is no upper bound here. On page 3 of 3 the count goes from 2 to 3, and
            // UpdateScrollList sees 3 >= 3 and steps it back to 2, leaving the slots as they were.
            _pageCount++;
            UpdateScrollList(_lastLoadGroupIndex);

            OnSelectWeapon(true, _panel.GetWeaponIndex(0));
            _panel.GetToggle(0).isOn = true;
            _panel.GetToggle(0).toggleIsOn = true;

            for (int i = 1; i < MAX_SLOT_COUNT; i++)
            {
                _panel.GetToggle(i).isOn = false;
                _panel.GetToggle(i).toggleIsOn = false;
            }
        }

        /// <summary>
        /// UI를 보이기 시작할때 호출
        /// </summary>
        public override void Show()
        {
            base.Show();

            // The panel may still be missing after base.Show, and every step below needs it.
            if (_panel == null)
            {
                return;
            }

            // 페이지 카운트를 초기화
            _pageCount = 0;

            // 스크롤리스트 갱신
            UpdateScrollList(_lastLoadGroupIndex);
            _panel.GoLastSibling();

            OnSelectWeapon(true, _panel.GetWeaponIndex(0));
            _panel.GetToggle(0).isOn = true;
            _panel.GetToggle(0).toggleIsOn = true;

            for (int i = 1; i < MAX_SLOT_COUNT; i++)
            {
                _panel.GetToggle(i).isOn = false;
                _panel.GetToggle(i).toggleIsOn = false;
            }
        }

        public override bool OnPageSlideX(float intensity)
        {
            // A negative slide pages left and a positive one pages right. Only a return to zero
            // re-arms the latch.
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

        /// <summary>
        /// 페이지를 가운데로. 기체 선택시 호출됨
        /// </summary>
        public void Reset()
        {
            // Only the page and slot counters are zeroed; the list is not reloaded here. Only isOn
            // is set, and toggleIsOn is left untouched.
            if (_panel == null)
            {
                return;
            }

            _pageCount = 0;
            _equipIndex = 0;

            UnityEngine.UI.ToggleCustom toggle = _panel.GetToggle(0);
            toggle.isOn = true;

            for (int i = 1; i < MAX_SLOT_COUNT; ++i)
            {
                toggle = _panel.GetToggle(i);
                // Only toggles that are on get switched off.
                if (toggle.isOn)
                    toggle.isOn = false;
            }
        }

        /// <summary>
        /// 하위 무기 리스트가 갱신됐을시 호출
        /// </summary>
        public void ResetWeaponDetaile()
        {
            // Selects the weapon now in slot 0 of the current page, or clears the detail view if
            // that slot is empty.
            OnSelectWeapon(true, _panel.GetWeaponIndex(0));
        }

        /// <summary>
        /// 보유한 무기 리스트의 해당 무기를 출력
        /// </summary>
        /// <param name="weaponGroupIndex"></param>
        public void UpdateScrollList(int weaponGroupIndex)
        {
            _lastLoadGroupIndex = weaponGroupIndex;
            if (_panel == null)
            {
                return;
            }

            // The inventory is read on every call, and each Weapon item's ItemInfo is cast to
            // WeaponElem.
            List<ItemContext> itemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
            _equipItemIndexList.Clear();
            // This is computed from the page before any step back, but it is only used once the
            // range check below passes.
            int curPageStartIndex = _pageCount * MAX_SLOT_COUNT;
            for (int i = 0; i < itemList.Count; ++i)
            {
                WeaponElem weapon = (WeaponElem)itemList[i].ItemInfo;
                if (weapon.WeaponBaseGroupIndex == weaponGroupIndex)
                {
                    _equipItemIndexList.Add(weapon);
                }
            }
            // Ceiling division: 11 weapons give 10/5+1 = 3 pages, 10 give 2, and 5 give 1. With 0
            // weapons, -1/5 truncates to 0, which gives 1.
            int maxPageCount = (_equipItemIndexList.Count - 1) / MAX_SLOT_COUNT + 1;

            // Stepping back undoes the page increment from OnRightPage when it runs past the last
            // page, and the slots keep what they showed. An empty group resets to page 0.
            if (_equipItemIndexList.Count == 0 || _pageCount >= maxPageCount)
            {
                // An empty group clears the slots. The page label and arrow buttons keep their
                // previous state.
                if (_equipItemIndexList.Count == 0)
                {
                    _pageCount = 0;
                    for (int i = 0; i < MAX_SLOT_COUNT; ++i)
                        _panel.SetSlotData(i, null, 0, 0, EWeaponIconType.gun, 0, false, string.Empty);
                    return;
                }
                _pageCount--;
                return;
            }

            // One-based page for the label, for example "2/3".
            int currentPage = _pageCount + 1;

            _panel.SetPageData(currentPage.ToString() + "/" + maxPageCount.ToString());

            // The left arrow is off on the first page and the right arrow is off on the last, so a
            // one-page group disables both.
            bool isActive = (currentPage == 1) ? false : true;
            _panel.SetLeftButtonEnable(isActive);
            isActive = (currentPage == maxPageCount) ? false : true;
            _panel.SetRightButtonEnable(isActive);

            // Restarted for each page so slots fill from 0.
            _equipIndex = 0;
            for (int i = curPageStartIndex; i < curPageStartIndex + MAX_SLOT_COUNT; ++i)
            {
                // Past the end of the list, the slot is blanked. With 7 weapons, page 2 fills
                // slots 0 and 1 from entries 5 and 6 and blanks slots 2 to 4.
                if (_equipItemIndexList.Count <= i)
                {
                    _panel.SetSlotData(_equipIndex, null, 0, 0, EWeaponIconType.gun, 0, false, string.Empty);
                    _equipIndex++;
                }
                else
                {
                    WeaponBaseData weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_equipItemIndexList[i].ItemIndex);
                    var weaponItem = _equipItemIndexList[i];
                    bool isInstalled = false;

                    // A nonzero MyUnitSN marks the weapon as installed, and the slot shows the
                    // equip mark.
                    if (weaponItem.MyUnitSN != 0)
                    {
                        isInstalled = true; //이미 장착됨
                    }

                    string weaponModelName = string.Empty;
                                      
                    // An unset unit index is looked up from the weapon's base group and stored on
                    // the weapon element, so the lookup below has a unit to read.
                    if (weaponItem.MyUnitIndex == 0)
                    {
                        weaponItem.MyUnitIndex = Singleton<TableManager>.instance.playerUnitTable.FindUnitIndexByWeaponBaseGroupIndex(weaponItem.WeaponBaseGroupIndex);
                    }

                    // The slot caption is the owning gunship unit's name, resolved through the
                    // language table.
                    int weaponModelNameIndex = Singleton<TableManager>.instance.playerUnitTable.GetData(weaponItem.MyUnitIndex).UnitName;
                    weaponModelName = Singleton<TableManager>.instance.language.GetLanguage(weaponModelNameIndex);

                    _panel.SetSlotData(
                        index: _equipIndex, 
                        weaponIndex: weaponItem, 
                        iconKind: weaponData._weaponKindIndex, 
                        iconImage: weaponData._iHangar_Icon, 
                        typeImage: Singleton<TableManager>.instance.weaponbasetable.GetWeaponTypeIcon(weaponItem.ItemIndex), 
                        tire: weaponData._iTire, 
                        isEquip: isInstalled, 
                        gunshipName: weaponModelName
                    );

                    // 씬 로딩하자마자 처음 무기 상세창 뿌림
                    if (isInstalled)
                    {
                        // Each installed weapon on the page is sent to the detail view with 0 as
                        // the second argument, where OnSelectWeapon passes 1.
                        TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(true, 0, weaponItem);
                    }
                    _equipIndex++;
                }
            }

            //여기서 상세정보 버튼 갱신 시키자
            TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateEquipButtonState();
        }

        public override void OnLast()
        {
            TSingleton<CommandManager>.instance.UIInput(false, true, false);
        }

        public override bool OnBack()
        {
            base.OnBack();
            // Leaving this page switches the lobby back to hangar mode.
            TSingleton<ContentsManager>.instance._tmpLobbyUI.ChangeMode(EGameMode.hangarMode);

            return false;
        }


        void OnSelectWeapon(bool isSelect, WeaponElem weaponIndex)
        {
            // A deselect leaves the current selection as it is, and an empty slot clears the
            // detail view.
            if (false == isSelect)
                return;
            if (weaponIndex == null)
            {
                TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(false, 1, null);
                return;
            }

            // The inventory is searched by item index, not serial number, and the first match is
            // attached. With two copies of one weapon, the first copy found is attached even when
            // the slot holds the other.
            List<WeaponElem> equipWeaponList = Singleton<InventoryManager>.instance.FindItemOfIndex<WeaponElem>(EItemType.Weapon, weaponIndex.ItemIndex);
            if (equipWeaponList.Count > 0)
            {
                GunshipModelManager._instance.AttachWeapon(equipWeaponList[0]);
            }
            // The detail view gets the slot's own weapon element.
            TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(true, 1, weaponIndex);
        }
    }
}
