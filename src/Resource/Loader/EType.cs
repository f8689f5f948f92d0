namespace TELRATO.Resource.Loader
{
    /// <summary>
    /// Which loader serves resources: Resources folder, asset bundles, or asset bundles loaded
    /// asynchronously.
    /// </summary>
    public enum EType
    {
        Resource,
        Assetbundle,
        AssetbundleAsync,
    }
}
