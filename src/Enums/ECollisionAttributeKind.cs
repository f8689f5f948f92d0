namespace TELRATO
{
    /// <summary>
    /// What a projectile's pre-cast hit.
    /// </summary>
    public enum ECollisionAttributeKind
    {
        None,
        Terrain,
        Water,
        Object,
    }
}
