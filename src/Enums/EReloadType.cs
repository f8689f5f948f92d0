namespace TELRATO
{
    /// <summary>
    /// WeaponBase ReloadType column; 0 = automatic reload.
    /// </summary>
    public enum EReloadType
    {
        Manual = 1,
    }
}
