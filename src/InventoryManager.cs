/*
 * Keeps the player's whole inventory in one list of item contexts: currency, units, parts and
 * other items, told apart by ItemType. Gold and Dollar are held as a single running total per
 * type, capped by _moneyMax. Other items with the same serial number, type and index are merged by
 * adding their counts. Equipping is recorded on the parts themselves: each weapon, radar, engine
 * or module keeps the serial number of the unit it sits on, and a unit's module slots store module
 * serial numbers. Add and remove calls fire the matching callbacks and write to LogWrite; the Find
 * and Get methods scan the list in order and return the first match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TELRATO
{
    public class InventoryManager : Singleton<InventoryManager>
    {
        /// <summary>
        /// Every lookup below walks this list from the front, so when several entries match, the
        /// earliest added one is the one returned.
        /// </summary>
        private List<ItemContext> itemList = new List<ItemContext>();
        public System.Action _onAddMoney = null;
        public System.Action _onRemoveMoney = null;
        public System.Action _onAddItem = null;
        /// <summary>
        /// Upper bound for a single currency total; AddMoney clamps to it rather than letting the
        /// int wrap.
        /// </summary>
        public int _moneyMax = int.MaxValue;

        /// <summary>
        /// Hands out the live list itself, so callers that add or remove through it bypass the
        /// callbacks and logging below.
        /// </summary>
        public List<ItemContext> ItemList
        {
            get { return itemList;  }
        }

        /// <summary>
        /// Reached only through AddItem for Gold or Dollar, so each currency type keeps at most one
        /// entry that grows over time.
        /// </summary>
        void AddMoney(EItemType type, ItemInfo item)
        {
            ItemContext data = new ItemContext(item);
            data.ItemInfo.ItemType = type;
            // GetMoney returns the first entry of this type cast to MoneyElem, or null when the
            // player holds none yet.
            MoneyElem elem = GetMoney(type);
            if( elem == null )
            {
                data.ItemInfo.ItemValue = item.ItemValue;
                itemList.Add(data);
            }
            //elem != null
            else
            {
                // Written as a subtraction so the check itself cannot overflow when _moneyMax is
                // int.MaxValue; e.g. with a cap of 100 and 90 held, adding 5 gives 95, while
                // adding 20 fails the test (80 < 90) and sets 100.
                if(_moneyMax - item.ItemValue >= elem.ItemValue)
                {
                    elem.ItemValue += item.ItemValue;
                }
                else
                {
                    elem.ItemValue = _moneyMax;
                }
            }

            // Fires for both the first deposit and later top-ups; the item-added callback is not
            // fired for money.
            if( _onAddMoney != null )
            {
                _onAddMoney();
            }
            Singleton<LogWrite>.instance.GetItem(item);
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift entries that are still to be checked.
        /// </summary>
        public void ClearOfItemType(EItemType type)
        {
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                if (itemList[i].ItemInfo.ItemType == type)
                {
                    itemList.RemoveAt(i);
                }
            }
        }
        public void Clear()
        {
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                itemList.RemoveAt(i);
            }
        }

        //아이템 추가
        public void AddItem<T>( EItemType type, T itemElem ) where T : ItemInfo
        {
            // Currency is diverted before the stacking search, so it is matched on type alone and
            // never by serial number.
            if( type == EItemType.Gold || type == EItemType.Dollar )
            {
                AddMoney(type, itemElem);
                return;
            }
            else
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    // Matching uses the incoming item's own ItemType, not the type argument, which
                    // is only applied when a new entry is created.
                    if (itemList[i].ItemInfo.ItemSN == itemElem.ItemSN
                     && itemList[i].ItemInfo.ItemType == itemElem.ItemType
                     && itemList[i].ItemInfo.ItemIndex == itemElem.ItemIndex)
                    {
                        itemList[i].ItemInfo.ItemValue += itemElem.ItemValue;
                        // A merge returns here, so neither _onAddItem nor the LogWrite call runs
                        // for stacked additions; only newly created entries reach them.
                        return;
                    }
                }
                ItemContext data = new ItemContext(itemElem);
                data.ItemInfo.ItemType = type;
                data.ItemInfo.ItemValue = itemElem.ItemValue;
                itemList.Add(data);
            }

            if(_onAddItem != null )
            {
                _onAddItem();
            }
            Singleton<LogWrite>.instance.GetItem(itemElem);
        }

        //아이템 삭제
        public bool RemoveItem<T>( EItemType type, T itemElem ) where T : ItemInfo
        {
            // Also covers the overload below, whose serial-number lookup yields null when nothing
            // matches.
            if( itemElem == null )
            {
                return false;
            }
            for( int i = 0; i < itemList.Count; i++ )
            {
                // Matches on serial number alone; the type argument plays no part here.
                if(itemElem.ItemSN == itemList[i].ItemInfo.ItemSN)
                {
                    // Logged before removal, using the caller's object rather than the stored
                    // entry.
                    Singleton<LogWrite>.instance.DeleteItem(itemElem);
                    return itemList.Remove(itemList[i]);
                }
            }
            return false;
        }
        /// <summary>
        /// Resolves the serial number within the given type first, then removes by that item's
        /// serial number.
        /// </summary>
        public bool RemoveItem( EItemType type, long itemSN)
        {
            ItemInfo itemElem = FindItemOfSerialNumber(type, itemSN);
            return RemoveItem( type, itemElem );
        }

        /// <summary>
        /// Subtracts from every entry of this type, normally the single currency entry created by
        /// AddMoney.
        /// </summary>
        public void RemoveMoney(EItemType type, int value)
        {
            for(int i = 0; i < itemList.Count; i++ )
            {
                if(itemList[i].ItemInfo.ItemType == type)
                {
                    //서버가 왕임.
                    //비정상이긴 하지만 일단 막아놓음
                    if(itemList[i].ItemInfo.ItemValue - value < 0)
                    {
                        // A shortfall sets the total to 0 and returns early, so _onRemoveMoney is
                        // not fired; e.g. removing 50 from 30 leaves 0.
                        itemList[i].ItemInfo.ItemValue = 0;
                        Debug.LogError("치명적인 문제, 재화가 -로 떨어짐 예외처리 하시오.");
                        return;
                    }
                    else
                    {
                        itemList[i].ItemInfo.ItemValue -= value;
                    }
                }
            }
            if( _onRemoveMoney != null )
            {
                _onRemoveMoney();
            }
        }
        /// <summary>
        /// Spends one unit of the given object's count and saves user data every time; the method
        /// always reports true.
        /// </summary>
        public bool UseItem<T>( T itemElem ) where T :ItemInfo
        {
            itemElem.ItemValue--;
            if( itemElem.ItemValue == 0 )
            {
                // At zero the entry is removed by serial number; RemoveItem(type, SN) first looks
                // the item up under EquipItem, so other types are not found by this call.
                InventoryManager.instance.RemoveItem(EItemType.EquipItem, itemElem.ItemSN);
            }
            UserData.instance.OnSave();
            return true;
        }

        //해당 EItemType의 ItemInfo 찾기
        public List<ItemContext> FindItemListOfType( EItemType type)
        {
            // Builds a fresh list, so callers may filter or sort it freely, but the entries inside
            // are the stored objects and changes to them show up in the inventory.
            List<ItemContext> itemElem = new List<ItemContext>();
            for (int i = 0, max = itemList.Count; i < max; i++ )
            {
                if (itemList[i].ItemInfo.ItemType == type)
                {
                    itemElem.Add(itemList[i]);
                }
            }
            return itemElem;
        }

        /// <summary>
        /// Finds the part mounted on the given unit by comparing each part's unit serial number;
        /// the casts assume every entry of that type is the matching element class.
        /// </summary>
        public ItemInfo FindItemOfEquipUnitSN( EItemType equip, long unitSN)
        {
            // This local list hides the field of the same name for the rest of the method.
            List<ItemContext> itemList = FindItemListOfType(equip);

            switch (equip)
            {
                case EItemType.Module: return itemList.Where(x => ((ModuleItemElem)x.ItemInfo).UnitSN == unitSN).Select(x => x.ItemInfo).FirstOrDefault();
                case EItemType.Engine: return itemList.Where(x => ((EngineElem)x.ItemInfo).MyUnitSN == unitSN).Select(x => x.ItemInfo).FirstOrDefault();
                case EItemType.Radar: return itemList.Where(x => ((RadarElem)x.ItemInfo).MyUnitSN == unitSN).Select(x => x.ItemInfo).FirstOrDefault();
                // Weapons are excluded because one unit can carry several, so no single result
                // exists; the method logs and returns null.
                case EItemType.Weapon: Debug.LogError("무기는 한종류가 아니기 때문에 여기서 찾을 수 없습니다."); break;
                default: Debug.LogError("이 장착하는 아이템이 아닙니다."); break;
            }
            return null;
        }

        //해당 EItemType의 재화 ( 골드 , 다이아 )
        public MoneyElem GetMoney( EItemType itemType)
        {
            // The explicit cast throws if the first entry of this type is not a MoneyElem.
            for(int i = 0; i < itemList.Count; i++)
            {
                if(itemList[i].ItemInfo.ItemType == itemType)
                {
                    return (MoneyElem)itemList[i].ItemInfo;
                }
            }
            return null;
        }
        //골드개수 반환
        public int GetGold()
        {
            // Returns the stored total of the first Gold entry, or 0 when none exists, so callers
            // cannot tell an empty balance from a missing entry.
            for( int i = 0; i < itemList.Count; i++)
            {
                if(itemList[i].ItemInfo.ItemType == EItemType.Gold)
                {
                    return itemList[i].ItemInfo.ItemValue;
                }
            }
            return 0;
        }
        //다이아 개수 반환
        public int GetDollar()
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ItemInfo.ItemType == EItemType.Dollar)
                {
                    return itemList[i].ItemInfo.ItemValue;
                }
            }
            return 0;
        }
        //해당 타입에서 시리얼 넘버로 아이템 찾기
        public ItemInfo FindItemOfSerialNumber( EItemType type, long serialNumber )
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if ( itemList[i].ItemInfo.ItemSN == serialNumber && itemList[i].ItemInfo.ItemType == type )
                {
                    return itemList[i].ItemInfo;
                }
            }
            return null;
        }
        //해당 타입의 인덱스가 중복되지 않는 상황에서 찾기
        public T FindItemOfIndexAtFirst<T>(EItemType type, int index ) where T : ItemInfo
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ItemInfo.ItemIndex == index && itemList[i].ItemInfo.ItemType == type)
                {
                    // The as-cast yields null when the stored entry is not a T, so a type mismatch
                    // looks the same as not found.
                    return itemList[i].ItemInfo as T;
                }
            }
            return default(T);
        }

        //해당 타입의 인덱스가 중복되는 상황에서 찾기
        public List<T> FindItemOfIndex<T>(EItemType type, int index) where T : ItemInfo
        {
            // Stays null until a match appears, so callers get null rather than an empty list when
            // nothing matches; FindItem relies on this.
            List<T> itemElem = null;
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ItemInfo.ItemIndex == index && itemList[i].ItemInfo.ItemType == type)
                {
                    if(itemElem == null)
                    {
                        itemElem = new List<T>();
                    }
                    itemElem.Add( itemList[i].ItemInfo as T );
                }
            }
            
            //for 문을 다 돌았는데 팀에 없으면 반환 하지 못했으니 null
            if( itemElem == null)
            {
                return null;
            }

            return itemElem;
        }

        /// <summary>
        /// Sums ItemValue, not entries: two matching entries holding 3 and 2 give 5. Also used by
        /// ItemManager to tell whether a unit index is already owned.
        /// </summary>
        public int FIndItemOfIndexAtCount( EItemType type, int index )
        {
            int count = 0;
            for( int i = 0; i < itemList.Count; i++ )
            {
                if( itemList[i].ItemInfo.ItemIndex == index && itemList[i].ItemInfo.ItemType == type)
                {
                    count += itemList[i].ItemInfo.ItemValue;
                }
            }
            return count;
        }

        //Equip 아이템 장착
        public void EquipItem( int gunshipIndex, int itemIndex, EItemType equipType, long itemSN, int slotIndex = 0)
        {
            // Only checks that some entry with this index and type exists; the element actually
            // equipped is fetched again below.
            ItemInfo iItemInfo = null;
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ItemInfo.ItemIndex == itemIndex && itemList[i].ItemInfo.ItemType == equipType)
                {
                    iItemInfo = itemList[i].ItemInfo;
                    break;
                }
            }

            if( iItemInfo == null )
            {
                Debug.LogError("보유 하지 않은 아이템을 착용하려 합니다.");
                return;
            }

            if (iItemInfo.ItemType != EItemType.Weapon &&
                iItemInfo.ItemType != EItemType.Module &&
                iItemInfo.ItemType != EItemType.Engine &&
                iItemInfo.ItemType != EItemType.Radar)
            {
                Debug.LogError("해당 아이템은 장착 할 수 없는 아이템 입니다.");
                return;
            }
            // The new object is only a placeholder: FindItem always overwrites it with the first
            // unit whose ItemIndex equals gunshipIndex, or null.
            UnitElem unitElem = new UnitElem();
            Singleton<InventoryManager>.instance.FindItem<UnitElem>( gunshipIndex, EItemType.Unit, ref unitElem);

            switch (iItemInfo.ItemType)
            {
                case EItemType.Radar:
                    RadarElem radarElem = new RadarElem();
                    FindItem<RadarElem>( itemIndex, EItemType.Radar, ref radarElem);
                    EquipRadar(radarElem, unitElem);
                    break;
                case EItemType.Weapon: 
                    WeaponElem weaponElem = new WeaponElem();
                    
                    // A nonzero serial number picks one specific copy of the weapon; 0 falls back
                    // to the first copy with this index.
                    if(itemSN != 0)
                    {
                        weaponElem = (WeaponElem)FindItemOfSerialNumber(EItemType.Weapon, itemSN);
                    }
                    else
                    {
                        FindItem<WeaponElem>( itemIndex, EItemType.Weapon, ref weaponElem);
                    }
                    // The weapon's own group index is passed on, so it displaces whatever the unit
                    // carries in that same group.
                    EquipWeapon(weaponElem, unitElem, weaponElem.WeaponBaseGroupIndex);
                    break;
                case EItemType.Engine:
                    EngineElem engineElem = new EngineElem();
                    FindItem<EngineElem>(itemIndex, iItemInfo.ItemType, ref engineElem);
                    EquipEngine(engineElem, unitElem);
                    break;
                case EItemType.Module: 
                    ModuleItemElem moduleElem = new ModuleItemElem();
                    FindItem<ModuleItemElem>( itemIndex, EItemType.Module, ref moduleElem);
                    EquipModule(moduleElem, unitElem, slotIndex);
                    break;
            }
        }

        /// <summary>
        /// Both lookups scan for the same index and type, so the outcome is the first match or
        /// null; whatever the caller passed in is always replaced.
        /// </summary>
        public void FindItem<T>(int itemIndex, EItemType type, ref T elem) where T : ItemInfo
        {
            List<T> lt = FindItemOfIndex<T>(type, itemIndex);

            if( lt == null )
            {
                elem = default(T);
                return;
            }

            elem = FindItemOfIndexAtFirst<T>(type, itemIndex);
        }

        /// <summary>
        /// Frees every weapon this unit carries in the given group first, then mounts the new one
        /// only if it is free; a weapon still on another unit keeps its old owner and nothing is
        /// mounted in its place.
        /// </summary>
        private void EquipWeapon( WeaponElem weaponElem, UnitElem unitElem, int weaponBaseGroupIndex )
        {
            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Weapon);

            foreach (var item in itemArray)
            {
                WeaponElem findWeaponElem = (WeaponElem)item.ItemInfo;
                // Can include weaponElem itself, which is how re-equipping a weapon already in
                // that slot ends with it still mounted.
                if (findWeaponElem.MyUnitSN == unitElem.ItemSN && findWeaponElem.WeaponBaseGroupIndex == weaponBaseGroupIndex )
                {
                    findWeaponElem.MyUnitSN = 0;
                }
            }

            if (weaponElem.MyUnitSN == 0)
            {
                weaponElem.MyUnitSN = unitElem.ItemSN;
                weaponElem.MyUnitIndex = unitElem.ItemIndex;
                weaponElem.WeaponBaseGroupIndex = weaponBaseGroupIndex;
            }
        }

        /// <summary>
        /// Same pattern as weapons without groups: a unit holds at most one radar, so all radars on
        /// it are freed before the new one is attached.
        /// </summary>
        private void EquipRadar(RadarElem radarElem, UnitElem unitElem )
        {
            List<ItemContext> itemArray = FindItemListOfType(EItemType.Radar);
            foreach (var item in itemArray)
            {
                RadarElem findRadarElem = (RadarElem)item.ItemInfo;
                if (findRadarElem.MyUnitSN == unitElem.ItemSN)
                {
                    findRadarElem.MyUnitSN = 0;
                }
            }
            if (radarElem.MyUnitSN == 0)
            {
                radarElem.MyUnitSN = unitElem.ItemSN;
                radarElem.MyUnitIndex = unitElem.ItemIndex;
            }
        }

        /// <summary>
        /// A negative slot, a null unit or a slot past the unit's slot list leaves everything
        /// unchanged.
        /// </summary>
        private void EquipModule(ModuleItemElem newModuleItemElem, UnitElem unitElem, int slotIndex )
        {
            if (unitElem == null || slotIndex < 0)
            {
                return;
            }

            List<long> module = unitElem.GetModuleSlotSNList();

            if (slotIndex > module.Count - 1)
            {
                return;
            }
            // The serial number currently stored in the slot; 0 when the slot is empty, which
            // matches no module unless one has serial number 0.
            long befortModuleItemSerialNumber = module[slotIndex];

            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Module);

            foreach (var item in itemArray)
            {
                var oldElem = (ModuleItemElem)item.ItemInfo;
                if( oldElem.ItemSN == befortModuleItemSerialNumber )
                {
                    oldElem.UnitSN = 0;
                    break;
                }
            }
            // Passing null clears the slot; a module still held by another unit keeps that owner,
            // but the slot is updated with its serial number anyway.
            if (newModuleItemElem != null && newModuleItemElem.UnitSN == 0)
            {
                newModuleItemElem.UnitSN = unitElem.ItemSN;
            }
            unitElem.UpdateSlotID(slotIndex, newModuleItemElem != null ? newModuleItemElem.ItemSN : 0 );
        }

        /// <summary>
        /// Same free-then-attach steps as EquipRadar, keyed on the unit's serial number.
        /// </summary>
        private void EquipEngine(EngineElem engineElem, UnitElem unitElem)
        {
            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Engine);
            foreach (var item in itemArray)
            {
                EngineElem findEngineElem = (EngineElem)item.ItemInfo;
                if (findEngineElem.MyUnitSN == unitElem.ItemSN)
                {
                    findEngineElem.MyUnitSN = 0;
                }
            }
            if (engineElem.MyUnitSN == 0)
            {
                engineElem.MyUnitSN = unitElem.ItemSN;
                engineElem.MyUnitIndex = unitElem.ItemIndex;
            }
        }

        /// <summary>
        /// Weapons on one unit within one base group; the result may be empty but is never null.
        /// </summary>
        public List<WeaponElem> GetEquipWeaponList(long iUnitSN, int iWeaponBaseGroupIndex)
        {
            List<WeaponElem> weaponElems = new List<WeaponElem>();

            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Weapon);

            foreach (var item in itemArray)
            {
                WeaponElem weaponElem = (WeaponElem)item.ItemInfo;
                if (weaponElem.MyUnitSN == iUnitSN && weaponElem.WeaponBaseGroupIndex == iWeaponBaseGroupIndex)
                {
                    weaponElems.Add(weaponElem);
                }
            }

            return weaponElems;
        }

        /// <summary>
        /// All weapons on the unit, ordered by base group index so callers see them group by group.
        /// </summary>
        public List<WeaponElem> GetEquipWeaponList(long iUnitSN)
        {
            List<WeaponElem> weaponElems = new List<WeaponElem>();

            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Weapon);

            foreach (var item in itemArray)
            {
                WeaponElem weaponElem = (WeaponElem)item.ItemInfo;
                if (weaponElem.MyUnitSN == iUnitSN)
                {
                    weaponElems.Add(weaponElem);
                }
            }
            //소팅
            weaponElems.Sort(CompareWeaponElemByGroupIndex);

            return weaponElems;
        }

        /// <summary>
        /// Ascending by WeaponBaseGroupIndex; List.Sort is not stable, so weapons within one group
        /// may come back in any order.
        /// </summary>
        public static int CompareWeaponElemByGroupIndex(WeaponElem w1, WeaponElem w2)
        {
            if (w1.WeaponBaseGroupIndex < w2.WeaponBaseGroupIndex)
                return -1;
            else if (w1.WeaponBaseGroupIndex > w2.WeaponBaseGroupIndex)
                return 1;

            return 0;
        }
        
        /// <summary>
        /// Counts separate weapon entries with this index and ignores their ItemValue, unlike
        /// FIndItemOfIndexAtCount.
        /// </summary>
        public int GetWeaponCount(int iWeaponIndex)
        {
            int iCount = 0;

            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Weapon);

            foreach (var item in itemArray)
            {
                WeaponElem weaponElem = (WeaponElem)item.ItemInfo;
                if (weaponElem.ItemIndex == iWeaponIndex)
                {
                    ++iCount;
                }
            }

            return iCount;
        }

        // iUnitIndex 가 장착할수 있는 무기를 검색하여 반환
        public List<WeaponElem> GetEquipPossibleWeaponList(int iUnitIndex)
        {
            List<WeaponElem> weaponElems = new List<WeaponElem>();

            List<ItemContext> itemArray = InventoryManager.instance.FindItemListOfType(EItemType.Weapon);

            foreach (var item in itemArray)
            {
                WeaponElem weaponElem = (WeaponElem)item.ItemInfo;
                if (weaponElem.MyUnitIndex == iUnitIndex)
                {
                    weaponElems.Add(weaponElem);
                }
            }

            return weaponElems;
        }

        /// <summary>
        /// Serial number of the first entry with this index and type, or 0 if none; ItemManager
        /// uses it to link new default parts to a unit.
        /// </summary>
        public long GetSN(EItemType type, int targetIndex)
        {
            for(int i = 0; i < itemList.Count; i++)
            {
                if( itemList[i].ItemInfo.ItemIndex == targetIndex &&
                    type == itemList[i].ItemInfo.ItemType )
                {
                    return itemList[i].ItemInfo.ItemSN;
                }
            }
            return 0;
        }
        //시리얼 넘버가 존재하는 지 체크 해보기
        //시리얼 넘버가 존재 하면 false
        //없는 시리얼 넘버면 true
        public bool CheckSN(long serialNum)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                if (itemList[i].ItemInfo.ItemSN == serialNum) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Attaches the first module with this index to the unit with this serial number; nothing
        /// happens if either cannot be found.
        /// </summary>
        public void UpdateModuleData(int itemIndex, long unitSn, int slotIndex)
        {
            if(slotIndex < 0)
            {
                return;
            }
            ModuleItemElem moduleItemElem = FindItemOfIndexAtFirst<ModuleItemElem>(EItemType.Module, itemIndex);

            if(moduleItemElem != null )
            {
                List<ItemContext> findItems = FindItemListOfType(EItemType.Unit);
                var enumator = findItems.GetEnumerator();
                while( enumator.MoveNext() )
                {
                    UnitElem unitElem = (UnitElem)enumator.Current.ItemInfo;
                    if( unitElem.ItemSN == unitSn )
                    {
                        EquipModule( moduleItemElem, unitElem, slotIndex);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites level, experience and upgrade index of the first unit with this index; a
        /// missing unit is silently ignored.
        /// </summary>
        public void UpdateUnitData(int unitIndex, int level, int expValue, int upgradeIndex)
        {
            UnitElem unitElem = FindItemOfIndexAtFirst<UnitElem>(EItemType.Unit, unitIndex);
            if (unitElem != null)
            {
                unitElem.MyUnitLevel = level;
                unitElem.PlayerUnitExpValue = expValue;
                unitElem.UpgradeIndex = upgradeIndex;
            }
        }

        /// <summary>
        /// Sets the weapon's group and owner directly, without freeing other weapons in that group
        /// as EquipWeapon does.
        /// </summary>
        public void UpdateWeaponData(int weaponIndex, int weaponBaseGroup, long equipUnitSN, int equipUnitIndex)
        {
            WeaponElem weaponElem = FindItemOfIndexAtFirst<WeaponElem>(EItemType.Weapon, weaponIndex);
            if (weaponElem != null)
            {
                weaponElem.WeaponBaseGroupIndex = weaponBaseGroup;
                weaponElem.MyUnitSN = equipUnitSN;
                weaponElem.MyUnitIndex = equipUnitIndex;
            }
        }
    }
}
