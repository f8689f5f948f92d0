/*
 * Loaders that fetch assets through AssetBundles.Manager: Assetbundle initializes and updates the
 * manager, reports readiness, and maps an asset name to its bundle by the text before the first
 * underscore. LoadAsync hands back the manager's enumerator for the caller to run as a coroutine;
 * AssetbundleAsync differs only in calling LoadAssetAsync.
 */
using System.Collections;
using UnityEngine;

namespace TELRATO.Resource.Loader
{
    /// <summary>
    /// 에셋번들
    /// </summary>
    public class Assetbundle : Base
    {
        public Assetbundle()
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            AssetBundles.Manager.Initialize();
        }

        /// <summary>
        /// 초기화됨?
        /// </summary>
        public override bool IsReady()
        {
            // Simulation and resources modes need no manifest, so they count as ready at once.
            if (AssetBundles.Manager.IsSimulationMode())
                return true;

            if (AssetBundles.Manager.IsResourcesMode())
                return true;

            return AssetBundles.Manager._AssetBundleManifest != null;
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            AssetBundles.Manager.Update();
        }

        protected void SplitBundlename(string fullname, out string path)
        {
            // For example effect_fire gives bundle effect; a name without an underscore makes
            // IndexOf return -1 and Substring throw.
            path = fullname.Substring(0, fullname.IndexOf("_"));
        }

        public override T LoadDirect<T>(string fullname)
        {
            return null;
        }

        public override IEnumerator LoadAsync<T>(string fullname, System.Action<Object> callback = null)
        {
            string bundlePath;
            SplitBundlename(fullname, out bundlePath);
            // Every asset is requested as Object whatever T is, so the callback receives an
            // Object.
            return AssetBundles.Manager.LoadAsset(bundlePath, fullname, typeof(Object), callback);
        }

        public int DownloadBundles()
        {
            // Returns 0 before the manifest is loaded, as no bundle list exists yet.
            if (AssetBundles.Manager._AssetBundleManifest == null)
                return 0;

            var list = AssetBundles.Manager._AssetBundleManifest.GetAllAssetBundles();
            for (int i = 0; i < list.Length; ++i)
            {
                AssetBundles.Manager.LoadAssetBundle(list[i], false);
            }

            return list.Length;
        }

        public int LoadedAssetBundleCount()
        {
            return AssetBundles.Manager.LoadedAssetBundleCount();
        }
    }

    public class AssetbundleAsync : Assetbundle
    {
        public AssetbundleAsync()
        {
        }

        public override IEnumerator LoadAsync<T>(string fullname, System.Action<Object> callback = null)
        {
            string bundlePath;
            SplitBundlename(fullname, out bundlePath);
            return AssetBundles.Manager.LoadAssetAsync(bundlePath, fullname, typeof(Object), callback);
        }
    }
}
