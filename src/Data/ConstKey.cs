namespace TELRATO
{
    /// <summary>
    /// Shared limits.
    /// </summary>
    public static class ConstKey
    {
        /// <summary>
        /// Weapon slots of a gunship (one per fire command, Fire1..Fire5).
        /// </summary>
        public const int MAX_WEAPON_COUNT = 5;
    }
}
