namespace TELRATO
{
    /// <summary>
    /// UseLimitGroup limit type: how the required gunships combine.
    /// </summary>
    public enum ECalculateType
    {
        NONE = 0,
        AND,
        OR,
    }
}
