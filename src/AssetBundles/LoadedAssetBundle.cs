using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO.AssetBundles
{
    // Loaded assetBundle contains the references count which can be used to
    // unload dependent assetBundles automatically.
    public class LoadedAssetBundle
    {
        public AssetBundle _AssetBundle;
        public int         _ReferencedCount;


        public LoadedAssetBundle(AssetBundle assetBundle)
        {
            _AssetBundle = assetBundle;
            // Starts at one, because whoever loaded the bundle counts as its first user.
            _ReferencedCount = 1;
        }
    }
}
