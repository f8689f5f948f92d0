/*
 * Runs the hangar parts panel for the selected gunship: category tabs for engines, radars and
 * owned weapon types, a horizontal scroll list of part items, and shared buy/equip and refund
 * buttons, with each choice previewed on the gunship model. Init wires the UI references and
 * builds the category tabs once. Open reads the selected gunship, merges table defaults with owned
 * inventory into per-category part lists, and resets the tabs, which turns on the first tab.
 * Switching tabs sorts that category with the equipped part first, rebuilds the pooled item
 * widgets and selects one; selecting an item sets the buttons, the model preview and the
 * description. Button clicks go through confirmation popups and the inventory manager, save user
 * data and refresh the list; Close puts the model back to its equipped weapons and clears all
 * per-visit state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO
{
    /// <summary>
    /// Init must run once before Open, and Open and Close bracket each visit to the panel. Close
    /// does nothing until Init has run and Open has found both a unit and its table row.
    /// </summary>
    public class NewHangerPartsInv : MonoBehaviour
    {
        const string _categoryPrefabPath = "UI/FE/Hangar/PartsCategory";
        const string _partsPrefabPath = "UI/FE/Hangar/PartsItem";

        /// <summary>
        /// Tab icons, indexed by tab position. MakeCategory reads entries 0 through 6, so the array
        /// needs at least seven sprites.
        /// </summary>
        public Sprite[] _CategotyImgs;
        public Sprite _TempImg;

        NewHangarUI _newHangarUI;
        UnitElem _selectedUnit;
        public UnitElem _SelectedUnit
        {
            get { return _selectedUnit; }
        }
        /// <summary>
        /// Engines shown in the engine tab: the unit's table defaults followed by any engines the
        /// player owns for this unit that are not already in the list. SortList reorders it in
        /// place.
        /// </summary>
        List<EngineData> _engines = new List<EngineData>();
        List<RadarData> _radars = new List<RadarData>();
        /// <summary>
        /// Owned weapons for the selected unit, grouped by weapon type cast to int. _weaponTypes
        /// keeps the types in the order they were first met in the inventory, and that order
        /// decides which tab shows which type.
        /// </summary>
        Dictionary<int, List<WeaponElem>> _weapons = new Dictionary<int, List<WeaponElem>>();
        List<int> _weaponTypes = new List<int>();

        ToggleGroup _categoryToggleGroup;
        List<GameObject> _categorys = new List<GameObject>();
        /// <summary>
        /// -1 means no tab is active. ChangeCategory compares against it both to skip reselecting
        /// the same tab and to decide which model preview to undo when leaving a tab.
        /// </summary>
        int _curCategoryIdx = -1;
        ScrollRect _scrollRect;
        ToggleGroup _partToggleGroup;
        /// <summary>
        /// Item the buttons act on; OnClickButton ignores clicks while this is null.
        /// </summary>
        NewHangarItemUI _selectItem;

        /// <summary>
        /// Item widgets currently in the scroll list, in display order; RepositionPartsList lays
        /// them out by their position here.
        /// </summary>
        List<NewHangarItemUI> _partsList = new List<NewHangarItemUI>();

        PlayerUnitData _tableUnitData;
        public PlayerUnitData _TableUnitData
        {
            get { return _tableUnitData; }
        }

        Button _refund;
        Button _buyNequip;
        Text _buyNEquipTxt;

        PartsDescUI _partsDescUI;

        /// <summary>
        /// Set at the end of Init; Close returns early while it is false.
        /// </summary>
        bool _bInit;

        /// <summary>
        /// Orders by Index ascending and returns -1, 0 or 1; the engine, radar and weapon comparers
        /// below do the same on their own index fields. List.Sort is not stable, so entries with
        /// equal indices can come out in either order.
        /// </summary>
        static int ItemCompare(NewHangarItemUI x, NewHangarItemUI y)
        {
            int result = 0;
            if (x.Index > y.Index)
                result = 1;
            else if (x.Index < y.Index)
                result = -1;
            return result;
        }

        static int EngineCompare(EngineData x, EngineData y)
        {
            int result = 0;
            if (x._iEngineIndex > y._iEngineIndex)
                result = 1;
            else if (x._iEngineIndex < y._iEngineIndex)
                result = -1;
            return result;
        }
        static int RadarCompare(RadarData x, RadarData y)
        {
            int result = 0;
            if (x._iRadarIndex > y._iRadarIndex)
                result = 1;
            else if (x._iRadarIndex < y._iRadarIndex)
                result = -1;
            return result;
        }
        static int WeaponCompare(WeaponElem x, WeaponElem y)
        {
            int result = 0;
            if (x.ItemIndex > y.ItemIndex)
                result = 1;
            else if (x.ItemIndex < y.ItemIndex)
                result = -1;
            return result;
        }

        /// <summary>
        /// One-time wiring. Both toggle groups are found among this object's children, then the
        /// category tabs are built, so the category toggle group must be assigned before
        /// InitCategory runs.
        /// </summary>
        public void Init(NewHangarUI hangarUI, PartsDescUI partsDescUI, Button refund, Button buyNequip)
        {
            _scrollRect = GetComponentInChildren<ScrollRect>();
            // A toggle group on the same object as the ScrollRect is taken as the parts group and
            // every other group as the category group; with several non-scroll groups, the last
            // one found wins.
            ToggleGroup[] toggleGroups = GetComponentsInChildren<ToggleGroup>();
            for (int i = 0, count = toggleGroups.Length; i < count; ++i)
            {
                if (toggleGroups[i].GetComponent<ScrollRect>() != null)
                    _partToggleGroup = toggleGroups[i];
                else
                    _categoryToggleGroup = toggleGroups[i];
            }
            _newHangarUI = hangarUI;
            _partsDescUI = partsDescUI;
            _refund = refund;
            _buyNequip = buyNequip;
            // Button label that SelectProcess and OnSelectWeapon rewrite for each selection;
            // buyNequip must have a Text child or those writes fail.
            _buyNEquipTxt = buyNequip.GetComponentInChildren<Text>();
            // Tabs are built only here, not in Open; later visits reuse them, and ResetCategory
            // rewires their listeners.
            InitCategory();
            _bInit = true;
        }

        /// <summary>
        /// Builds two tabs, then a 20 unit gap, then five more. Traced: tabs 0 and 1 sit at x 0 and
        /// 84, curX reaches 168, the gap makes it 188, and tabs 2 to 6 sit at 188, 272, 356, 440
        /// and 524.
        /// </summary>
        void InitCategory()
        {
            int curX = 0;
            int curCount = 0;
            MakeCategory(ref curX, ref curCount, 2);
            curX += 20;
            MakeCategory(ref curX, ref curCount, 7);
        }
        /// <summary>
        /// Adds tabs until curCount reaches maxCount, continuing from the shared counters, so the
        /// second call starts at tab 2. curX and curCount advance even when an instance fails to
        /// load, which keeps both the positions and the sprite indices aligned with tab positions.
        /// </summary>
        void MakeCategory(ref int curX, ref int curCount, int maxCount)
        {
            // The prefab is loaded once per call, and each tab below is created from it through
            // LoadResourceByObject.
            GameObject origin = ResourceManager.instance.LoadResource<GameObject>(_categoryPrefabPath, false, true);
            while (curCount < maxCount)
            {
                GameObject obj = ResourceManager.instance.LoadResourceByObject<GameObject>(origin, false);
                if (obj != null)
                {
                    _categorys.Add(obj);
                    RectTransform rt = obj.GetComponent<RectTransform>();
                    // Pivot zero makes anchoredPosition place the tab's lower-left corner at curX.
                    rt.SetParent(_categoryToggleGroup.transform);
                    rt.pivot = Vector2.zero;
                    rt.localScale = Vector3.one;
                    rt.anchoredPosition = new Vector2((float)curX, 0f);
                    Toggle t = obj.GetComponent<Toggle>();
                    if (t != null)
                    {
                        // Tabs start off; ResetCategory decides which one turns on.
                        t.isOn = false;
                        t.group = _categoryToggleGroup;
                    }
                    Transform tran = Utility.SearchHierarchyForTransform(obj.transform, "ImageCategory");
                    if (tran != null)
                    {
                        Image img = tran.GetComponentInChildren<Image>();
                        if (img != null)
                        {
                            // The sprite comes from the tab position, not from the weapon type the
                            // tab is later given.
                            img.sprite = _CategotyImgs[curCount];
                            img.SetNativeSize();
                        }
                    }
                }
                curX += 84;
                ++curCount;
            }
        }

        /// <summary>
        /// Looks up the gunship picked in user data and its player unit table row. If either is
        /// missing, nothing is loaded and the lists and tabs keep their previous contents.
        /// </summary>
        public void Open()
        {
            UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(Singleton<UserData>.instance.curSelectGunship);
            // select unit.
            if (unitElem != null)
            {
                _selectedUnit = unitElem;
                PlayerUnitData tableUnitData = Singleton<TableManager>.instance.playerUnitTable.GetData(_selectedUnit.ItemIndex);
                if (tableUnitData != null)
                {
                    _tableUnitData = tableUnitData;
                    // The lists must be filled before ResetCategory, because turning on the first
                    // tab immediately builds its item list from them.
                    SetUnitData();
                    ResetCategory();
                }
            }
        }

        /// <summary>
        /// Fills _engines and _radars from the unit's table lists plus owned items whose
        /// MyUnitIndex matches this unit, and adds owned weapons to _weapons grouped by type.
        /// _weapons and _weaponTypes are only added to here; Close is what empties them.
        /// </summary>
        void SetUnitData()
        {
            // 기본 장착할 수 있는 엔진.
            _engines = _tableUnitData.GetEngineDataList();
            // 유저 보유중인 엔진.
            List<EngineData> userEngines = new List<EngineData>();
            // Owned engine items are matched to table rows by ItemIndex; an owned engine with no
            // table row is logged and left out.
            List<ItemContext> itemContexts = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Engine);
            foreach (ItemContext itemContext in itemContexts)
            {
                EngineElem engineElem = (EngineElem)itemContext.ItemInfo;
                if (engineElem.MyUnitIndex == _tableUnitData.PlayerUnitIndex)
                {
                    EngineData engineData = Singleton<TableManager>.instance.enginetable.Find(engineElem.ItemIndex);
                    if (engineData != null)
                        userEngines.Add(engineData);
                    else
                        LOG.Error("on find engine equiped but inventory item index");
                }
            }
            // 테이블 리스트에 하는 이유는 전부 넣어야 섞더라도 구현이 쉽다. 다만 일부만 보여줄수 있도록 처리.-_-;
            for (int i = 0, count = userEngines.Count; i < count; ++i)
            {
                // Contains stops an owned engine that is already a table default from appearing
                // twice.
                if (!_engines.Contains(userEngines[i]))
                    _engines.Add(userEngines[i]);
            }

            // 기본 장착할 수 있는 레이다
            _radars = _tableUnitData.GetRadarDataList();
            // 유저 보유중인 레이더
            List<RadarData> userRadars = new List<RadarData>();
            List<ItemContext> itemContexts2 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Radar);
            foreach (ItemContext itemContext in itemContexts2)
            {
                RadarElem radarElem = (RadarElem)itemContext.ItemInfo;
                if (radarElem.MyUnitIndex == _tableUnitData.PlayerUnitIndex)
                {
                    RadarData radarData = Singleton<TableManager>.instance.radartable.Find(radarElem.ItemIndex);
                    if (radarData != null)
                        userRadars.Add(radarData);
                    else
                        LOG.Error("on find radar equiped but inventory item index");
                }
            }
            // 테이블 리스트에 하는 이유는 전부 넣어야 섞더라도 구현이 쉽다. 다만 일부만 보여줄수 있도록 처리.-_-;
            for (int i = 0, count = userRadars.Count; i < count; ++i)
            {
                if (!_radars.Contains(userRadars[i]))
                    _radars.Add(userRadars[i]);
            }
            // Every weapon item is cast to WeaponElem, as the engine and radar loops do with their
            // own types.
            List<ItemContext> itemContexts4 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
            foreach (ItemContext itemContext in itemContexts4)
            {
                WeaponElem weapon = (WeaponElem)itemContext.ItemInfo;
                // Weapons here are matched against the selected unit's ItemIndex.
                if (weapon.MyUnitIndex == _SelectedUnit.ItemIndex)
                {
                    WeaponBaseData wpbData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weapon.ItemIndex);
                    // A new weapon type gets an empty list and a place in _weaponTypes; that
                    // position later becomes a tab.
                    if (!_weapons.ContainsKey((int)wpbData._eWeaponType))
                    {
                        _weapons.Add((int)wpbData._eWeaponType, new List<WeaponElem>());
                        _weaponTypes.Add((int)wpbData._eWeaponType);
                    }
                    _weapons[(int)wpbData._eWeaponType].Add(weapon);
                }
            }
        }

        /// <summary>
        /// Rewires all seven tabs for the current unit. Tabs 0 and 1 keep their position as the
        /// category id, and ChangeCategory routes those ids by comparing them with
        /// EHangarItemType.Engine and Radar. Tab i from 2 up gets weapon type _weaponTypes[i - 2],
        /// and tabs past the known types are hidden.
        /// </summary>
        void ResetCategory()
        {
            // Number of tabs that get a category. Example: two weapon types gives 4, so tabs 2 and
            // 3 show weapons and tabs 4 to 6 are disabled and hidden. With more than five types,
            // the extra types get no tab.
            int weaponTypeCount = _weaponTypes.Count + 2;
            for (int i = 0, count = _categorys.Count; i < count; ++i)
            {
                if (!_categorys[i].activeSelf)
                    _categorys[i].SetActive(true);

                // A per-iteration copy, so each listener below captures its own category id rather
                // than the loop variable.
                int idx = i;
                Toggle t = _categorys[i].GetComponent<Toggle>();
                if (t != null)
                {
                    bool bActive = true;
                    t.interactable = true;
                    if (i >= 2)
                    {
                        if (i < weaponTypeCount)
                        {
                            idx = _weaponTypes[i - 2];
                        }
                        else
                        {
                            bActive = false;
                        }
                    }
                    // Old listeners are removed before isOn is set to false, so turning the tab
                    // off does not call the previous visit's handlers.
                    t.onValueChanged.RemoveAllListeners();
                    t.isOn = false;
                    if (bActive)
                    {
                        // The GameObject name is set to the category id or to "disable", which
                        // shows each tab's mapping in the hierarchy.
                        _categorys[i].name = idx.ToString();
                        // Only the switch to on triggers a category change; the tab that turns off
                        // in the same group ignores the event.
                        t.onValueChanged.AddListener((bool on) =>
                        {
                            if (on)
                                ChangeCategory(idx);
                        });
                    }
                    else
                    {
                        _categorys[i].name = "disable";
                        t.interactable = false;
                        if (_categorys[i].activeSelf)
                            _categorys[i].SetActive(false);
                    }
                }
            }
            // 가장 첫번째 탭을 활성화 시켜주자..
            Toggle first = _categorys[0].GetComponent<Toggle>();
            if (first != null)
            {
                // Turns on the first tab, which is always the engine-position tab.
                first.isOn = true;
                // The explicit invoke makes the first tab's handler run even if setting isOn
                // raised no change event. If both fire, the second ChangeCategory call returns
                // early because the id already matches.
                first.onValueChanged.Invoke(true);
            }
        }

        /// <summary>
        /// Puts the weapons equipped on the player's current unit back on the gunship model, one
        /// AttachWeapon call per equipped weapon. The unit is taken from GameManager.Player's unit
        /// data, not from _selectedUnit.
        /// </summary>
        public void AttachEquipWeapons()
        {
            UnitElem unitElem = Singleton<InventoryManager>.instance.FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, GameManager.Player.playerUnitData.PlayerUnitIndex);
            List<WeaponElem> weaponElems = Singleton<InventoryManager>.instance.GetEquipWeaponList(unitElem.ItemSN);
            for (int i = 0; i < weaponElems.Count; ++i)
            {
                WeaponElem weaponElem = weaponElems[i];
                _newHangarUI._GunshipModelManager.AttachWeapon(weaponElem);
            }
        }
        
        /// <summary>
        /// Ends a visit: the model loses its previewed parts and gets its equipped weapons back,
        /// then the selection, item widgets and all part lists are cleared so the next Open
        /// rebuilds them.
        /// </summary>
        public void Close()
        {
            if (!_bInit)
                return;

            if (_selectedUnit == null || _tableUnitData == null)
                return;

            if (_newHangarUI != null && _newHangarUI._GunshipModelManager != null)
            {
                _newHangarUI._GunshipModelManager.ClearParts();
                AttachEquipWeapons();
            }
            // Back to -1, so the first tab change on the next visit runs in full and undoes no
            // preview.
            _curCategoryIdx = -1;
            _selectedUnit = null;
            _tableUnitData = null;
            ClearPartsList();
            _engines.Clear();
            _radars.Clear();
            _weapons.Clear();
            _weaponTypes.Clear();
        }
        /// <summary>
        /// Sends every item widget back through ResourceManager.ReturnObject and drops the
        /// selection, since the selected widget is one of those returned.
        /// </summary>
        void ClearPartsList()
        {
            _selectItem = null;
            for (int i = _partsList.Count - 1; i >= 0; --i)
            {
                ResourceManager.ReturnObject(_partsList[i].gameObject);
            }
            _partsList.Clear();
        }
        #region callback Method
        /// <summary>
        /// Leaving a tab undoes its preview before the new list is built. Engine and radar previews
        /// are detached, and any weapon tab resets the model to the equipped weapons, so a weapon
        /// preview never carries over to another tab.
        /// </summary>
        void ChangeCategory(int idx)
        {
            if (_curCategoryIdx == idx)
                return;
            if (_curCategoryIdx >= 0)
            {
                // Any id other than engine or radar is handled as a weapon type.
                switch (_curCategoryIdx)
                {
                    case (int)EHangarItemType.Engine:
                    case (int)EHangarItemType.Radar:
                        _newHangarUI._GunshipModelManager.DetachInnerObject();
                        break;
                    default:
                        _newHangarUI._GunshipModelManager.ClearWeapon();
                        AttachEquipWeapons();
                        break;
                }
            }
            _curCategoryIdx = idx;
            SetPartsList(idx);
        }
        /// <summary>
        /// Widgets are cleared first; otherwise the new category's items would be added after the
        /// old ones.
        /// </summary>
        void SetPartsList(int idx)
        {
            ClearPartsList();
            switch (idx)
            {
                case (int)EHangarItemType.Engine:
                    SetEngineList();
                    break;
                case (int)EHangarItemType.Radar:
                    SetRadarList();
                    break;
                default:
                    SetWeaponList(idx);
                    break;
            }
        }
        /// <summary>
        /// Sorts the data list with the equipped engine first, then makes one widget per entry in
        /// that order. A widget that fails to load is skipped and leaves no gap.
        /// </summary>
        void SetEngineList()
        {
            SortList(EHangarItemType.Engine);
            for (int i = 0, count = _engines.Count; i < count; ++i)
            {
                NewHangarItemUI tmp = MakeParts();
                if (tmp != null)
                    tmp.Init(this, EHangarItemType.Engine, _engines[i]);
            }
            _SetPartsList();
        }
        void SetRadarList()
        {
            SortList(EHangarItemType.Radar);
            for (int i = 0, count = _radars.Count; i < count; ++i)
            {
                NewHangarItemUI tmp = MakeParts();
                if (tmp != null)
                    tmp.Init(this, EHangarItemType.Radar, _radars[i]);
            }
            _SetPartsList();
        }
        /// <summary>
        /// wType must be a key of _weapons, which holds for ids set by ResetCategory since they
        /// come from _weaponTypes.
        /// </summary>
        void SetWeaponList(int wType)
        {
            SortList(EHangarItemType.Weapon, wType);
            List<WeaponElem> list = _weapons[wType];
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                NewHangarItemUI tmp = MakeParts();
                if (tmp != null)
                    tmp.Init(this, EHangarItemType.Weapon, list[i]);
            }
            _SetPartsList();
        }
        /// <summary>
        /// Refreshes and lays out the new widgets, then selects the first one through its
        /// ManualSelect. After sorting, that is the equipped part whenever one was found; an empty
        /// list selects nothing.
        /// </summary>
        void _SetPartsList()
        {
            UpdatePartsList();
            if (_partsList.Count > 0)
                _partsList[0].ManualSelect();
        }

        /// <summary>
        /// Entry point for an item being chosen; it picks the handler from the active tab, not from
        /// the item's own type.
        /// </summary>
        public void OnSelectParts(NewHangarItemUI item)
        {
            if (item == null)
            {
                Debug.LogError("selectitem null?");
                return;
            }
            switch (_curCategoryIdx)
            {
                case (int)EHangarItemType.Engine:
                    OnSelectEngine(item);
                    break;
                case (int)EHangarItemType.Radar:
                    OnSelectRadar(item);
                    break;
                default:
                    OnSelectWeapon(item);
                    break;
            }
            _selectItem = item;
        }
        void OnSelectEngine(NewHangarItemUI item)
        {
            SelectProcess(item, () =>
            {
                _newHangarUI._GunshipModelManager.AttachEngine(item._EngineData, true, _newHangarUI._HangarPartsEffect._EffectType, _newHangarUI._HangarPartsEffect._DefaultColor, _newHangarUI._HangarPartsEffect._EffectColor);
                _partsDescUI.SetPartDesc(item._EngineData);
            });
        }
        void OnSelectRadar(NewHangarItemUI item)
        {
            SelectProcess(item, () =>
            {
                _newHangarUI._GunshipModelManager.AttachRadar(item._RadarData, true, _newHangarUI._HangarPartsEffect._EffectType, _newHangarUI._HangarPartsEffect._DefaultColor, _newHangarUI._HangarPartsEffect._EffectColor);
                _partsDescUI.SetPartDesc(item._RadarData);
            });
        }
        /// <summary>
        /// Shared engine and radar selection. The button label and state follow ownership: owned
        /// and equipped disables buy/equip and enables refund, owned but unequipped enables both,
        /// and not owned enables buy/equip and disables refund. The action then runs the model
        /// preview and description.
        /// </summary>
        void SelectProcess(NewHangarItemUI item, System.Action action)
        {
            _selectItem = item;
            if (item.IsHasItem)
            {
                if (item.IsEquip)
                {
                    _buyNequip.interactable = false;
                    _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194008);
                    _refund.interactable = true;
                }
                else
                {
                    _buyNequip.interactable = true;
                    _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194007);
                    _refund.interactable = true;
                }
            }
            else
            {
                _buyNequip.interactable = true;
                _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194006);
                _refund.interactable = false;
            }
            if (action != null)
                action();
        }
        /// <summary>
        /// Weapon version of SelectProcess; refund stays disabled in every weapon case. An equipped
        /// weapon only gets its effect highlighted by WeaponBaseGroupIndex, while an owned
        /// unequipped one is attached to the model as a preview.
        /// </summary>
        void OnSelectWeapon(NewHangarItemUI item)
        {
            _selectItem = item;
            if (item.IsHasItem)
            {
                if (item.IsEquip)
                {
                    _newHangarUI._GunshipModelManager.SetWeaponEffect(item._WeaponElem.WeaponBaseGroupIndex);
                    _buyNequip.interactable = false;
                    _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194008);
                    _refund.interactable = false;
                }
                else
                {
                    _newHangarUI._GunshipModelManager.AttachWeapon(item._WeaponElem, true, _newHangarUI._HangarPartsEffect._EffectType, _newHangarUI._HangarPartsEffect._WeaponEffectColor);
                    _buyNequip.interactable = true;
                    _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194007);
                    _refund.interactable = false;
                }
            }
            else
            {
                _buyNEquipTxt.text = Singleton<TableManager>.instance.language.GetLanguage(194006);
                _refund.interactable = false;
            }

            // The description uses the weapon's base table data whatever the ownership state.
            _partsDescUI.SetPartDesc(item._WeaponBaseData);
        }
        /// <summary>
        /// idx 0 is refund and idx 1 is buy or equip. Popup callbacks read _selectItem when the
        /// player answers, so they act on whatever is selected at that moment.
        /// </summary>
        public void OnClickButton(int idx)
        {
            if (_selectItem == null)
                return;
            switch (idx)
            {
                // Equipped items and default items cannot be refunded; each gets its own OK popup
                // and the click stops there.
                case 0:
                    if(_selectItem. IsEquip)
                    {
                        // TEXT : 탈착 불가능
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11029,  null, null);
                        return;
                    }
                    else if(_selectItem. IsDefaultItem)
                    {
                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11042, null, null);
                        return;
                    }
                    
                    // Refund
                    Popup((bool success, object value) =>
                    {
                        if (success)
                        {
                            // The selection is dropped whether or not the refund succeeds; only on
                            // success is a result popup shown and the list refreshed.
                            bool result = _selectItem.Refund();
                            _selectItem = null;
                            if (result)
                            {
                                Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11020, null, null);
                                UpdatePartsList();
                                SelectFirstItem();
                            }
                        }
                    }, 11028);
                    break;
                // What happens depends on ownership: owned and unequipped items are equipped, and
                // items not owned are bought after a confirmation popup. Owned and equipped items
                // do nothing.
                case 1:
                    // Buy or Equip
					if(_selectItem.IsHasItem)
					{
						if(_selectItem.IsEquip)
                        {
                        }
                        else
                        {
                            switch(_curCategoryIdx)
                            {
							case (int)EHangarItemType.Engine:
                                    // Equip writes the inventory change, saves user data, then
                                    // refreshes the widgets and reruns the selection handler so
                                    // the buttons now show the equipped state.
                                    Singleton<InventoryManager>.instance.EquipItem(_selectedUnit.ItemIndex, _selectItem._EngineElem.ItemIndex, EItemType.Engine, _selectItem._EngineElem.ItemSN);
                                    Singleton<UserData>.instance.OnSave();
                                    UpdatePartsList();
                                    SelectFirstItem();
                                    break;
							case (int)EHangarItemType.Radar:
									Singleton<InventoryManager>.instance.EquipItem(_SelectedUnit.ItemIndex, _selectItem._RadarElem.ItemIndex, EItemType.Radar, _selectItem._RadarElem.ItemSN);
                                    Singleton<UserData>.instance.OnSave();
                                    // The radar path re-sorts the data list before refreshing the
                                    // widgets.
                                    SortList(EHangarItemType.Radar);
									UpdatePartsList();
                                    SelectFirstItem();
									break;
                                default:
                                    // An owned weapon is equipped only if the player's dollars
                                    // cover the price from its base data; otherwise the
                                    // not-enough-money popup is shown.
                                    if(Singleton<InventoryManager>.instance.GetDollar() < _selectItem._WeaponBaseData.GetPrice(EItemType.Dollar))
                                    {
                                        // 돈 없음 텍스트.
                                        Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11039, null, null);
                                    }
                                    else
                                    {
                                        Singleton<InventoryManager>.instance.EquipItem(_selectedUnit.ItemIndex, _selectItem._WeaponElem.ItemIndex, EItemType.Weapon, _selectItem._WeaponElem.ItemSN);
                                        Singleton<UserData>.instance.OnSave();
                                        // After equipping, the weapon is attached to the model at
                                        // once and its type's list is re-sorted so it moves to the
                                        // front.
                                        _newHangarUI._GunshipModelManager.AttachWeapon(_selectItem._WeaponElem, true, _newHangarUI._HangarPartsEffect._EffectType, _newHangarUI._HangarPartsEffect._WeaponEffectColor);
                                        SortList(EHangarItemType.Weapon, (int)_selectItem._WeaponBaseData._eWeaponType);
                                        UpdatePartsList();
                                        SelectFirstItem();
                                    }
                                    break;
                            }
                        }
					}
                    else
                    {
                        // Buying is offered only for engines and radars; on a weapon tab the click
                        // does nothing when the item is not owned.
                        switch(_curCategoryIdx)
                        {
                            case (int)EHangarItemType.Engine:
                                Popup((bool success, object value) =>
                                {
                                    if (success)
                                    {
                                        // CalculateMoney takes the engine's price kind and value;
                                        // only when it returns true is the item created and the
                                        // list refreshed.
                                        if (_newHangarUI.CalculateMoney(_selectItem._EngineData._iPriceKind, _selectItem._EngineData._iPriceValue))
                                        {
                                            // The new engine is created for the selected unit's
                                            // ItemIndex, then the widget rereads its data so it
                                            // shows as owned.
                                            Singleton<ItemManager>.instance.CreateItem(EItemType.Engine, 0, 0, _SelectedUnit.ItemIndex, _selectItem._EngineData._iEngineIndex, 0);
                                            _selectItem.UpdateData();
                                            Singleton<UserData>.instance.OnSave();
                                            SortList(EHangarItemType.Engine);
                                            UpdatePartsList();
                                            SelectFirstItem();
                                        }
                                        else
                                        {
                                            // 잔액 부족
                                            Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11039, null, null);
                                        }
                                    }
                                }, 11014);
                                break;
							case (int)EHangarItemType.Radar:
								Popup((bool success, object value) =>
								{
									if (success)
									{
										if (_newHangarUI.CalculateMoney(_selectItem._RadarData._iPriceKind, _selectItem._RadarData._iPriceValue))
										{
                                            // The radar is created with a unit index of 0 and then
                                            // equipped right away below, so buying a radar also
                                            // equips it.
                                            Singleton<ItemManager>.instance.CreateItem(EItemType.Radar, 0, 0, 0, _selectItem._RadarData._iRadarIndex, 0);
                                            _selectItem.UpdateData();

											// Relies on UpdateData having filled the widget's
											// _RadarElem for the new item before EquipItem reads
											// its index and serial.
											Singleton<InventoryManager>.instance.EquipItem(_selectedUnit.ItemIndex, _selectItem._RadarElem.ItemIndex, EItemType.Radar, _selectItem._RadarElem.ItemSN);
                                            Singleton<UserData>.instance.OnSave();
                                            SortList(EHangarItemType.Radar);
											UpdatePartsList();
											SelectFirstItem();
										}
										else
										{
											// 잔액 부족
											Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.OK, 11039, null, null);
										}
									}
								}, 11014);
								break;
                            default:
                                break;
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Shows a yes/no popup with the given text id; successAction is called with the player's
        /// answer, and the callers act only on success.
        /// </summary>
        void Popup(DelegateResultCallback successAction, int stringIndex)
        {
            Singleton<PopupUI>.instance.messagePopup.ShowPopup(EMessagePopupType.YesNO, stringIndex, successAction, null);
        }
        #endregion callback Method
        /// <summary>
        /// Moves the equipped part to the front and sorts the rest by index. The equipped part is
        /// found by scanning owned items for this unit with MyUnitSN above zero; if several match,
        /// the last one found is used. For weapons only items of type wType count, and wType must
        /// be a key of _weapons.
        /// </summary>
        void SortList(EHangarItemType itemType, int wType = -1)
        {
            switch (itemType)
            {
                case EHangarItemType.Engine:
                    EngineData equipedEngineDataTable = null;
                    List<ItemContext> itemContexts = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Engine);
                    foreach (ItemContext itemContext in itemContexts)
                    {
                        EngineElem engine = (EngineElem)itemContext.ItemInfo;
                        if (engine.MyUnitIndex == _tableUnitData.PlayerUnitIndex && engine.MyUnitSN > 0)
                        {
                            EngineData engineData = Singleton<TableManager>.instance.enginetable.Find(engine.ItemIndex);
                            if (engineData != null)
                            {
                                equipedEngineDataTable = engineData;
                            }
                            else
                                LOG.Error("on find engine equiped but inventory item index");
                        }
                    }
                    // Example: engines with indices 3, 1, 2 and engine 2 equipped become 3, 1
                    // after removal, 1, 3 after sorting, and 2, 1, 3 after the insert.
                    if (equipedEngineDataTable != null)
                        _engines.Remove(equipedEngineDataTable);
                    _engines.Sort(EngineCompare);
                    if (equipedEngineDataTable != null)
                        _engines.Insert(0, equipedEngineDataTable);
                    break;
                case EHangarItemType.Radar:
                    RadarData equipedRadarData = null;
                    List<ItemContext> itemContexts2 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Radar);
                    foreach (ItemContext itemContext in itemContexts2)
                    {
                        RadarElem radar = (RadarElem)itemContext.ItemInfo;
                        if (radar.MyUnitIndex == _tableUnitData.PlayerUnitIndex && radar.MyUnitSN > 0)
                        {
                            RadarData radarData = Singleton<TableManager>.instance.radartable.Find(radar.ItemIndex);
                            if (radarData != null)
                            {
                                equipedRadarData = radarData;
                            }
                            else
                                LOG.Error("on find engine equiped but inventory item index");
                        }
                    }
                    if (equipedRadarData != null)
                        _radars.Remove(equipedRadarData);
                    _radars.Sort(RadarCompare);
                    if (equipedRadarData != null)
                        _radars.Insert(0, equipedRadarData);
                    break;
                case EHangarItemType.Weapon:
                    WeaponElem equipedWeaponElem = null;
                    List<ItemContext> itemContexts3 = Singleton<InventoryManager>.instance.FindItemListOfType(EItemType.Weapon);
                    foreach (ItemContext itemContext in itemContexts3)
                    {
                        WeaponElem weapon = (WeaponElem)itemContext.ItemInfo;
                        if (weapon.MyUnitIndex == _tableUnitData.PlayerUnitIndex && weapon.MyUnitSN > 0)
                        {
                            WeaponBaseData wpbData = Singleton<TableManager>.instance.weaponbasetable.FindIndex(weapon.ItemIndex);
                            // Weapons of other types are skipped, so each weapon tab puts only its
                            // own equipped weapon first.
                            if((int)wpbData._eWeaponType == wType)
                            {
                                equipedWeaponElem = weapon;
                            }
                        }
                    }
                    if(equipedWeaponElem != null)
                        _weapons[wType].Remove(equipedWeaponElem);
                    _weapons[wType].Sort(WeaponCompare);
                    if(equipedWeaponElem != null)
                        _weapons[wType].Insert(0, equipedWeaponElem);
                    break;
            }
        }
        /// <summary>
        /// Removes one widget from the list, closes the gap by re-laying out the rest, then returns
        /// its GameObject to the pool. _selectItem is left as it was.
        /// </summary>
        public void DeleteParts(NewHangarItemUI deleteItem)
        {
			_partsList.Remove(deleteItem);
            RepositionPartsList();
            ResourceManager.ReturnObject(deleteItem.gameObject);
        }
        /// <summary>
        /// Creates one item widget, puts it under the scroll content, joins the parts toggle group,
        /// adds a NewHangarItemUI to it and appends it to _partsList. It returns null when loading
        /// fails. Positioning is left to RepositionPartsList.
        /// </summary>
        NewHangarItemUI MakeParts()
        {
            NewHangarItemUI result = null;
            GameObject origin = ResourceManager.instance.LoadResource<GameObject>(_partsPrefabPath, true, true);
            if (origin != null)
            {
                RectTransform rt = origin.GetComponent<RectTransform>();
                rt.SetParent(_scrollRect.content);
                Toggle t = origin.GetComponent<Toggle>();
                if (t != null)
                    t.group = _partToggleGroup;
                // The item script is added at runtime, and the caller must still call Init on it
                // with this panel, a type and the part data.
                result = origin.AddComponent<NewHangarItemUI>();
                _partsList.Add(result);
            }
            return result;
        }

        /// <summary>
        /// Each widget rereads its data and equip state in its current list position, then the row
        /// is laid out again.
        /// </summary>
        void UpdatePartsList()
        {
            for (int i = 0, count = _partsList.Count; i < count; ++i)
            {
                _partsList[i].UpdateData();
                _partsList[i].UpdateEquip();
            }
            RepositionPartsList();
        }

        /// <summary>
        /// Lays widgets left to right, 261 units apart from x 19 at height 6.5, and stretches the
        /// content to fit. Example: three widgets sit at x 19, 280 and 541, and the content ends
        /// 802 wide and 142 high. With no widgets the content size is left unchanged.
        /// </summary>
        void RepositionPartsList()
        {
            int curX = 19;
            for (int i = 0, count = _partsList.Count; i < count; ++i)
            {
                RectTransform rt = _partsList[i].GetComponent<RectTransform>();
                rt.pivot = Vector2.zero;
                rt.localScale = Vector3.one;
                rt.anchoredPosition = new Vector2((float)curX, 6.5f);
                curX += 261;
                // Set inside the loop, so the final width is the last one written: 19 plus 261
                // times the number of widgets.
                _scrollRect.content.sizeDelta = new Vector2((float)curX, 142f);
            }
        }

        /// <summary>
        /// Runs the active tab's selection handler again on the current selection, refreshing the
        /// buttons, model preview and description after a change. It does nothing when nothing is
        /// selected.
        /// </summary>
        void SelectFirstItem()
        {
            if (_selectItem == null)
                return;
            switch (_curCategoryIdx)
            {
                case (int)EHangarItemType.Engine:
                    OnSelectEngine(_selectItem);
                    break;
                case (int)EHangarItemType.Radar:
                    OnSelectRadar(_selectItem);
                    break;
                default:
                    OnSelectWeapon(_selectItem);
                    break;
            }
        }
    }
}
