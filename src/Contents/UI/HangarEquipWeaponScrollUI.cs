/*
 * Builds a horizontal row of weapon buttons, one for each owned weapon in a given base group,
 * spaced 125 units apart. UpdateScrollList destroys the previous buttons and creates new ones from
 * the inventory. It returns early when the requested group equals _lastLoadGroupIndex, and while
 * the panel is missing it only records the group for Show to load. Each button's toggle joins the
 * panel's toggle group and, when turned on, attaches the weapon to the gunship model and shows it
 * in the equip detail view. A slide moves the button row rather than paging.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.Contents.UI
{
    public class HangarEquipWeaponScrollUI : TELRATO.UI.Base<Panel_HangarEquipWeaponScroll>
    {
        /// <summary>
        /// Buttons from the last rebuild. Clear destroys their GameObjects and empties the list.
        /// </summary>
        private List<Item_HangarWeaponButton> _weaponButtonList = new List<Item_HangarWeaponButton>();
        /// <summary>
        /// Group recorded when UpdateScrollList is called before the panel exists. Show reloads
        /// that group and zeroes this field.
        /// </summary>
        private int _lastLoadGroupIndex;
        /// <summary>
        /// Spacing between buttons: button n sits at x = n * 125, so the fourth is at 375.
        /// </summary>
        private float distXPos = 125.0f;

        public HangarEquipWeaponScrollUI()
        {
            panelName = "ui_Panel_HangarEquipWeaponScroll";
            panelVRName = "ui_Panel_HangarEquipWeaponScroll_WS";
        }

        public override void OnLoadPanel()
        {
            base.OnLoadPanel();
        }

        public override void Clear()
        {
            for (int i = _weaponButtonList.Count - 1; i >= 0; i--)
            {
                // Unity's overloaded == also reports destroyed objects as null, so those entries
                // are skipped.
                if (_weaponButtonList[i] != null)
                {
                    GameObject.Destroy(_weaponButtonList[i].gameObject);
                }
            }

            _weaponButtonList.Clear();
        }

        public override void Show()
        {
            base.Show();

            if (_panel == null)
            {
                return;
            }

            int weaponGroupIndex = _lastLoadGroupIndex;
            // Zeroing the field first keeps the same-group early return in UpdateScrollList from
            // skipping this rebuild.
            _lastLoadGroupIndex = 0;
            UpdateScrollList(weaponGroupIndex);
            _panel.GoLastSibling();
        }

        public void UpdateScrollList(int weaponGroupIndex)
        {
            if (_panel == null)
            {
                _lastLoadGroupIndex = weaponGroupIndex;
                return;
            }

            // Same group as recorded: the existing buttons stay and nothing is rebuilt.
            if (weaponGroupIndex == _lastLoadGroupIndex)
            {
                return;
            }

            Clear();

            List<ItemContext> itemList = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);

            int idx = 0;
            for (int i = 0; i < itemList.Count; ++i)
            {
                WeaponElem weapon = (WeaponElem)itemList[i].ItemInfo;
                if (weapon.WeaponBaseGroupIndex == weaponGroupIndex)
                {
                    // One prefab instance is created for each matching weapon, loaded by name
                    // through ResourceManager.
                    GameObject newItem = Singleton<ResourceManager>.instance.LoadResource<GameObject>("ui_Item_HangarWeaponButton", true, true);
                    // Placement runs before the local position, scale and rotation are set, so
                    // those values apply relative to where SetPositionData puts the transform.
                    _panel.SetPositionData(newItem.transform);
                    newItem.transform.localPosition = new Vector3(idx * distXPos, 0, 0);
                    // idx counts only matching weapons, so the row has no gaps.
                    idx++;
                    newItem.transform.localScale = Vector3.one;
                    newItem.transform.localRotation = Quaternion.identity;

                    Item_HangarWeaponButton weaponButton = newItem.GetComponent<Item_HangarWeaponButton>();
                    WeaponBaseData weaponData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weapon.ItemIndex);

                    bool isInstalled = false;
                    if (weapon.MyUnitSN != 0)
                    {
                        isInstalled = true; //이미 장착됨
                    }
                    
                    // As in the page view, an unset unit index is taken from the weapon's base group.
                    if (weapon.MyUnitIndex == 0)
                    {
                        weapon.MyUnitIndex = Singleton<TableManager>.instance.playerUnitTable.FindUnitIndexByWeaponBaseGroupIndex(weapon.WeaponBaseGroupIndex);
                    }
                    int weaponModelNameIndex = Singleton<TableManager>.instance.playerUnitTable.GetData(weapon.MyUnitIndex).UnitName;
                    string weaponModelName = Singleton<TableManager>.instance.language.GetLanguage(weaponModelNameIndex);

                    weaponButton.Set(weapon, weaponData._weaponKindIndex, weaponData._iHangar_Icon, Singleton<TableManager>.instance.weaponbasetable.GetWeaponTypeIcon(weapon.ItemIndex), weaponData._iTire, isInstalled, weaponModelName);
                    
                    // weapon is declared inside the loop body, so each button's lambda captures
                    // its own weapon.
                    weaponButton._toggle.onValueChanged.RemoveAllListeners();
                    weaponButton._toggle.onValueChanged.AddListener(
                        (bool on) =>
                        {
                            // Only the on change selects; turning a toggle off does nothing.
                            if(on)
                            {
                                OnSelectWeapon(weapon);
                            }
                        }
                    );
                    // Joining the panel's toggle group lets the panel manage which button is on.
                    _panel.SetToggleGroup(weaponButton);
                    _weaponButtonList.Add(weaponButton);
                }
            }
        }

        public override void OnLast()
        {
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
            // The slide intensity goes straight to the panel to move the button row, and the call
            // reports true every time.
            _panel.MoveTreeUI(intensity);
            return true;
        }

        public void OnSelectWeapon(WeaponElem weaponIndex)
        {
            // As in the page view, the first inventory weapon with the same item index is
            // attached, then the detail view gets the button's own weapon.
            List<WeaponElem> equipWeaponList = Singleton<InventoryManager>.instance.FindItemOfIndex<WeaponElem>(EItemType.Weapon, weaponIndex.ItemIndex);
            if (equipWeaponList.Count > 0)
            {
                GunshipModelManager._instance.AttachWeapon(equipWeaponList[0]);
            }
            TSingleton<ContentsManager>.instance._hangarEquipDatailInfoUI.UpdateDetailWeapon(true, 1, weaponIndex);
        }
    }
}
