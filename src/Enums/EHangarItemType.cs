namespace TELRATO
{
    /// <summary>
    /// Hangar part categories. Engine and Radar are the category slots 0 and 1
    /// (NewHangerPartsInv compares slot indexes with them); weapon slots carry weapon types.
    /// </summary>
    public enum EHangarItemType
    {
        Engine = 0,
        Radar = 1,
        Weapon = 2,
    }
}
