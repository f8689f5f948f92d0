/*
 * Shows the five weapon slots of the selected gunship and remembers which slot was last clicked.
 * Clicking a slot type resets the equip weapon page, updates the selection and records the index.
 * UpdateData refills every slot from the weapons equipped on the gunship and points the equip
 * page's scroll list at the clicked slot's weapon group.
 */
using UnityEngine;
using TELRATO.UI;

namespace TELRATO.Contents.UI
{
    public class HangarWeaponSlotInfoUI : Base<Panel_HangarWeaponSlotInfo>
    {
        /// <summary>
        /// Reset to 0 on Hide and whenever UpdateData gets -1.
        /// </summary>
        private int _lastClickIndex = 0;

        public HangarWeaponSlotInfoUI()
        {
            panelName = "ui_Panel_HangarWeaponSlotInfo";
            panelVRName = "ui_Panel_HangarWeaponSlotInfo_CURVED";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
            _panel._onSelectedWeaponType -= OnSelectWeaponType;
            _panel._onSelectedWeaponType += OnSelectWeaponType;
        }

        public void OnSelectWeaponType(int index, int weaponGroupIndex)
        {
            // The weapon page is reset before the panel updates its selection, and its detail view
            // is reset after.
            TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.Reset();
            _panel.UpdateSelectWeaponData(index, weaponGroupIndex);
            TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.ResetWeaponDetaile();
            _lastClickIndex = index;
        }

        /// <summary>
        /// 페널 감추기
        /// </summary>
        public override void Hide()
        {
            // With no panel, Hide returns before the click index is reset.
            if (_panel == null)
            {
                return;
            }

            _lastClickIndex = 0;

            base.Hide();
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

            UpdateData(-1);
        }

        /// <summary>
        /// A focus of -1 moves focus back to slot 0; any other value keeps the last clicked slot.
        /// Show and a gunship change pass -1.
        /// </summary>
        public void UpdateData(int forcus = 0)
        {
            //모든 슬롯 정보를 다시 셋 한다.
            if (_panel == null)
            {
                return;
            }

            if (forcus == -1)
            {
                _lastClickIndex = 0;
                _panel.SetFocus(_lastClickIndex);
            }

            int slotCount = 5;
            UnitElem unitElem = new UnitElem();
            Singleton<InventoryManager>.instance.FindItem<UnitElem>(Singleton<UserData>.instance.curSelectGunship, EItemType.Unit, ref unitElem);

            // 이 건쉽에 장착된 무기 목록
            System.Collections.Generic.List<WeaponElem> weaponElem = Singleton<InventoryManager>.instance.GetEquipWeaponList(unitElem.ItemSN);

            for (int i = 0; i < slotCount; i++)
            {
                // Slots past the equipped count are shown empty. Example: with two weapons
                // equipped, slots 0 and 1 show them and slots 2 to 4 are empty.
                if(weaponElem.Count < i+1)
                {
                    _panel.SetData(i, Item_HangarWeaponSlot.EState.eNone, 0, 0, 0, 0);
                }
                else
                {                    
                    _panel.SetData(i, Item_HangarWeaponSlot.EState.eEquip, weaponElem[i].WeaponBaseGroupIndex, weaponElem[i].ItemIndex, Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponElem[i].ItemIndex)._weaponKindIndex, Singleton<TableManager>.instance.weaponbasetable.FindIndex(weaponElem[i].ItemIndex)._iHangar_Icon);
                }
            }

            // Uses the last clicked slot's weapon group; skipped when no weapon is equipped at that
            // index.
            if (_lastClickIndex < weaponElem.Count)
            {
                TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.UpdateScrollList(weaponElem[_lastClickIndex].WeaponBaseGroupIndex);
            }
        }
    }
}
