/*
 * Turns award requests into concrete item objects and adds them to InventoryManager, choosing the
 * element class from the item type. CreateItem handles everything but currency, which goes through
 * CreateMoney; both assign a serial number when none is given. The first copy of a unit also gets
 * its free module slots set up and its default weapons, radar and engine created and mounted.
 * Parts created with a target unit are then equipped through InventoryManager.EquipItem.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace TELRATO
{
    public class ItemManager : Singleton<ItemManager>
    {

        /// <summary>
        /// Builds a plain ItemElem carrying an effect value; CreateItem sends only EquipItem awards
        /// here.
        /// </summary>
        void AddSpitem(int itemIndex, long serialNum, EItemType awardType, int itemEffect, int itemCount)
        {
            ItemElem spItemElem = new ItemElem();
            spItemElem.SetItemBaseInfo(serialNum, itemIndex, awardType, itemCount);
            spItemElem.effect = itemEffect;
            InventoryManager.instance.AddItem<ItemInfo>(awardType, spItemElem);
        }

        /// <summary>
        /// isFirst is true when no unit with this index is owned yet; only then are slots and
        /// default parts set up.
        /// </summary>
        void AddUnit(int unitIndex, long serialNumber, bool isFirst )
        {
            UnitElem unitElem = new UnitElem();
            unitElem.SetItemBaseInfo(serialNumber, unitIndex, EItemType.Unit, 1);
            
            if( isFirst == true )
            {
                PlayerUnitData playerUnitInfo = TableManager.instance.playerUnitTable.GetData(unitIndex);
                if( playerUnitInfo != null )
                {
                    int remainSlotCount = 0;
                    // A price kind of 0 counts as a slot open from the start; e.g. kinds [0, 0, 5]
                    // give two open slots.
                    for (int i = 0; i < playerUnitInfo.ModuleSlotPriceKinds.Count; i++)
                    {
                        if( playerUnitInfo.ModuleSlotPriceKinds[i] == 0 )
                            ++remainSlotCount;
                    }

                    unitElem.ModuleSlotOpenCount = remainSlotCount;

                    StringBuilder strBuilder = new StringBuilder();
                    // Writes one "0" per open slot separated by semicolons, so two slots become
                    // "0;0", marking each as empty; zero slots give an empty string.
                    for( int i = 0; i < unitElem.ModuleSlotOpenCount; ++i )
                    {
                        strBuilder.Append("0");
                        if (i < unitElem.ModuleSlotOpenCount - 1)
                            strBuilder.Append(';');
                    }

                    unitElem.moduleSlotArrayInfo = strBuilder.ToString();

                }
            }
            // The unit must be in the inventory before the default parts are created, because they
            // read its serial number back through GetSN.
            InventoryManager.instance.AddItem<UnitElem>(EItemType.Unit, unitElem);

            if (isFirst == true)
            {
                CheckBaseEquipWeapon(unitIndex);
                CheckBaseEquipRadar(unitIndex);
                CheckBaseEquipEngine(unitIndex);
            }
        }

        /// <summary>
        /// Weapons also take their base group and the owning unit index from the tables; CreateItem
        /// sends only Weapon, Radar and Engine here.
        /// </summary>
        void AddPart(int itemIndex, long serialNum, EItemType awardType, int EquipUnitIndex, int itemCount )
        {
            ItemInfo partElem = null;

            switch (awardType)
            {
                case EItemType.Weapon:
                    partElem = new WeaponElem();
                    ((WeaponElem)partElem).WeaponBaseGroupIndex = TableManager.instance.weaponBaseGroupTable.GetWeaponBaseGroupIndex(itemIndex);
                    ((WeaponElem)partElem).MyUnitIndex = TableManager.instance.playerUnitTable.FindUnitIndexByWeaponBaseGroupIndex(((WeaponElem)partElem).WeaponBaseGroupIndex);
                    break;
                case EItemType.Engine:
                    partElem = new EngineElem();
                    
                    break;
                case EItemType.Radar:
                    partElem = new RadarElem();
                    break;
                case EItemType.Module:
                    partElem = new ModuleItemElem();
                    break;
            }
            partElem.SetItemBaseInfo(serialNum, itemIndex, awardType, itemCount);

            InventoryManager.instance.AddItem<ItemInfo>(awardType, partElem);
            // An index of 0 means no target unit; otherwise EquipUnitIndex is used as a unit
            // index, and the serial number only matters for weapons.
            if (EquipUnitIndex != 0)
            {
                InventoryManager.instance.EquipItem(EquipUnitIndex, itemIndex, awardType, serialNum);
            }
        }

        /// <summary>
        /// Same add-then-equip steps as AddPart, without table lookups.
        /// </summary>
        void AddModule(int itemIndex, long serialNum, EItemType awardType, int EquipUnitIndex, int itemCount)
        {
            ModuleItemElem moduleElem = new ModuleItemElem();
            moduleElem.SetItemBaseInfo(serialNum, itemIndex, awardType, itemCount);
            InventoryManager.instance.AddItem<ItemInfo>(awardType, moduleElem);
            if (EquipUnitIndex != 0)
            {
                InventoryManager.instance.EquipItem(EquipUnitIndex, itemIndex, awardType, serialNum);
            }
        }

        /// <summary>
        /// A non-currency type is logged but still added; AddItem treats it as an ordinary item
        /// instead of a money total.
        /// </summary>
        public void CreateMoney(EItemType awardType, int value)
        {
            if (awardType != EItemType.Gold && awardType != EItemType.Dollar)
            {
                Debug.LogError("Gold, Dollar이 아닌 경우 CreateItem 함수를 사용하세요.");
            }

            MoneyElem elem = new MoneyElem();
            if( elem.ItemSN == 0 )
            {
                elem.ItemSN = CreateSN();
            }
            elem.ItemType = awardType;
            elem.ItemValue = value;
            InventoryManager.instance.AddItem<MoneyElem>(awardType, elem);
        }

        /// <summary>
        /// Either targetUnitIndex or targetItemIndex must be nonzero: units are built from the
        /// first, all other types from the second.
        /// </summary>
        public void CreateItem(EItemType awardType, int itemCount, long serialNumber = 0, int targetUnitIndex = 0, int targetItemIndex = 0, int itemEffect = 0)
        {
            if (awardType == EItemType.Gold || awardType == EItemType.Dollar)
            {
                Debug.LogError("Gold, Dollar은 CreateMoney 를 사용하세요.");
                return;
            }
            if (targetUnitIndex == 0 && targetItemIndex == 0)
            {
                Debug.LogError("유닛, 아이템 둘중 하나는 생성해야 합니다.");
                return;
            }
            if (awardType == EItemType.MapItem && awardType == EItemType.EquipItem && itemEffect == 0)
            {
                Debug.LogError("SpItem은 Effect가 필요 합니다.");
                return;
            }

            if( serialNumber == 0 )
            {
                serialNumber = CreateSN();
            }
            //시리얼 넘버가 0이면 생성 해줌.
            switch ( awardType )
            {
                case EItemType.Weapon:
                case EItemType.Radar:
                case EItemType.Engine:
                    AddPart(targetItemIndex, serialNumber, awardType, targetUnitIndex, itemCount);
                    break;
                case EItemType.Unit:
                    bool isIsFirst = true;
                    // Checked before AddUnit adds the new unit, so a count above 0 means an
                    // earlier copy exists.
                    if (InventoryManager.instance.FIndItemOfIndexAtCount(EItemType.Unit, targetUnitIndex) > 0)
                    {
                        isIsFirst = false;
                    }
                    AddUnit(targetUnitIndex, serialNumber, isIsFirst);
                    break;
                case EItemType.Item:
                    Debug.LogError("아직 생성 할 수 없는 아이템 타입");
                    break;
                case EItemType.EquipItem:
                    AddSpitem(targetItemIndex, serialNumber, awardType, itemEffect, itemCount);
                    break;
                case EItemType.Module:
                    AddModule(targetItemIndex, serialNumber, awardType, targetUnitIndex, itemCount);
                    break;

                default:
                    Debug.LogError("아직 생성 할 수 없는 아이템 타입");
                    break;
            }
            // Runs after every branch of the switch, including the ones that only log an error.
            UserData.instance.OnSave();
        }

        /// <summary>
        /// Creates the unit's first listed radar already mounted on it; a unit with no radar
        /// indexes gets none.
        /// </summary>
        void CheckBaseEquipRadar(int unitIndex)
        {
            PlayerUnitData playerData = TableManager.instance.playerUnitTable.GetData(unitIndex);
            if (playerData.RadarIndexs.Count > 0)
            {
                RadarData radarData = TableManager.instance.radartable.Find(playerData.RadarIndexs[0]);
                if (radarData != null)
                {
                    RadarElem radarItemElem = new RadarElem();
                    radarItemElem.ItemSN = CreateSN();
                    radarItemElem.ItemIndex = radarData._iRadarIndex;
                    radarItemElem.MyUnitSN = InventoryManager.instance.GetSN(EItemType.Unit , unitIndex);
                    radarItemElem.MyUnitIndex = unitIndex;
                    radarItemElem.ItemValue = 1;
                    InventoryManager.instance.AddItem<RadarElem>(EItemType.Radar , radarItemElem);
                }
            }
        }

        void CheckBaseEquipWeapon(int unitIndex)
        {
            PlayerUnitData playerData = TableManager.instance.playerUnitTable.GetData(unitIndex);
            List<WeaponBaseGroupData> weaponBaseGroupDatas = playerData.GetWeaponBaseGroupDataList();
            // For each base group, the first default weapon is mounted on the unit and the rest
            // are owned but unmounted; e.g. defaults [a, b] leave a equipped and b in storage,
            // both tied to this unit index.
            for (int i = 0, max = weaponBaseGroupDatas.Count; i < max; i++)
            {
                for (int j = 0, maxWeapon = weaponBaseGroupDatas[i].DefaultWeaponIndexs.Count; j < maxWeapon; j++)
                {
                    WeaponElem weaponItemElem = new WeaponElem();
                    weaponItemElem.ItemSN = CreateSN();
                    weaponItemElem.ItemIndex = weaponBaseGroupDatas[i].DefaultWeaponIndexs[j];
                    switch( j )
                    {
                        //첫번째 무기는 장착한 상태로 가지고 있고
                        case 0:
                            weaponItemElem.MyUnitSN = InventoryManager.instance.GetSN(EItemType.Unit, unitIndex);
                            break;
                        default:
                            weaponItemElem.MyUnitSN = 0;
                            break;
                    }
                    weaponItemElem.MyUnitIndex = unitIndex;
                    weaponItemElem.WeaponBaseGroupIndex = weaponBaseGroupDatas[i].WeaponBaseGroupIndex;
                    weaponItemElem.ItemValue = 1;
                    InventoryManager.instance.AddItem<WeaponElem>(EItemType.Weapon, weaponItemElem);
                }
            }
        }

        /// <summary>
        /// Mirrors CheckBaseEquipRadar for the first listed engine.
        /// </summary>
        void CheckBaseEquipEngine(int unitIndex)
        {

            PlayerUnitData playerData = TableManager.instance.playerUnitTable.GetData(unitIndex);
            if (playerData.EngineIndexs.Count > 0)
            {
                EngineData engineData = TableManager.instance.enginetable.Find(playerData.EngineIndexs[0]);
                if (engineData != null)
                {
                    EngineElem engineItemElem = new EngineElem();
                    engineItemElem.ItemSN = CreateSN();
                    engineItemElem.ItemIndex = engineData._iEngineIndex;
                    engineItemElem.MyUnitSN = InventoryManager.instance.GetSN(EItemType.Unit, unitIndex); 
                    engineItemElem.MyUnitIndex = unitIndex;
                    engineItemElem.ItemValue = 1;
                    InventoryManager.instance.AddItem<EngineElem>(EItemType.Engine, engineItemElem);
                }
            }
        }

        /// <summary>
        /// Starts from a time-based value and steps up by one until no inventory item holds it;
        /// parts made in a loop get distinct numbers because each is added before the next is
        /// generated.
        /// </summary>
        public long CreateSN()
        {
            long serialNumber = Utility.TimeToSerialNumber();
            while (!InventoryManager.instance.CheckSN(serialNumber)) serialNumber++;
            return serialNumber;
        }
    }
}
