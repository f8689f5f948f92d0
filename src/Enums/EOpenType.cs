namespace TELRATO
{
    /// <summary>
    /// PlayerUnitTree open type: CommingSoonable = 0, Enable = 1, Comming = 2 (GunshipTreeItem.EnableSlot);
    /// NONE = not open yet, 1 = open to buy, PLAY_COMPLETE = its slot takes no click.
    /// </summary>
    public enum EOpenType
    {
        NONE = 0,
        PLAY_COMPLETE = 2,
    }
}
