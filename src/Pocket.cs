/*
 * A bag of items keyed by serial number, with a recorded maximum size and a pocket type. Insert,
 * delete and lookup go through the dictionary, and they do nothing or return null when a key is
 * duplicated or missing.
 */
using System.Collections.Generic;

namespace TELRATO
{
    /// <summary>
    /// 주머니 클래스.
    /// </summary>
    public class Pocket
    {
        public EPocketType  _ePocketType;
        public int          _iMaxSize;

        protected Dictionary<long, ItemBase> _dicItemBase = new Dictionary<long, ItemBase>();

        public Pocket(){}

        public Pocket(int iSize)
        {
            // The size is only stored; the dictionary methods below do not read it.
            _iMaxSize = iSize;
        }

        public void InitSize(int iSize)
        {
            _iMaxSize = iSize;
        }

        public int GetItemCount()
        {
            return _dicItemBase.Count;
        }

        public void ItemSwap(int iSlotA, int iSlotB)
        {
        }

        /// <summary>
        /// 아이템을 넣는다.
        /// </summary>
        public void InsertItem(ItemBase itemBase)
        {
            // An item whose SN is already present is ignored, so the first one stored is kept.
            if (_dicItemBase.ContainsKey(itemBase.SN))
                return;

            _dicItemBase.Add(itemBase.SN, itemBase);
        }

        public void DeleteItem(long sn)
        {
            if (!_dicItemBase.ContainsKey(sn))
                return;

            _dicItemBase.Remove(sn);
        }

        public ItemBase GetItem(long sn)
        {
            if (_dicItemBase.ContainsKey(sn))
                return _dicItemBase[sn];

            return null;
        }
		
        /// <summary>
        /// "_iSlot"번째의 아이템을 사용.
        /// </summary>
        public virtual void UseItem(int iSlot)
        {}

        public virtual void UseEquip(int iSlot, int iUnitBaseIndex)
        {}

        public virtual void Clear()
        {
            _dicItemBase.Clear();
        }
		
        public Dictionary<long, ItemBase> ItemList
        { 
            get 
            {
                // Returns the live dictionary, so callers that add or remove through it change
                // this pocket directly.
                return _dicItemBase;
            }
        }
    }
}
