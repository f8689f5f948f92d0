namespace TELRATO
{
    /// <summary>
    /// One entry of InventoryManager's list, wrapping the ItemInfo it holds.
    /// </summary>
    public class ItemContext
    {
        public ItemInfo ItemInfo;

        public ItemContext(ItemInfo itemInfo)
        {
            ItemInfo = itemInfo;
        }
    }
}
