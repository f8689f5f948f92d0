namespace TELRATO
{
    /// <summary>
    /// Answer of the Google licence check.
    /// </summary>
    public enum EGoogleLicense
    {
        LICENSED,
        NOT_LICENSED,
        RETRY,
    }
}
