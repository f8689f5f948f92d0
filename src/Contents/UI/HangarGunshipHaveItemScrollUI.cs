/*
 * Lists the player's weapons that are not mounted on a unit as toggle buttons that can be spent as
 * material to raise the selected gunship's experience, and runs the paid level-up once experience
 * is full. Show resets the selection and calls UpdateUnitData before UpdateList, because
 * UpdateList reads _levelData to decide whether the page stays visible. Toggling a button runs
 * OnSelectWeapon, which keeps a running experience total and slot count, refills the material slot
 * panel in button order and locks unchecked toggles through OnCheckSlot. The material slot panel's
 * upgrade button calls UpgradeGunship, which spends the checked weapons, adds their experience,
 * rebuilds the page and saves, or hands over to LevelUpGunship once experience is already full.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarGunshipHaveItemScrollUI : Base<Panel_HangarGunshipHaveItemScroll>
    {
        /// <summary>
        /// Filled by reference in UpdateUnitData from the inventory; its experience, level and
        /// upgrade index are changed on this object by the upgrade methods.
        /// </summary>
        private UnitElem _curUnitElem = new UnitElem();     //건쉽 표시 필요한 정보만 넣어둠
        /// <summary>
        /// Level table row for the gunship's current level, picked in UpdateUnitData; its
        /// RequiredExpValue is the cap the selection is checked against, and a value of zero makes
        /// both upgrade methods return at once.
        /// </summary>
        private PlayerUnitLevelData _levelData;
        /// <summary>
        /// Upgrade row named by _levelData; it supplies the price kind, the price and the upgrade
        /// index written to the gunship on level-up.
        /// </summary>
        private PlayerUnitUpgradeData _upgradeData;
        /// <summary>
        /// Buttons created by UpdateList in inventory order; a button's position here is the slot
        /// index its toggle listener passes to OnSelectWeapon.
        /// </summary>
        private List<Item_HangarWeaponButton> _weaponButtonList = new List<Item_HangarWeaponButton>();

        /// <summary>
        /// Horizontal spacing between buttons in local units, also used as the scroll width added
        /// per button beyond the tenth.
        /// </summary>
        private float distXPos = 125f;

        /// <summary>
        /// Set once current experience plus the selected weapons' experience reaches the level
        /// requirement; OnCheckSlot then locks further selection.
        /// </summary>
        private bool _isExpFull;
        /// <summary>
        /// Set when the slot scan in OnSelectWeapon reaches ten checked toggles.
        /// </summary>
        private bool _isSlotFull;
        /// <summary>
        /// Must match the slot panel's count of ten, since OnSelectWeapon writes slots 0 to
        /// MAXSLOTCOUNT - 1.
        /// </summary>
        private int MAXSLOTCOUNT = 10;
        /// <summary>
        /// Number of checked toggles and the sum of their experience, changed by OnSelectWeapon and
        /// reset to zero in Show, UpdateList and after a level-up.
        /// </summary>
        private int _slotIndex;
        private int _selectedWeaponItemExp;

        public HangarGunshipHaveItemScrollUI()
        {
            panelName = "ui_Panel_HangarGunshipHaveItemScroll";
            panelVRName = "ui_Panel_HangarGunshipHaveItemScroll_WS";
        }

        /// <summary>
        /// 페널 보이기
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (_panel == null)
            {
                return;
            }

            _panel.GoLastSibling();

            _slotIndex = 0;
            _selectedWeaponItemExp = 0;

            // Order matters: UpdateList reads _curUnitElem and _levelData, which UpdateUnitData
            // sets.
            UpdateUnitData();       //보유 건쉽 정보
            UpdateList();             //선택 무기 리스트
            TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(_curUnitElem.ItemIndex);  //건쉽상세페이지 갱신            
        }

        /// <summary>
        /// 지우고 다시 그린다
        /// </summary>
        public override void Clear()
        {
            for (int i = _weaponButtonList.Count -1; i >=0; i--)
            {
                if (_weaponButtonList[i] != null)
                {
                    UnityEngine.Object.Destroy(_weaponButtonList[i].gameObject);
                }
            }
            _weaponButtonList.Clear();
        }

        /// <summary>
        /// Runs from a button's toggle listener after isOn has already changed, so the toggle's new
        /// state decides whether its experience is added or removed. Example: experience 80,
        /// requirement 100, two weapons worth 15 each: the totals become 15 and then 30, and on the
        /// second 80 + 30 &gt;= 100 sets _isExpFull and locks the remaining unchecked toggles.
        /// </summary>
        void OnSelectWeapon(WeaponElem weaponIndex, int slotIndex)
        {
            // 어떤 웨폰인지
            for (int i = 0; i < _weaponButtonList.Count; i++)
            {
                // The position check picks out the one button whose listener fired.
                if (_weaponButtonList[i]._weaponIndex == weaponIndex && slotIndex == i)
                {
                    WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_weaponButtonList[i]._weaponIndex.ItemIndex);
                    if (true == _weaponButtonList[i]._toggle.isOn)
                    {
                        _selectedWeaponItemExp += weaponBaseData._AddExp;
                        _slotIndex++;
                    }
                    else
                    {
                        _selectedWeaponItemExp -= weaponBaseData._AddExp;
                        _slotIndex--;
                    }

                    // Crossing the requirement sets the flag and dropping back under it clears the
                    // flag, each refreshing the locks; staying under changes nothing here.
                    if (_curUnitElem.PlayerUnitExpValue + _selectedWeaponItemExp >= _levelData.RequiredExpValue)
                    {
                        _isExpFull = true;
                        OnCheckSlot();
                    }
                    else if (_isExpFull && _curUnitElem.PlayerUnitExpValue + _selectedWeaponItemExp < _levelData.RequiredExpValue)
                    {
                        _isExpFull = false;
                        OnCheckSlot();
                    }

                    // 아래 게이지
                    TSingleton<ContentsManager>.instance._gunshipExpGauge.AddExp(_selectedWeaponItemExp);

                    break;
                }
            }


            // Rebuilds the material slots from scratch: checked buttons fill slots in list order,
            // so unchecking one shifts later weapons down. Example: checked buttons 0, 2 and 5 go
            // to slots 0, 1 and 2.
            int resultSlotIndex = 0;
            for (int i = 0; i < _weaponButtonList.Count; i++)
            {
                if (_weaponButtonList[i]._toggle.isOn)
                {
                    WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(_weaponButtonList[i]._weaponIndex.ItemIndex);
                    TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.UpdateSlotData(resultSlotIndex, _weaponButtonList[i]._weaponIndex, weaponBaseData._weaponKindIndex, weaponBaseData._iHangar_Icon);
                    resultSlotIndex++;
                }
                // Tested after each button, so reaching ten stops the scan with _isSlotFull set,
                // while any shorter scan leaves it cleared.
                if(resultSlotIndex >= MAXSLOTCOUNT)
                {
                    _isSlotFull = true;
                    break;
                }
                else
                {
                    _isSlotFull = false;
                }
            }

            // Runs after both flags are settled so the locks reflect the slot cap as well as the
            // experience cap.
            OnCheckSlot();

            // Remaining slots get the same -1 icon values ClearList uses to empty a slot; with all
            // ten filled this loop does nothing.
            for (int i = resultSlotIndex; i < MAXSLOTCOUNT; i++)
            {
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.UpdateSlotData(i, weaponIndex, -1, -1);
            }
        }

        /// <summary>
        /// 화면에 표시가되는 리스트를 갱신한다.
        /// 건쉽 데이터가 선택되었을때 필요
        /// </summary>
        public void UpdateUnitData()
        {
            // Loads the selected gunship from the inventory, then its unit row, the level row for
            // its current level and the upgrade row that level names. It must run after any level
            // change and before UpdateList, because the level row sets the experience cap.
            Singleton<InventoryManager>.instance.FindItem<UnitElem>(Singleton<UserData>.instance.curSelectGunship, EItemType.Unit, ref _curUnitElem);
            PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_curUnitElem.ItemIndex);

            // MyUnitLevel indexes the level group array directly, so the array needs an entry for
            // every level the gunship can reach.
            _levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(playerUnitData.PlayerUnitLevelGroupIndexs[_curUnitElem.MyUnitLevel]);
            _upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(_levelData.PlayerUnitUpgradeIndex);
        }

        /// <summary>
        /// 무기 보유한 리스트 갱신 (정렬 등)
        /// </summary>
        public void UpdateList()
        {
            // Resets the selection, shows or hides the page by whether experience is already full,
            // destroys the old buttons and creates one per weapon with no unit serial.
            _slotIndex = 0;
            _selectedWeaponItemExp = 0;

            // EXP가 가득차면 보유무기 페이지를 닫음
            if (_curUnitElem.PlayerUnitExpValue >= _levelData.RequiredExpValue)
            {
                // With full experience the page is hidden, though the list below is still rebuilt.
                // base.Show is used in the other branch because this class's Show calls UpdateList
                // and would recurse.
                if(IsVisible()) base.Hide();
            }
            else
            {
                if (!(IsVisible())) base.Show();
            }

            // Destroying the previous buttons keeps a rebuild from leaving stale toggles behind.
            Clear();

            List<ItemContext> weaponList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);

            int containIndex = 0;
            int resultSlotIndex = 0;
            for (int i = 0; i < weaponList.Count; i++)
            {
                WeaponElem weaponInfo = (WeaponElem)weaponList[i].ItemInfo;
                WeaponBaseData weaponBaseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponInfo.ItemIndex);

                bool isActive = false;

                // A nonzero unit serial means the weapon is mounted; it is skipped before
                // containIndex advances, so the shown buttons stay packed with no gaps.
                if(0 != weaponInfo.MyUnitSN)
                {
                    continue;
                }

                GameObject newWeaponBtn = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_HangarWeaponButton", true, true);
                _panel.SetPositionData(newWeaponBtn.transform);
                // Example: the third shown button sits at x = 2 * 125 = 250.
                newWeaponBtn.transform.localPosition = new Vector3(containIndex * distXPos, 0f, 0f);
                containIndex++;
                newWeaponBtn.transform.localScale = Vector3.one;
                newWeaponBtn.transform.localRotation = Quaternion.identity;
                Item_HangarWeaponButton newWeaponBtnUI = newWeaponBtn.GetComponent<Item_HangarWeaponButton>();

                // The name is the gunship the weapon is made for; as in the page view, an unset
                // unit index is taken from the weapon's base group.
                if (weaponInfo.MyUnitIndex == 0)
                {
                    weaponInfo.MyUnitIndex = Singleton<TableManager>.instance.playerUnitTable.FindUnitIndexByWeaponBaseGroupIndex(weaponInfo.WeaponBaseGroupIndex);
                }

                // Holds the language key of the gunship's name, not a weapon index; the text
                // becomes the button's label.
                int weaponBaseIndex = Singleton<TableManager>.instance.playerUnitTable.GetData(weaponInfo.MyUnitIndex).UnitName;
                string weaponName = Singleton<TableManager>.instance.language.GetLanguage(weaponBaseIndex);

                newWeaponBtnUI.Set(weaponInfo, weaponBaseData._weaponKindIndex, weaponBaseData._iHangar_Icon, Singleton<TableManager>.instance.weaponbasetable.GetWeaponTypeIcon(weaponBaseData._iWeaponIndex), weaponBaseData._iTire, isActive, weaponName);

                // Cleared so the toggle calls only the listener added below.
                newWeaponBtnUI._toggle.onValueChanged.RemoveAllListeners();

                // A per-iteration copy is captured so each listener reports its own position
                // rather than the final counter value; it equals the button's index in
                // _weaponButtonList because both advance once per added button.
                int tempIndex = resultSlotIndex++;
                newWeaponBtnUI._toggle.onValueChanged.AddListener((bool on) => {
                    OnSelectWeapon(newWeaponBtnUI._weaponIndex, tempIndex);
                });

                if (isActive)
                {
                    //NOTE: 장착된건 장비상세정보 갱신
                    TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(true, 0, weaponInfo);
                }
                TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(false, 1, null);

                _weaponButtonList.Add(newWeaponBtnUI);
            }

            //장착버튼 갱신
            TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateEquipButtonState();

            // Buttons beyond the first ten widen the scroll area. Example: 13 buttons give 3 * 125
            // = 375 extra width; ten or fewer give zero.
            int overCnt = containIndex - 10;
            if(overCnt < 0)
            {
                overCnt = 0;
            }
            _panel.SetScrollSize(new Vector2(overCnt * distXPos, 0.0f));
        }

        /// <summary>
        /// Turning the toggle off fires its listener, so OnSelectWeapon removes the weapon's
        /// experience and slot as a manual uncheck would; if it is already off, Unity raises no
        /// change and nothing happens.
        /// </summary>
        public void OnRemoveWeapon(WeaponElem weaponIndex)
        {
            for (int i = 0; i < _weaponButtonList.Count; i++)
            {
                if (_weaponButtonList[i]._weaponIndex == weaponIndex)
                {
                    _weaponButtonList[i]._toggle.isOn = false;
                    break;
                }
            }
        }        

        /// <summary>
        /// Spends the upgrade price to raise the gunship one level once its experience meets the
        /// requirement, then refreshes the dependent hangar panels, saves and plays the level-up
        /// effect.
        /// </summary>
        private void LevelUpGunship()
        {
            // 다음 단계가 없으면 안됨
            if (_levelData.RequiredExpValue == 0)
            {
                return;
            }

            // 경험치가 채워져 있는지 체킹
            if (_curUnitElem.PlayerUnitExpValue < _levelData.RequiredExpValue)
            {
                return;
            }

            // 가격체킹
            int totalMoney = 0;
            EItemType removeType = EItemType.Gold;
            // Price kind 11 is paid in gold and 12 in dollars; any other kind logs an error and
            // charges nothing.
            if (_upgradeData.PriceKind == 11)
            {
                totalMoney = Singleton<InventoryManager>.instance.GetGold();
            }
            else if (_upgradeData.PriceKind == 12)
            {        
                totalMoney = Singleton<InventoryManager>.instance.GetDollar();
                removeType = EItemType.Dollar;
            }
            else
            {
                Debug.LogError("옳바르지 않는 재화입니다.");
                return;
            }

            // Too little money shows a system message and leaves the gunship unchanged.
            if (_upgradeData.PriceValue > totalMoney)
            {
                TSingleton<ContentsManager>.instance._systemMsgUI.Message(12005);
                return;
            }
            else
            {
                Singleton<InventoryManager>.instance.RemoveMoney(removeType, _upgradeData.PriceValue);
                // Experience restarts at zero on the new level; any excess over the requirement is
                // not carried over.
                _curUnitElem.PlayerUnitExpValue = 0;
                _curUnitElem.MyUnitLevel += 1;
                _curUnitElem.UpgradeIndex = _upgradeData.PlayerUnitUpgradeIndex;
                // Must follow the level change so _levelData and _upgradeData describe the new
                // level before UpdateList checks the cap.
                UpdateUnitData();
                UpdateList();

                TSingleton<ContentsManager>.instance._gunshipSelectUI.LoadGunship(_curUnitElem.ItemIndex);
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
                TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(0);
                TSingleton<ContentsManager>.instance._gunshipInfoUI.SetGunshipIndex(_curUnitElem.ItemIndex);

                Singleton<UserData>.instance.OnSave();

                _slotIndex = 0;
                _selectedWeaponItemExp = 0;

                TSingleton<ContentsManager>.instance._hangarTopMenuUI.UpdateMenu();

                //업그레이드 완료 연출
                TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.Show();
                // The stat gains shown by the effect stay zero unless an upgrade row exists for a
                // positive upgrade index.
                int hp=0;
                int armor=0;
                int ammo=0;
                PlayerUnitUpgradeData upgradeData = Singleton<TableManager>.instance.unitUpgradeTable.Find(_curUnitElem.UpgradeIndex);
                if(upgradeData != null && _curUnitElem.UpgradeIndex > 0)
                {
                    PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_curUnitElem.ItemIndex);
                    // HP gain is a fraction of total HP in units of 1/10000 with integer division.
                    // Example: total HP 2000 and an add value of 500 give 2000 * 500 / 10000 =
                    // 100.
                    hp = (playerUnitData.TotalHP * upgradeData.HP_addValue)/10000;
                    armor = (upgradeData.ArmorPower_addValue)/10000;
                    ammo = (upgradeData.AmmoTotalCount_addValue)/10000;
                }


                // UpgradeType 1 uses the level-up title and 2 the upgrade title with the upgrade
                // flag set; other types give the effect no data.
                if (upgradeData.UpgradeType == 1)
                {
                    TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.SetData(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_LevelUp), hp, armor, ammo, _curUnitElem.MyUnitLevel, false);
                }
                else if (upgradeData.UpgradeType == 2)
                { 
                    TSingleton<ContentsManager>.instance._hangarLevelUpEffectUI.SetData(Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Hangar_Upgrade), hp, armor, ammo, _curUnitElem.MyUnitLevel, true);
                }
                else
                {
                }                      
            }
        }

        /// <summary>
        /// Called by the material slot panel with the summed experience of its slots. With
        /// experience already full the same press levels up instead; otherwise every checked weapon
        /// is removed from the inventory, addExp is added, and the page, slots, gauge and info are
        /// refreshed before saving.
        /// </summary>
        public void UpgradeGunship(int addExp)
        {
            // 다음 단계가 없으면 안됨
            if (_levelData.RequiredExpValue == 0)
            {
                return;
            }

            // 경험치가 이미 채워져 있으면 레벨업
            if(_levelData.RequiredExpValue <= _curUnitElem.PlayerUnitExpValue)
            {
                LevelUpGunship();
                return;
            }


            // 추가량이 없으면 진행하지 않는다.
            if (addExp == 0)
            {
                // Nothing selected: a system message is shown and nothing changes.
                TSingleton<ContentsManager>.instance._systemMsgUI.Message(12004);
                return;
            }


            // 재료로 사용된 무기 삭제
            for (int i = 0; i < _weaponButtonList.Count; i++)
            {
                if (_weaponButtonList[i]._toggle.isOn)
                {
                    WeaponElem weaponElem = new WeaponElem();

                    Singleton<InventoryManager>.instance.FindItem<WeaponElem>(_weaponButtonList[i]._weaponIndex.ItemIndex, EItemType.Weapon, ref weaponElem);
                    // Removal is by item serial, so each checked weapon is removed on its own even
                    // when several share an item index.
                    Singleton<InventoryManager>.instance.RemoveItem(EItemType.Weapon, _weaponButtonList[i]._weaponIndex.ItemSN);
                }
            }

            // A single selection can push experience past the requirement; the next press then
            // goes to LevelUpGunship through the check above.
            _curUnitElem.PlayerUnitExpValue += addExp;
            UpdateUnitData();
            // Rebuilt from the inventory after removal, so spent weapons disappear and the page
            // hides itself if experience is now full.
            UpdateList();
            TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
            TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(0);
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

        public override bool OnPageSlideX(float intensity)
        {
            _panel.MoveTreeUI(intensity);

            return true;
        }

        /// <summary>
        /// Unchecked toggles are enabled only while neither cap is reached; checked toggles are
        /// left alone so a selection can still be undone at the cap.
        /// </summary>
        public void OnCheckSlot()
        {
            bool isAble = true;
            if (_isExpFull || _isSlotFull)
            {
                isAble = false;
            }

            for (int i = 0; i < _weaponButtonList.Count; i++)
            {
                if (!_weaponButtonList[i]._toggle.isOn)
                {
                    _weaponButtonList[i]._toggle.enabled = isAble;
                }
            }
        }
    }
}
