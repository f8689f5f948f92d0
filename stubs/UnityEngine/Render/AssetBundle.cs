// Stand-in for Unity's engine (UnityEngine): asset bundles. No bundle is built or read here, so none loads and none holds an asset.
namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        // The bundle format is not read: no file loads as a bundle.
        public static AssetBundle LoadFromFile(string path) { return null; }

        public Object LoadAsset(string name, System.Type type) { return null; }

        public AssetBundleRequest LoadAssetAsync(string name, System.Type type)
        {
            var request = new AssetBundleRequest();
            return AsyncOperation.Queue(request, () => request.asset = LoadAsset(name, type));
        }
    }

    public sealed class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() { return new string[0]; }

        public string[] GetAllDependencies(string assetBundleName) { return new string[0]; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
