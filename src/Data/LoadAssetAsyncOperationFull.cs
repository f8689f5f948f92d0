using UnityEngine;

namespace TELRATO.AssetBundles
{
    /// <summary>
    /// Reads an asset from a loaded bundle asynchronously; done when the request is.
    /// </summary>
    public class LoadAssetAsyncOperationFull : LoadAssetOperation
    {
        protected string m_AssetBundleName;
        protected string m_AssetName;
        protected string m_DownloadingError;
        protected System.Type m_Type;
        protected AssetBundleRequest m_Request = null;

        public LoadAssetAsyncOperationFull(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName = assetName;
            m_Type = type;
        }

        public override T GetAsset<T>()
        {
            if (m_Request != null && m_Request.isDone)
                return m_Request.asset as T;

            return null;
        }

        /// <summary>
        /// Starts the request once the bundle is loaded; true while it runs.
        /// </summary>
        public override bool Update()
        {
            if (m_Request != null)
                return !m_Request.isDone;

            LoadedAssetBundle bundle = Manager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
            if (bundle == null || bundle._AssetBundle == null)
                return m_DownloadingError == null;

            m_Request = bundle._AssetBundle.LoadAssetAsync(m_AssetName, m_Type);
            return true;
        }

        public override bool IsDone()
        {
            return m_Request != null && m_Request.isDone;
        }
    }
}
