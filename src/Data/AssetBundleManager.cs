using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TELRATO.AssetBundles
{
    /// <summary>
    /// Loads the game's assets by bundle and asset name. In Resources mode (the default) an asset
    /// comes from Resources (ResourcesInGame/&lt;prefix&gt;/&lt;name&gt;, see
    /// LoadResourcesOperationFull); in the bundle modes from the bundle files under
    /// _BaseDownloadingURL, after the manifest bundle is loaded. Operations advance in Update.
    /// </summary>
    public static class Manager
    {
        /// <summary>
        /// Name of the manifest bundle and of the manifest asset in it.
        /// </summary>
        const string ManifestBundleName = "AssetBundles";
        const string ManifestAssetName = "AssetBundleManifest";

        public static ELoadType _LoadType = ELoadType.Resources;

        /// <summary>
        /// Folder (or address) of the bundle files and of Version.txt.
        /// </summary>
        public static string _BaseDownloadingURL = string.Empty;

        public static AssetBundleManifest _AssetBundleManifest = null;

        public static List<LoadOperation> m_InProgressOperations = new List<LoadOperation>();

        static Dictionary<string, LoadedAssetBundle> _loadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        static Dictionary<string, string> _downloadingErrors = new Dictionary<string, string>();

        public static bool IsSimulationMode()
        {
            return _LoadType == ELoadType.Simulation;
        }

        public static bool IsResourcesMode()
        {
            return _LoadType == ELoadType.Resources;
        }

        /// <summary>
        /// In the bundle modes starts loading the manifest; _AssetBundleManifest is set once it
        /// is read. Simulation and Resources modes need no manifest.
        /// </summary>
        public static void Initialize()
        {
            if (IsSimulationMode() || IsResourcesMode())
            {
                return;
            }

            LoadAssetBundle(ManifestBundleName, true);
            m_InProgressOperations.Add(new LoadManifestOperation(ManifestBundleName, ManifestAssetName, typeof(AssetBundleManifest)));
        }

        /// <summary>
        /// Advances every operation; one whose Update returns false is finished and dropped.
        /// </summary>
        public static void Update()
        {
            for (int i = 0; i < m_InProgressOperations.Count;)
            {
                if (!m_InProgressOperations[i].Update())
                {
                    m_InProgressOperations.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }

        /// <summary>
        /// Bundles have no variants here; the name is used as it is.
        /// </summary>
        public static string RemapVariantName(string assetBundleName)
        {
            return assetBundleName;
        }

        /// <summary>
        /// Loads the bundle file and, for a content bundle, the bundles it depends on. A bundle
        /// already loaded gains a reference. A file that cannot be read is kept as an error for
        /// GetLoadedAssetBundle.
        /// </summary>
        public static void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest)
        {
            if (IsSimulationMode() || IsResourcesMode())
            {
                return;
            }

            if (!isLoadingAssetBundleManifest && _AssetBundleManifest == null)
            {
                return;
            }

            LoadAssetBundleInternal(assetBundleName);

            if (!isLoadingAssetBundleManifest)
            {
                string[] dependencies = _AssetBundleManifest.GetAllDependencies(assetBundleName);
                for (int i = 0; i < dependencies.Length; ++i)
                {
                    LoadAssetBundleInternal(RemapVariantName(dependencies[i]));
                }
            }
        }

        static void LoadAssetBundleInternal(string assetBundleName)
        {
            LoadedAssetBundle loaded = null;
            if (_loadedAssetBundles.TryGetValue(assetBundleName, out loaded))
            {
                loaded._ReferencedCount++;
                return;
            }

            AssetBundle bundle = AssetBundle.LoadFromFile(Path.Combine(_BaseDownloadingURL, assetBundleName));
            if (bundle == null)
            {
                _downloadingErrors[assetBundleName] = string.Format("Failed to load AssetBundle {0}", assetBundleName);
                return;
            }

            _downloadingErrors.Remove(assetBundleName);
            _loadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(bundle));
        }

        /// <summary>
        /// The loaded bundle, or null with error set when it (or a bundle it depends on) failed,
        /// or null while it is not loaded.
        /// </summary>
        public static LoadedAssetBundle GetLoadedAssetBundle(string assetBundleName, out string error)
        {
            if (_downloadingErrors.TryGetValue(assetBundleName, out error))
            {
                return null;
            }

            LoadedAssetBundle bundle = null;
            _loadedAssetBundles.TryGetValue(assetBundleName, out bundle);
            if (bundle == null || _AssetBundleManifest == null)
            {
                return bundle;
            }

            string[] dependencies = _AssetBundleManifest.GetAllDependencies(assetBundleName);
            for (int i = 0; i < dependencies.Length; ++i)
            {
                if (_downloadingErrors.TryGetValue(dependencies[i], out error))
                {
                    return null;
                }
                if (!_loadedAssetBundles.ContainsKey(dependencies[i]))
                {
                    return null;
                }
            }
            return bundle;
        }

        public static int LoadedAssetBundleCount()
        {
            return _loadedAssetBundles.Count;
        }

        /// <summary>
        /// Coroutine: loads the asset at once from its bundle (from Resources in Resources mode)
        /// and hands it, or null, to callback.
        /// </summary>
        public static IEnumerator LoadAsset(string assetBundleName, string assetName, System.Type type, System.Action<Object> callback = null)
        {
            if (IsResourcesMode() || IsSimulationMode())
            {
                return WaitOperation(new LoadResourcesOperationFull(assetName), null, callback);
            }

            string bundleName = RemapVariantName(assetBundleName);
            LoadAssetBundle(bundleName, false);
            return WaitOperation(new LoadAssetOperationFull(bundleName, assetName, type), bundleName, callback);
        }

        /// <summary>
        /// As LoadAsset, with the bundle asset read asynchronously.
        /// </summary>
        public static IEnumerator LoadAssetAsync(string assetBundleName, string assetName, System.Type type, System.Action<Object> callback = null)
        {
            if (IsResourcesMode() || IsSimulationMode())
            {
                return WaitOperation(new LoadResourcesOperationFull(assetName), null, callback);
            }

            string bundleName = RemapVariantName(assetBundleName);
            LoadAssetBundle(bundleName, false);
            return WaitOperation(new LoadAssetAsyncOperationFull(bundleName, assetName, type), bundleName, callback);
        }

        /// <summary>
        /// Waits for the operation (advanced by Update). The bundle is loaded before the
        /// operation starts, so after one Update a missing bundle or a synchronous read has its
        /// final result; the callback then gets the asset or null.
        /// </summary>
        static IEnumerator WaitOperation(LoadAssetOperation operation, string bundleName, System.Action<Object> callback)
        {
            m_InProgressOperations.Add(operation);

            bool bSync = operation is LoadAssetOperationFull;
            bool bWaited = false;
            while (!operation.IsDone())
            {
                if (bundleName != null && bWaited)
                {
                    // Loading a bundle is synchronous, so one not there by now (or missing a
                    // dependency) will not come.
                    string error;
                    if (GetLoadedAssetBundle(bundleName, out error) == null || bSync)
                    {
                        break;
                    }
                }
                bWaited = true;
                yield return null;
            }

            if (callback != null)
            {
                callback(operation.IsDone() ? operation.GetAsset<Object>() : null);
            }
        }
    }
}
