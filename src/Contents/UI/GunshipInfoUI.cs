/*
 * Drives the gunship info panel, which shows the selected unit's level, experience, description,
 * special skill, weapons and stat gauges. Show subscribes to the gunship select UI's select and
 * change events and to the panel's buy-all event, then refreshes the purchase button. A select
 * event stores the index as the current gunship, recalculates ammo cost and fills the panel from
 * the unit tables and the inventory. A change event only starts the panel's experience and gauge
 * animations, because the select UI always fires select before change.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class GunshipInfoUI : TELRATO.UI.Base<Panel_GunshipInfo>
    {
        /// <summary>
        /// Resource names for the flat panel and its curved variant.
        /// </summary>
        public GunshipInfoUI() : base()
        {
            panelName = "ui_Panel_GunshipInfo";
            panelVRName = "ui_Panel_GunshipInfo_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
        }

        public override void Hide()
        {
            // The shared tooltip is hidden first so a tooltip opened from this panel does not stay
            // on screen after the panel goes away.
            TSingleton<ContentsManager>.instance._tooltipUI.Hide();
            base.Hide();
        }

        public override void Show()
        {
            base.Show();

            // base.Show can leave no panel, so return before touching _panel or subscribing.
            if (null == _panel)
            {
                return;
            }

            // Removing before adding keeps each handler subscribed once, however many times Show
            // runs; without the removal each Show would add another copy and the handler would run
            // that many times per event.
            TSingleton<ContentsManager>.instance._gunshipSelectUI._onChangeGunship -= OnChangeGunship;
            TSingleton<ContentsManager>.instance._gunshipSelectUI._onChangeGunship += OnChangeGunship;

            TSingleton<ContentsManager>.instance._gunshipSelectUI._onSelectGunship -= OnSelectGunship;
            TSingleton<ContentsManager>.instance._gunshipSelectUI._onSelectGunship += OnSelectGunship;

            _panel._onBuyAllPackage -= OnBuyAllPackage;
            _panel._onBuyAllPackage += OnBuyAllPackage;

            CheckPurchaseUI();
        }

        public void SetHidePurchaseButton()
        {
            _panel.ShowPurchase(false);
        }

        /// <summary>
        /// Leaves the button alone while the gunship buy UI is open; otherwise the purchase button
        /// shows only while the IAP manager reports no product owned.
        /// </summary>
        public void CheckPurchaseUI()
        {
            if (IsLoaded() == false)
            {
                return;
            }

            if (TSingleton<ContentsManager>.instance._gunshipBuyUI.IsVisible())
            {
                return;
            }

            _panel.ShowPurchase(!Singleton<IAPManager>.instance.HasProduct());
        }

        public void SetVisibleDetaileInfo(bool isShow)
        {
            _panel.ShowDetaileInfo(isShow);
        }

        public void SetVisibleIconGroup(bool isShow)
        {
            _panel.ShowIconGroup(isShow);
        }

        public void SetVisibleGaugeGroup(bool isShow)
        {
            _panel.ShowGaugeGroup(isShow);
        }

        /// <summary>
        /// The index is a player unit table index. If the inventory holds a unit with that index,
        /// its level drives the level data, icon, experience and skill; otherwise level 0 and zero
        /// experience are shown. PlayerUnitLevelGroupIndexs is indexed by level, so a level 2 unit
        /// reads entry 2.
        /// </summary>
        public void SetInfoByIndex(int index)
        {
            PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            if (null == data)
            {
                return;
            }

            PlayerUnitLevelData levelData = null;

            UnitElem obj = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, index);

            if (obj != null)
            {     
                levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(data.PlayerUnitLevelGroupIndexs[obj.MyUnitLevel]);
                _panel.SetLevelIcon(obj.MyUnitLevel);
                _panel.SetExpGauge(obj.PlayerUnitExpValue, levelData.RequiredExpValue);
                _panel.SetDesc(data.ModelNum, data.UnitName, data.UnitTierRank, data.UnitInfo, data.UnitClass);

                int specialSkillIndex = Singleton<TableManager>.instance.playerUnitSkillGroup.FindSkillIndex(data.PlayerUnitSkillGroupIndex, obj.MyUnitLevel);
                PlayerUnitSkillData skillData = Singleton<TableManager>.instance.playerUnitSkill.FindData(specialSkillIndex);
                if (skillData != null)
                {
                    _panel.SetSpecialSkill(specialSkillIndex, skillData.Icon);
                }
            }
            else
            {
                levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(data.PlayerUnitLevelGroupIndexs[0]);
                _panel.SetLevelIcon(0);
                _panel.SetExpGauge(0, levelData.RequiredExpValue);
                _panel.SetDesc(data.ModelNum, data.UnitName, data.UnitTierRank, data.UnitInfo, data.UnitClass);

                int specialSkillIndex = Singleton<TableManager>.instance.playerUnitSkillGroup.FindSkillIndex(data.PlayerUnitSkillGroupIndex, 0);
                PlayerUnitSkillData skillData = Singleton<TableManager>.instance.playerUnitSkill.FindData(specialSkillIndex);
                if (skillData != null)
                {
                    _panel.SetSpecialSkill(specialSkillIndex, skillData.Icon);
                }
            }

            // The weapon count comes from the number of weapon base groups in the table, not from
            // how many weapons are equipped.
            int countgroup = data.WeaponBaseGroupIndexs.Count;

            _panel.SetWeaponCount(countgroup);

            int weaponSlotCount = 0;

            // An owned unit fills slots from its equipped weapons; an unowned one shows the first
            // weapon of each base group. Slots fill in order from 0, and the loop stops at the
            // first weapon missing from the table, so later slots are not set.
            if(null != obj)
            {
                System.Collections.Generic.List<WeaponElem> elementList = Singleton<InventoryManager>.instance.GetEquipWeaponList(obj.ItemSN);

                for(int i = 0, maxCount = elementList.Count; i < maxCount; ++i)
                {
                    WeaponBaseData baseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(elementList[i].ItemIndex);

                    if(null == baseData)
                    {
                        break;
                    }

                    _panel.SetWeapon(weaponSlotCount, baseData._iWeaponIndex);
                    ++weaponSlotCount;
                }
            }            
            else
            {
                System.Collections.Generic.List<WeaponBaseGroupData> groupList = data.GetWeaponBaseGroupDataList();

                for (int i = 0, maxCount = groupList.Count; i < maxCount; ++i)
                {
                    WeaponBaseData baseData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(groupList[i].WeaponIndexs[0]);

                    if (null == baseData)
                    {
                        break;
                    }

                    _panel.SetWeapon(weaponSlotCount, baseData._iWeaponIndex);
                    ++weaponSlotCount;
                }
            }
        }

        /// <summary>
        /// Returns without changing the gauges if the unit or its vehicle move entry is missing.
        /// The third gauge gets forward max speed plus yaw max angular speed, so 20 and 15 give 35.
        /// </summary>
        public void SetGunshipIndex(int index)
        {
            PlayerUnitData data = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            if (null == data)
            {
                return;
            }

            VehicleMoveElem vehicle = Singleton<TableManager>.instance.vehclemanager.FindIndex(data.VehicleMoveIndex);
            if (vehicle == null)
            {
                return;
            }

            _panel.SetGauge(data.TotalHP, data.TotalArmorPower, (vehicle.ForwardMaxSpeed + vehicle.YawMaxAngularSpeed));
        }

        private void OnSelectGunship(int index)
        {
            // The selection is stored before the ammo cost calculation runs.
            Singleton<UserData>.instance.curSelectGunship = index;
            Singleton<AmmoCostCalculator>.instance.Calculate(false);
            SetInfoByIndex(index);
            SetGunshipIndex(index);
        }

        private void OnChangeGunship(int index)
        {
            // Data is already set by the select event, which fires before this one, so only the
            // animations run here.
            _panel.AnimationExp();
            _panel.AnimationGauge();
        }

        private void OnDetailViewBtn()
        {
        }

        /// <summary>
        /// Opens the purchase UI with its purchase part on and its notice part off, and hides this
        /// panel's purchase button.
        /// </summary>
        private void OnBuyAllPackage()
        {
            TSingleton<ContentsManager>.instance._purchaseUI.Show();
            TSingleton<ContentsManager>.instance._purchaseUI.SetActivePurchaseUI(true);
            TSingleton<ContentsManager>.instance._purchaseUI.SetActiveNoticeUI(false);
            _panel.ShowPurchase(false);
        }
    }
}
