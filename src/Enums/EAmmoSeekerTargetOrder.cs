namespace TELRATO
{
    /// <summary>
    /// AmmoSet AmmoSeekerTargetOrder column; 0 = no seeker target.
    /// </summary>
    public enum EAmmoSeekerTargetOrder
    {
        Flare = 1,
    }
}
