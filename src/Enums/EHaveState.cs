namespace TELRATO
{
    /// <summary>
    /// State of a gunship tree slot.
    /// </summary>
    public enum EHaveState
    {
        Comming,
        BuyAble,
        CannotBuy,
        Have,
    }
}
