/*
 * Holds the ten material slots that show the weapons chosen on the scroll page and picks, from the
 * gunship's level and experience, which upgrade mode the panel shows. The panel's upgrade
 * callback, set when the panel loads, sums all slots' experience and hands it to the scroll page's
 * UpgradeGunship. ClearList runs on Show and after upgrades and gunship changes to reset the mode
 * and empty every slot.
 */
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarGunshipMaterialSlotUI : Base<Panel_HangarGunshipMaterialSlot>
    {
        private int MAXSLOTCOUNT = 10;

        public HangarGunshipMaterialSlotUI()
        {
            panelName = "ui_Panel_HangarGunshipMaterialSlot";
            panelVRName = "ui_Panel_HangarGunshipMaterialSlot_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            // Assigned rather than added, so a later load replaces the handler instead of adding
            // another.
            _panel._onUpgrade = OnUpgrade;
        }

        void OnUpgrade()
        {
            int totalExp = 0;
            // The sum is passed even when zero; UpgradeGunship then shows a message, unless
            // experience is already full and it levels up.
            for (int i = 0; i < MAXSLOTCOUNT; i++)
            {
                totalExp += _panel.GetExp(i);
            }

            TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.UpgradeGunship(totalExp);
        }

        public void SetPrice(EItemType type, int price)
        {
            _panel.SetPriceValue(type, price);
        }

        public void SetLevelUpText(int upgradeType)
        {
            _panel.SetLevelUpText(upgradeType);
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
            //무기 슬롯 클리어
            ClearList();
        }

        /// <summary>
        /// True only in power-up mode, the same test as GetPowerUpTutorial.
        /// </summary>
        public bool GetAbleTutorial()
        {
            if (_panel._upgradeMode == Panel_HangarGunshipMaterialSlot.EUpgradeMode.powerUp)
            {
                return true;
            }

            return false;
        }

        public bool GetPowerUpTutorial()
        {
            return _panel._upgradeMode == Panel_HangarGunshipMaterialSlot.EUpgradeMode.powerUp;
                    
        }

        public bool GetLevelUpTutorial()
        {
            return _panel._upgradeMode == Panel_HangarGunshipMaterialSlot.EUpgradeMode.levelUp;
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

        public void ClearList()
        {
            if(_panel == null)
            {
                return;
            }

            PlayerUnitData playerUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(Singleton<UserData>.instance.curSelectGunship);
            if (playerUnitData == null)
            {
                return;
            }

            // 건쉽의 업그레이드 상태를 확인해서 ENUM 값을 변경해준다.
            UnitElem unitElem = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, Singleton<UserData>.instance.curSelectGunship);
            PlayerUnitLevelData levelData = Singleton<TableManager>.instance.unitLevelTable.GetLevelData(playerUnitData.PlayerUnitLevelGroupIndexs[unitElem.MyUnitLevel]);
            // Level 5 is the top: there the mode is max level until an upgrade index is set, then
            // upgrade complete. Below it, full experience gives level-up and anything else
            // power-up. Example: level 3 with 120 experience against a requirement of 100 goes to
            // level-up.
            int maxSlot = 5;

            if (unitElem.MyUnitLevel >= maxSlot)
            {
                if (unitElem.UpgradeIndex == 0)
                {
                    // Each mode is changed only when it differs, so the tutorial is hidden only on
                    // an actual switch into max level, upgrade complete or level-up; switching to
                    // power-up leaves it as it is.
                    if (_panel._upgradeMode != Panel_HangarGunshipMaterialSlot.EUpgradeMode.maxLevel)
                    {
                        _panel.ChangeMode(Panel_HangarGunshipMaterialSlot.EUpgradeMode.maxLevel);
                        TSingleton<ContentsManager>.instance._lobbyTutorialUI.HideTutorial();
                    }
                }
                else
                {
                    if (_panel._upgradeMode != Panel_HangarGunshipMaterialSlot.EUpgradeMode.upgradeComplete)
                    {
                        _panel.ChangeMode(Panel_HangarGunshipMaterialSlot.EUpgradeMode.upgradeComplete);
                        TSingleton<ContentsManager>.instance._lobbyTutorialUI.HideTutorial();
                    }
                }
            }
            else if (unitElem.PlayerUnitExpValue >= levelData.RequiredExpValue)
            {
                if (_panel._upgradeMode != Panel_HangarGunshipMaterialSlot.EUpgradeMode.levelUp)
                {
                    _panel.ChangeMode(Panel_HangarGunshipMaterialSlot.EUpgradeMode.levelUp);
                    TSingleton<ContentsManager>.instance._lobbyTutorialUI.HideTutorial();
                }
            }
            else
            {
                if (_panel._upgradeMode != Panel_HangarGunshipMaterialSlot.EUpgradeMode.powerUp)
                {
                    _panel.ChangeMode(Panel_HangarGunshipMaterialSlot.EUpgradeMode.powerUp);
                }
            }

            // Every slot is emptied with a null weapon and -1 icons, whatever the mode.
            for (int i = 0; i < MAXSLOTCOUNT; i++)
            {
                UpdateSlotData(i, null, -1, -1);
            }
        }

        public void UpdateSlotData(int slotIndex, WeaponElem weaponIndex, int iconType, int iconIndex)
        {
            _panel.SetSlotData(slotIndex, weaponIndex, iconType, iconIndex);
        }        
    }
}
