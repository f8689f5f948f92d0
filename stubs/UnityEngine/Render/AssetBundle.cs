// Stand-in for Unity's engine (UnityEngine): asset bundles. None is built here, so a bundle holds no asset.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        public Object LoadAsset(string name, System.Type type) { return null; }
    }

    public sealed class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }
    }

    public class AssetBundleRequest : AsyncOperation { }
}
