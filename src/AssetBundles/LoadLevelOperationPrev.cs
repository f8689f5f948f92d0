using UnityEngine;

namespace TELRATO.AssetBundles
{
    public class LoadLevelOperationPrev : LoadOperation
    {
        protected string m_AssetBundleName;
        protected bool   m_Load;

        public LoadLevelOperationPrev(string bundleName)
        {
            m_AssetBundleName = bundleName;
        }

        public override bool Update()
        {
            if (m_Load)
                return true;

            if (Manager._AssetBundleManifest == null)
            {
                #if UNITY_EDITOR
                Debug.Log("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
                #endif
                return true;
            }

            // Remap the asset bundle name to the best fitting asset bundle variant.
            string assetBundleName = Manager.RemapVariantName(m_AssetBundleName);
            Manager.LoadAssetBundle(assetBundleName, false);

            m_Load = true;

            return (Manager._AssetBundleManifest == null);
        }

        public override bool IsDone()
        {
            return (Manager._AssetBundleManifest != null);
        }
    }
}
