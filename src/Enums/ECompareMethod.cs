/*
 * Comparison methods numbered from 0: equal, not equal, less, more.
 */
namespace TELRATO
{
    public enum ECompareMethod
    {
        Equal,
        NotEqual,
        LessThan,
        MoreThan,
    }
}
