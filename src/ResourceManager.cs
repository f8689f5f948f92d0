/*
 * Loads assets from Resources and pools GameObject instances by name. Initialize creates an
 * inactive Pool child; idle pooled instances are parented there, so they stay hidden without being
 * deactivated themselves. LoadResource and LoadResourceByObject check the pool first, then
 * register a GameObject source in the pool and hand out a pooled instance, falling back to a plain
 * Instantiate. The preload methods fill pool entries ahead of time, and the static ReturnObject
 * puts an instance back or destroys it. GetLoadName maps each name to a Resources path, while pool
 * keys stay the short names.
 */
using TELRATO.Resource.Pool;
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TELRATO
{
    /// <summary>
    /// Start and Update also run in the editor, which is why Update returns early unless playing.
    /// </summary>
    [ExecuteInEditMode]
    public class ResourceManager : Singleton<ResourceManager>
    {
        /// <summary>
        /// Default entries are created with dontDispose, so List.Clear keeps them; Normal entries
        /// are disposed.
        /// </summary>
        public enum EPoolType
        {
            Default,
            Normal,
        }

        private bool _bInitialize = false;
        /// <summary>
        /// Latest UnloadUnusedAssets operation; Update drops it once done, and UnloadUnusedAssets
        /// will not start another while it runs.
        /// </summary>
        private AsyncOperation _unloadUnusedAssetsAsync;

        public GameObject _poolRoot;
        Resource.Pool.List _pool = new Resource.Pool.List();

        private StringBuilder _builder = new StringBuilder();
        Type _typeGameObject = typeof(GameObject);

        public ResourceManager()
        {
        }

        protected void Start()
        {
            Initialize();
        }

        protected void Update()
        {
            if (Application.isPlaying == false)
                return;

            if (_unloadUnusedAssetsAsync != null && _unloadUnusedAssetsAsync.isDone == true)
                _unloadUnusedAssetsAsync = null;
        }

        protected void OnDestroy()
        {
            Clear();
            _pool = null;
        }

        public void Clear()
        {
            _pool.Clear();
        }

        public void Initialize()
        {
            // Repeated calls return here, so only one Pool root is created by this instance.
            if (_bInitialize == true)
                return;

            _poolRoot = new GameObject("Pool");
            _poolRoot.transform.SetParent(transform);
            _poolRoot.SetActive(false);
            _bInitialize = true;
        }

        public AsyncOperation UnloadUnusedAssets()
        {
            bool startOperation = false;
            if (_unloadUnusedAssetsAsync != null)
            {
                if (_unloadUnusedAssetsAsync.isDone == true)
                    startOperation = true;
            }
            else
                startOperation = true;

            if (startOperation == true)
                _unloadUnusedAssetsAsync = Resources.UnloadUnusedAssets();

            return _unloadUnusedAssetsAsync;
        }

        /// <summary>
        /// Trace: a pool hit returns at once; otherwise the asset is loaded, returned as is when
        /// bInstantiate is false, turned into a pooled instance when it is a GameObject and
        /// bPooling is true, and else copied with Instantiate.
        /// </summary>
        public T LoadResource<T>(string strName, bool bInstantiate = true, bool bPooling = true) where T : UnityEngine.Object
        {
            T result = null;

            // 풀에서 얻기.
            result = GetPoolObject<T>(strName);
            // The pool is checked before bInstantiate, so a name that already has an entry yields
            // a pooled instance even when the raw asset was asked for.
            if (result != null)
                return result;
            
            T resource = Resources.Load<T>(GetLoadName(strName));
            if (resource != null)
            {
                // calibration
                if (bInstantiate == false)
                {
                    result = resource;
                }
                else
                {
                    // Add to pool
                    if (bPooling == true)
                    {
                        var obj = resource as GameObject;
                        if (obj != null)
                        {
                            _pool.AddData(strName, strName, true, obj);
                            result = GetPoolObject<T>(strName);

                            if (result != null)
                                return result;
                        }
                    }

                    // Instantiate
                    result = Instantiate(resource);
                    // Instantiate appends (Clone); restoring the name keeps it equal to the
                    // source, which ReturnObject uses as the lookup key.
                    result.name = resource.name;
                }
            }

            return result;
        }

        /// <summary>
        /// Runs only when started as a coroutine; the result is never pooled, and with a null
        /// callback the load happens but nothing receives it.
        /// </summary>
        public IEnumerator LoadResourceAsync<T>(string strName, bool bInstantiate = true, System.Action<UnityEngine.Object> callback = null) where T : UnityEngine.Object
        {
            ResourceRequest request = Resources.LoadAsync<T>(GetLoadName(strName));
            yield return request;

            if (callback != null)
            {
                if (bInstantiate == true)
                {
                    callback(GameObject.Instantiate(request.asset as T));
                }
                else
                {
                    callback(request.asset as T);
                }
            }
        }

        public void PreloadResource(string strName, int count = 1, EPoolType poolType = EPoolType.Normal)
        {
            if (string.IsNullOrEmpty(strName) == true)
                return;

            var memoryObject = Resources.Load<UnityEngine.Object>(GetLoadName(strName));

            PreloadProcess(memoryObject, strName, count, poolType);
        }

        public void PreloadResourceAsync(string strName, int count = 1, EPoolType poolType = EPoolType.Normal, System.Action result = null)
        {
            if (string.IsNullOrEmpty(strName) == true)
            {
                // The callback still runs for an empty name so a chain of preloads, such as the
                // preloader's, keeps moving.
                if(result != null)
                    result.Invoke();
                return;
            }

            StartCoroutine(LoadResourceAsync<UnityEngine.Object>(strName, false, delegate(UnityEngine.Object memoryObject)
            {
                PreloadProcess( memoryObject, strName, count, poolType, result);
            }));
        }

        /// <summary>
        /// A null or non-GameObject asset registers nothing, yet result is still invoked.
        /// </summary>
        private void PreloadProcess(UnityEngine.Object memoryObject, string strName, int count = 1, EPoolType poolType = EPoolType.Normal, System.Action result = null)
        {
            if (memoryObject != null)
            {
                var obj = memoryObject as GameObject;
                if (obj != null)
                {
                    bool isDefaultPool = false;
                    switch (poolType)
                    {
                        case EPoolType.Default: isDefaultPool = true; break;
                    }

                    // AddData returns an existing entry unchanged, so preloading one name twice
                    // with counts 3 and 2 leaves 5 idle instances under a single entry, keeping
                    // the first pool type.
                    Resource.Pool.PoolData data = _pool.AddData(strName, strName, true, obj, isDefaultPool);
                    if (data != null)
                        data.AddSize(count);
                }
            }

            if (result != null)
                result.Invoke();
        }

        public T LoadResourceByObject<T>(T sourceObject, bool bPooling = true) where T : UnityEngine.Object
        {
            T result = GetPoolObject<T>(sourceObject.name);
            if (result != null)
                return result;

            // Add to pool
            if (bPooling == true)
            {
                var obj = sourceObject as GameObject;
                if (obj != null)
                {
                    // Entries are keyed by the source's name with an empty path, so different
                    // sources with the same name share one entry.
                    _pool.AddData(sourceObject.name, string.Empty, false, obj);
                    result = GetPoolObject<T>(sourceObject.name);

                    if (result != null)
                        return result;
                }
            }

            // Instantiate
            result = Instantiate(sourceObject);
            result.name = sourceObject.name;

            return result;
        }

        protected string GetLoadName(string strName)
        {
            string result = string.Empty;

            string convertName = strName;
            if (convertName.Contains("ui_"))
            {
                // Replace swaps every ui_ in the name for the current language key.
                convertName = convertName.Replace("ui_", Singleton<OptionMgr>.instance.LanguageUIKey);
            }

            // A plain Resources path with no "_" (the older screens' prefabs) is loaded as written.
            if (convertName.IndexOf("_") < 0) return convertName;
            // Example: effect_fire gives folder effect and path
            // ResourcesInGame/effect/effect_fire.
            string bundlePath = convertName.Substring(0, convertName.IndexOf("_"));
            _builder.Length = 0;
            _builder.Append("ResourcesInGame/");
            _builder.Append(bundlePath);
            _builder.Append("/");
            _builder.Append(convertName);
            result = _builder.ToString();
            return result;
        }

        protected T GetPoolObject<T>(string strKey) where T : UnityEngine.Object
        {
            T result = null;

            GameObject obj = null;
            var poolData = _pool.GetData(strKey);
            if (poolData != null)
                obj = poolData.GetObject();

            if (obj == null)
                return null;

            // GameObject requests get the instance itself; any other T gets that type's component
            // on it.
            if (typeof(T) == _typeGameObject)
            {
                result = obj as T;
            }
            else
            {
                result = obj.GetComponent<T>();
            }

            return result;
        }

        public Resource.Pool.PoolData GetData(string strPath)
        {
            return _pool.GetData(strPath);
        }

        public AsyncOperation LoadLevelAsync(string sceneName)
        {
            return SceneManager.LoadSceneAsync(sceneName);
        }

        public static void ReturnObject(UnityEngine.Object Obj)
        {
            if (Obj == null)
            {
                return;
            }

            bool bDestroy = true;

            // With no manager instance nothing can be pooled, so the object is destroyed.
            if (Singleton<ResourceManager>.IsExist())
            {
                GameObject obj = Obj as GameObject;
                if (obj != null)
                {
                    // The entry is found by the object's name, so a renamed instance is destroyed
                    // rather than pooled.
                    var data = Singleton<ResourceManager>.instance._pool.GetData(obj.name);
                    if (data != null)
                        bDestroy = !data.ReturnObject(obj);
                }
            }
            
            if (bDestroy == true)
                Destroy(Obj);
        }
    }
}
