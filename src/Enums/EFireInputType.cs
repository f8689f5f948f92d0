namespace TELRATO
{
    /// <summary>
    /// WeaponBase FireInputType column; starts at 1.
    /// </summary>
    public enum EFireInputType
    {
        SingleShot = 1,
        RapidFire,
    }
}
