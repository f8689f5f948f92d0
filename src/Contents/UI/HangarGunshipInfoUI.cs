/*
 * Shows the selected gunship's level icon, experience gauge and description, and reacts to gunship
 * selection in the shared select panel. Show re-subscribes its two handlers, removing each first
 * so repeated showing never adds duplicates, then fills the panel from the saved current gunship.
 * Selecting a gunship stores it as current, recalculates the ammo cost and refreshes the panels of
 * whichever hangar mode is open.
 */
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarGunshipInfoUI : Base<Panel_HangarGunshipInfo>
    {
        public HangarGunshipInfoUI()
        {
            panelName = "ui_Panel_HangarGunshipInfo";
            panelVRName = "ui_Panel_HangarGunshipInfo_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
        }

        /// <summary>
        /// 패널 보이기
        /// </summary>
        public override void Show()
        {
            base.Show();
            if (_panel == null)
            {
                return;
            }

            TSingleton<ContentsManager>.instance._gunshipSelectUI._onChangeGunship -= OnChangeGunship;
            TSingleton<ContentsManager>.instance._gunshipSelectUI._onChangeGunship += OnChangeGunship;

            TSingleton<ContentsManager>.instance._gunshipSelectUI._onSelectGunship -= OnSelectGunship;
            TSingleton<ContentsManager>.instance._gunshipSelectUI._onSelectGunship += OnSelectGunship;

            SetInfoByIndex(Singleton<UserData>.instance.curSelectGunship);
        }

        /// <summary>
        /// The table row comes from index, but level and experience come from the inventory unit of
        /// the saved current gunship, so callers pass that same index; OnSelectGunship stores it
        /// first.
        /// </summary>
        public void SetInfoByIndex(int index)
        {
            PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            if (playerUnitData == null)
            {
                return;
            }

            UnitElem unitElem = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, Singleton<UserData>.instance.curSelectGunship);
            // As on the scroll page, the unit level indexes the level group array directly.
            PlayerUnitLevelData levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(playerUnitData.PlayerUnitLevelGroupIndexs[unitElem.MyUnitLevel]);
            _panel.SetLevelIcon(unitElem.MyUnitLevel);
            _panel.SetExpGauge(unitElem.PlayerUnitExpValue, levelData.RequiredExpValue);
            _panel.SetDesc(playerUnitData.ModelNum, playerUnitData.UnitName, playerUnitData.UnitTierRank, playerUnitData.UnitInfo, playerUnitData.UnitClass);
        }

        public void SetGunshipIndex(int index)
        {
            PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(index);
            if (playerUnitData == null)
            {
                return;
            }

            VehicleMoveElem vehicleMoveElem = Singleton<TableManager>.instance.vehclemanager.FindIndex(playerUnitData.VehicleMoveIndex);
            if (vehicleMoveElem == null)
            {
                return;
            }
        }

        void OnSelectGunship(int index)
        {
            // Stored before the refresh calls below, which read the current gunship from UserData
            // rather than from index.
            Singleton<UserData>.instance.curSelectGunship = index;
            //건쉽을 변경할 경우 소모 탄약량을 다시 계산한다.
            Singleton<AmmoCostCalculator>.instance.Calculate(false);
            SetInfoByIndex(index);
            SetGunshipIndex(index);

            // Only the open mode's panels are refreshed: weapon setting resets slot focus, and
            // gunship setting reloads unit data before the list, then clears the material slots
            // and the gauge.
            if (TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.hangarWeaponSetting)
            {
                TSingleton<ContentsManager>.instance._hangarWeaponSlotInfoUI.UpdateData(-1);
            }
            else if (TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.hangarGunshipSetting)
            {
                TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.UpdateUnitData();
                TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.UpdateList();
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
                TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(0);
            }
        }

        void OnChangeGunship(int index)
        {
            _panel.AnimationExp();
        }
    }
}
