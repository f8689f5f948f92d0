namespace TELRATO
{
    /// <summary>
    /// WeaponBase FireType column; starts at 1.
    /// </summary>
    public enum EFireType
    {
        Normal = 1,
        AutoFire,
    }
}
