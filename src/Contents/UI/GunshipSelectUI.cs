/*
 * Lets the player step through the owned gunships in the lobby and shows the 3D model of the one
 * under the cursor. Show rebuilds a list of owned units sorted by tier rank and class, puts the
 * cursor on the last played or current unit and selects it. Left/right buttons and page up/down
 * move the cursor; each move loads the model, fires the select and change events that
 * GunshipInfoUI listens to, saves the choice as lastPlayUnitIndex and resets the hangar pages for
 * the current lobby mode. _cursor is a position in the sorted list, while _curIndex is the table
 * index of the model last requested.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO.Contents.UI
{
    public class GunshipSelectUI : TELRATO.UI.Base<Panel_GunshipSelect>
    {
        /// <summary>
        /// Owned units sorted by tier rank, then class; _cursor indexes into this list.
        /// </summary>
        List<UnitElem> _listUnitData = new List<UnitElem>();

        int _cursor = 0;
        /// <summary>
        /// Table index of the model last passed to LoadGunship, used to skip reloading the same
        /// model; Clear sets it back to 0.
        /// </summary>
        int _curIndex = 0;

        LobbyCamera _lobbyCamera = null;

        /// <summary>
        /// Both events carry the unit's table index. _onSelectGunship fires on every selection,
        /// including the one in Show; _onChangeGunship fires only when the cursor moves.
        /// </summary>
        public System.Action<int> _onChangeGunship;
        public System.Action<int> _onSelectGunship;

        public GunshipSelectUI() : base()
        {
            panelName = "ui_Panel_GunshipSelect";
            panelVRName = "ui_Panel_GunshipSelect_CURVED";
        }

        public override void Show()
        {
            base.Show();

            if (null == _panel)
            {
                return;
            }

            _panel._onLeftBtn -= OnLeft;
            _panel._onLeftBtn += OnLeft;

            _panel._onRightBtn -= OnRight;
            _panel._onRightBtn += OnRight;
            // The list is rebuilt on every Show so newly acquired units appear.
            _listUnitData.Clear();

            List<ItemContext> items = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Unit);

            // Ascending by tier rank, ties broken by class. Units equal on both compare as 0, and
            // List.Sort is not stable, so their order between them is not fixed.
            items.Sort(delegate(ItemContext x, ItemContext y)
            {
                PlayerUnitData DataX = Singleton<TableManager>.instance.playerUnitTable.GetData(x.ItemInfo.ItemIndex);
                PlayerUnitData DataY = Singleton<TableManager>.instance.playerUnitTable.GetData(y.ItemInfo.ItemIndex);

                if (DataX.UnitTierRank == DataY.UnitTierRank)
                {
                    // index 로 사용. 임시 class로 정렬 이므로
                    if (DataX.UnitClass == DataY.UnitClass)
                    {
                        return 0;
                    }
                    else
                    {
                        return (DataX.UnitClass < DataY.UnitClass) ? -1 : 1;
                    }
                }
                else
                {
                    return (DataX.UnitTierRank < DataY.UnitTierRank) ? -1 : 1;
                }
            });

            for (int i = 0; i < items.Count; i++)
            {
                _listUnitData.Add(items[i].ItemInfo as UnitElem);
            }

            _panel.GoFirstSibling();

            // A nonzero lastPlayUnitIndex overrides the current selection so the lobby reopens on
            // the last played unit; zero counts as nothing saved.
            if (Singleton<UserData>.instance.User.Data.lastPlayUnitIndex != 0)
            {
                Singleton<UserData>.instance.curSelectGunship = Singleton<UserData>.instance.User.Data.lastPlayUnitIndex;
            }

            // FindCursor falls back to 0 when the unit is not owned, so the first sorted unit is
            // shown. false skips the change event and its animations on opening.
            _cursor = FindCursor(Singleton<UserData>.instance.curSelectGunship);
            SelectGunship(_cursor, false);
            SelectCursorActiveCheck();

            if (null == _lobbyCamera)
            {
                // Looked up once and cached across Show calls.
                _lobbyCamera = GameObject.FindObjectOfType<LobbyCamera>();
            }
        }

        /// <summary>
        /// The left button is off at the first entry and the right one at the last; with a single
        /// unit both are off.
        /// </summary>
        private void SelectCursorActiveCheck()
        {
            if (_cursor - 1 < 0)
            {
                _panel.GunshipLeftButtonActive(false);
            }
            else
            {
                _panel.GunshipLeftButtonActive(true);
            }

            if (_cursor == _listUnitData.Count - 1)
            {
                _panel.GunshipRightButtonActive(false);
            }
            else
            {
                _panel.GunshipRightButtonActive(true);
            }
        }

        /// <summary>
        /// Drops every event subscriber and resets the loaded model index, so a later selection
        /// loads its model again unless its index is 0.
        /// </summary>
        public override void Clear()
        {
            _onChangeGunship = null;
            _onSelectGunship = null;
            _curIndex = 0;
        }

        public override void UpdateFromPanel()
        {
            base.UpdateFromPanel();
        }


        /// <summary>
        /// The cursor is clamped to 0..Count-1. With 5 units at cursor 4, +1 gives 5, clamped to 4,
        /// equal to the old cursor, so it returns with nothing changed.
        /// </summary>
        private void MoveCursor(int delta)
        {            
            var lastCursor = _cursor;
            _cursor += delta;

            if (_cursor >= _listUnitData.Count - 1)
            {
                _cursor = _listUnitData.Count - 1;
            }

            if (_cursor <= 0)
            {
                _cursor = 0;
            }

            if(_cursor == lastCursor)
            {
                return;
            }
            
            SelectCursorActiveCheck();
            SelectGunship(_cursor, true);
            // Reads curSelectGunship, which the select event's listener in GunshipInfoUI has just
            // set during SelectGunship.
            Singleton<UserData>.instance.User.Data.lastPlayUnitIndex = Singleton<UserData>.instance.curSelectGunship;
            
            // In gunship setting mode the owned item page, material slots and experience gauge are
            // reset for the new unit; the return skips the weapon setting branch.
            if(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.hangarGunshipSetting)
            {
                TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.Reset();
                TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.UpdateUnitData();
                TSingleton<ContentsManager>.instance._hangarGunshipHaveItemPage.UpdateList();
                TSingleton<ContentsManager>.instance._hangarGunshipMaterialSlot.ClearList();
                TSingleton<ContentsManager>.instance._gunshipExpGauge.SetGunshipData(0);
                return;
            }
            
            if(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.hangarWeaponSetting)
            {
                TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.Reset();
                TSingleton<ContentsManager>.instance._hangarWeaponSlotInfoUI.UpdateData(-1);
                TSingleton<ContentsManager>.instance._hangarEquipWeaponPageUI.ResetWeaponDetaile();
            }
        }

        /// <summary>
        /// Linear search by table index; returns 0 when no owned unit matches.
        /// </summary>
        private int FindCursor(int itemIndex)
        {
            for (int i = 0; i < _listUnitData.Count; i++)
            {
                if (_listUnitData[i].ItemIndex == itemIndex)
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// Clamps again because Show calls this directly, then loads the model and fires select
        /// before change.
        /// </summary>
        private void SelectGunship(int cursor, bool changeEvent)
        {
            _cursor = cursor;
            _panel.SetActiveLeft(true);
            _panel.SetActiveRight(true);
            if (_cursor <= 0)
            {
                _cursor = 0;
            }
            if (_cursor + 1 >= _listUnitData.Count)
            {
                _cursor = _listUnitData.Count - 1;
            }

            LoadGunship(_listUnitData[_cursor].ItemIndex);

            if (null != _onSelectGunship)
            {
                _onSelectGunship(_listUnitData[_cursor].ItemIndex);
            }

            if (changeEvent && null != _onChangeGunship)
            {
                _onChangeGunship(_listUnitData[_cursor].ItemIndex);
            }
        }

        public void LoadGunship(int index)
        {
            // Same index as the last request: no reload and no clearing of the current model.
            if(index == _curIndex)
            {
                return;
            }

            PlayerUnitData playerunitdata = Singleton<TableManager>.instance.playerUnitTable.GetData(index);

            GunshipModelManager._instance.ClearGunship();
            
            // Loading is asynchronous; the callback places the model, sets its body material and,
            // for an owned unit, attaches every equipped weapon.
            GunshipModelManager._instance.LoadAsycGunship(playerunitdata.MobileResourcePath, (go) =>
            {
                GunshipModelManager._instance._gunshipObj.transform.localPosition = Vector3.zero;

                SetGunshipTransform(GunshipModelManager._instance._gunshipObj);

                GunshipModelManager._instance.SetMaterial(index, "body_01");

                UnitElem item = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, playerunitdata.PlayerUnitIndex);

                if (null != item)
                {
                    List<WeaponElem> weaponList = Singleton<InventoryManager>.instance.GetEquipWeaponList(item.ItemSN);
                    
                    for(int i = 0; i < weaponList.Count; ++i)
                    {
                        WeaponElem weapon = weaponList[i];
                        GunshipModelManager._instance.AttachWeapon( weapon, false);
                    }
                }

                return;
            });

            // Set right after the request, not when loading finishes, so asking again for the same
            // unit while it loads is ignored.
            _curIndex = index;
        }

        /// <summary>
        /// Moves the model so its "soc_UI_Position_01" socket lands on the scene anchor and copies
        /// the anchor's local rotation. A socket at (0,2,0) and anchor at (0,1,0) give a diff of
        /// (0,1,0), moving the model down by 1. Returns unchanged if the socket or anchor is not
        /// found.
        /// </summary>
        private void SetGunshipTransform(GameObject obj)
        {
            string WeaponSlotName = "soc_UI_Position_01";
            Transform gunshipslot = Utility.SearchHierarchyForTransform( obj.transform, WeaponSlotName);
            if(null == gunshipslot)
            {
                return;
            }

            GameObject obj2 = null;

            // Hangar mode uses its own anchor; every other mode uses "Gunship_Position".
            if (TSingleton<ContentsManager>.instance._tmpLobbyUI._mode == EGameMode.hangarMode)
            {
                obj2 = GameObject.Find("Gunship_Position_Hangar");
            }
            else
            {
                obj2 = GameObject.Find("Gunship_Position");
            }

            if (null == obj2)
            {
                return;
            }

            Vector3 diff = gunshipslot.position - obj2.transform.position;

            obj.transform.position -= diff;
            obj.transform.localRotation = obj2.transform.localRotation;
            
            return;
        }

        /// <summary>
        /// Page up steps right and page down steps left; both report the input as handled.
        /// </summary>
        public override bool OnPageUp()
        {
            base.OnPageUp();
            MoveCursor(+1);
            return true;
        }

        public override bool OnPageDown()
        {
            base.OnPageDown();
            MoveCursor(-1);
            return true;
        }

        private void OnLeft()
        {
            MoveCursor(-1);
        }

        private void OnRight()
        {
            MoveCursor(+1);
        }
    }
}
