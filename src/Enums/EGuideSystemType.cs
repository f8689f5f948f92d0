namespace TELRATO
{
    /// <summary>
    /// AmmoSet GuideSystemType column; 0 = none.
    /// </summary>
    public enum EGuideSystemType
    {
        None,
        NoGuide,
        Guide,
    }
}
