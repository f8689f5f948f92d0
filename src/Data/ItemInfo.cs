using System;

namespace TELRATO
{
    /// <summary>
    /// Base of every owned entry (units, gear, items, money); saved and logged with these public
    /// fields.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public long ItemSN;
        public EItemType ItemType;
        public int ItemIndex;
        public int ItemValue;

        public ItemInfo()
        {
        }

        public void SetItemBaseInfo(long itemSN, int itemIndex, EItemType itemType, int itemValue)
        {
            ItemSN = itemSN;
            ItemIndex = itemIndex;
            ItemType = itemType;
            ItemValue = itemValue;
        }
    }
}
