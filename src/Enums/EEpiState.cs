namespace TELRATO
{
    /// <summary>
    /// State of an episode or stage entry.
    /// </summary>
    public enum EEpiState
    {
        Lock,
        Ing,
        Complate,
    }
}
