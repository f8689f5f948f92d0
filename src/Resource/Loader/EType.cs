namespace TELRATO.Resource.Loader
{
    /// <summary>
    /// Which loader serves resources (named after the loader classes).
    /// </summary>
    public enum EType
    {
        AssetbundleAsync,
    }
}
