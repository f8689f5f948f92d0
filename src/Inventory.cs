/*
 * Holds the item pockets in a fixed array indexed by pocket type and routes insert, delete and
 * lookup calls to the pocket that matches the item type. The pockets are created in Awake through
 * Init. Calling Init again replaces them and discards their contents. Only Module and Weapon items
 * are routed, and insert and delete ignore other item types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 인벤토리 매니저 클래스
    /// </summary>
    public class Inventory : Singleton<Inventory>
    {
        /// <summary>
        /// Indexed by (int)EPocketType, so the enum values must stay in 0..2.
        /// </summary>
        private Pocket[] _aPocket = new Pocket[3];

        private int _iCommonPocketSize = 200;
        private int _iWeaponPocketSize = 200;

        void Awake()
        {
            Init(); 
        }
		
        protected Inventory()
        {

        }

        public void Init()
        {
            InitPocket();
        }

        public void InitPocket()
        {
            // Module items are kept in a plain Pocket that uses the common pocket size.
            _aPocket[(int)EPocketType.Common] = new CommonPocket(_iCommonPocketSize);
            _aPocket[(int)EPocketType.Weapon] = new WeaponPocket(_iWeaponPocketSize);
            _aPocket[(int)EPocketType.Module] = new Pocket(_iCommonPocketSize);
        }

        public Pocket GetPocket(EPocketType ePocketType)
        {
            Pocket pocket = null;
            // Returns null for any slot until InitPocket has run.
            pocket = _aPocket[(int)ePocketType];

            return pocket;
        }

        /// <summary>
        /// 타입에 맞게 삽입.
        /// </summary>
        public void InsertItem(ItemBase itemBase)
        {
            // Routing uses the item's own _eItemType. Types with no case here, such as Common, are
            // not stored in any pocket.
            switch (itemBase._eItemType)
            {
                case ENoMoreType.Module:
                    {
                        _aPocket[(int)EPocketType.Module].InsertItem(itemBase);
                    }
                    break;
                case ENoMoreType.Weapon:
                    {
                        _aPocket[(int)EPocketType.Weapon].InsertItem(itemBase);
                    }
                    break;
            }
        }

        /// <summary>
        /// 타입에 맞게 삭제.
        /// </summary>
        public void DeleteItem(long sn, ENoMoreType type)
        {
            switch (type)
            {
                case ENoMoreType.Module:
                    {
                        _aPocket[(int)EPocketType.Module].DeleteItem(sn);
                    }
                    break;
                case ENoMoreType.Weapon:
                    {
                        _aPocket[(int)EPocketType.Weapon].DeleteItem(sn);
                    }
                    break;
            }
        }

        public ItemBase GetItem(long sn, ENoMoreType type)
        {
            ItemBase itemBase = null;

            // Only Module is handled; for any other type the result stays null.
            switch (type)
            {
                case ENoMoreType.Module:
                    {
                        itemBase = _aPocket[(int)EPocketType.Module].GetItem(sn);
                    }
                    break;
            }

            // 핀드 리턴.
            return itemBase;
        }

        public List<ExtraBaseAbilityElem> GetExtraBaseAbility(long iUnitBaseIndex)
        {
            List<ExtraBaseAbilityElem> itemList = new List<ExtraBaseAbilityElem>();

            return itemList;
        }

    }
}
