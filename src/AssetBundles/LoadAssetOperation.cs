using UnityEngine;

namespace TELRATO.AssetBundles
{
    // Abstract class for dealing with read data from AssetBundleManager.
    public abstract class LoadAssetOperation : LoadOperation
    {
        public abstract T GetAsset<T>() where T : Object;
    }

    // Operation object for loading assets which is marked as simulated from AssetBundleManager.
    public class LoadAssetOperationSimulation : LoadAssetOperation
    {
        Object m_SimulatedObject;

        public LoadAssetOperationSimulation (Object simulatedObject)
        {
            m_SimulatedObject = simulatedObject;
        }

        public override T GetAsset<T>()
        {
            return m_SimulatedObject as T;
        }

        public override bool Update()
        {
            return false;
        }

        public override bool IsDone()
        {
            return true;
        }
    }


    // loading manifest AssetBundle 
    public class LoadAssetOperationFullPrev : LoadOperation
    {
        protected string          m_AssetBundleName;
        protected string          m_AssetName;
        protected System.Type     m_Type;
        protected bool            m_Load;

        public LoadAssetOperationFullPrev(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName  = assetName;
            m_Type       = type;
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


    // full asset loading method [ LoadAssetFromAssetBundle wrapper ]
    public class LoadAssetOperationFull : LoadAssetOperation
    {
        protected string          m_AssetBundleName;
        protected string          m_AssetName;
        protected string          m_DownloadingError;
        protected System.Type     m_Type;
        protected AssetBundleRequest m_Request;
        
        protected Object _o;

        public LoadAssetOperationFull(string bundleName, string assetName, System.Type type)
        {
            m_AssetBundleName = bundleName;
            m_AssetName  = assetName;
            m_Type       = type;
        }

        public override T GetAsset<T>()
        {
			if (!IsDone())
                return (T)(object)null;

            return _o as T;
        }

        public override bool Update()
        {
            if (_o != null)
                return true;

			LoadedAssetBundle bundle = Manager.GetLoadedAssetBundle(m_AssetBundleName, out m_DownloadingError);
			if (bundle != null) 
			{
                if (bundle._AssetBundle == null)
                {
                    #if UNITY_EDITOR
                    Debug.LogWarning(bundle + " Fai to Load : " + m_AssetName);
                    #endif
                    return true;
                }
                else
                {
                    _o = bundle._AssetBundle.LoadAsset( m_AssetName, m_Type );
                    return true;
                }
			}
			else 
			{
				return true;
			}
        }

        public override bool IsDone()
        {
            return _o != null;
        }
    }


    public class LoadResourcesOperationFull : LoadAssetOperation
    {
        // 이게 전체 이름으로 받아야 한다.
        protected string          m_AssetBundleName;
        public   string          m_AssetName;
        protected string          m_DownloadingError;
        
        protected Object           m_object;
        protected bool             isDone;

        public LoadResourcesOperationFull(string assetName)
        {
            this.m_AssetName       = assetName;


        }

        public override T GetAsset<T>()
        {
            if (m_object != null && IsDone())
                return m_object as T;
            else
                return null;
        }

        public override bool Update()
        {
            if (m_object != null)
                return false;
            
            string path;
            SplitBundlename(m_AssetName, out path);

            m_object = Resources.Load<Object>("ResourcesInGame/" + path + "/" + m_AssetName);
            isDone   = true;

            return false;
        }

        void SplitBundlename(string fullname, out string path)
        {
            path = fullname.Substring(0, fullname.IndexOf("_"));
        }

        public override bool IsDone()
        {
            return isDone;
        }
    }

    public class LoadManifestOperation : LoadAssetAsyncOperationFull
    {
        public LoadManifestOperation(string bundleName, string assetName, System.Type type) : base(bundleName, assetName, type)
        {
        }

        public override bool Update()
        {
            base.Update();

            if (m_Request != null && m_Request.isDone)
            {
                Manager._AssetBundleManifest = GetAsset<AssetBundleManifest>();
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
