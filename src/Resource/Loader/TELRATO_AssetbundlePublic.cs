using System.Collections;
using UnityEngine;

namespace TELRATO.Resource.Loader
{
    /// <summary>
    /// Common contract for resource loaders. The defaults report not ready and return null, so a
    /// subclass must override what it uses.
    /// </summary>
    public class Base
    {
        /// <summary>
        /// 초기화.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// 초기화됨?
        /// </summary>
        public virtual bool IsReady()
        {
            // An unconfigured loader never reports ready.
            return false;
        }
        
        /// <summary>
        /// Unity:Update() MonoBehaviour에서 호출됨
        /// </summary>
        public virtual void UpdateProcess()
        {
        }

        /// <summary>
        /// 에셋번들에서 리소스를 바로 로딩시킴(디버깅 전용)
        /// </summary>
        /// <param name="name">리소스명</param>
        public virtual T LoadDirect<T>(string name) where T : Object
        {
            // Returns null unless a subclass loads directly.
            return null;
        }

        /// <summary>
        /// 에셋번들에서 프리팹을 비동기로 로딩시킴
        /// </summary>
        /// <param name="name">Path를 빼고 저장된 리소스명</param>
        public virtual IEnumerator LoadAsync<T>(string fullname, System.Action<Object> callback = null) where T : Object
        {
            // A null IEnumerator cannot be started as a coroutine, so callers need a subclass that
            // overrides this.
            return null;
        }

        public virtual void UnloadAsset()
        {

        }
    }

    /// <summary>
    /// 리소스 폴더에서 직접 로딩시킴
    /// </summary>
    public class Resource : Base
    {
        private AsyncOperation _unloadUnusedAssetsAsync;

        public Resource()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            // The bundle manager is still initialized here because LoadAsync below goes through
            // it.
            AssetBundles.Manager.Initialize();
        }

        /// <summary>
        /// 데이터 로딩 완료
        /// </summary>
        public override bool IsReady()
        {
            return true;
        }

        /// <summary>
        /// 에셋번들에서 리소스를 바로 로딩시킴(디버깅 전용)
        /// </summary>
        /// <param name="name">리소스명</param>
        public override T LoadDirect<T>(string name)
        {
            // A name containing a slash is taken as a full Resources path and skips language
            // conversion.
            if (name.Contains("/"))
                return Resources.Load<T>(name);

            // 리소스 다국어 사용하는 이름은 한국어 폴더에 한국어로만 존재한다.
            // 그래서 현재 적용된 언어에 맞도록 이름을 변경해준다.
            string convertName = name;
            if (convertName.Contains("ui_"))
            {
                // Every "ui_" occurrence is replaced by the current language key, so the folder
                // prefix taken below comes from the converted name.
                convertName = convertName.Replace("ui_", Singleton<OptionMgr>.instance.LanguageUIKey);
            }

            string bundlePath;
            SplitBundlename(convertName, out bundlePath);
            // Path layout is ResourcesInGame/<prefix>/<name>, where the prefix is the text before
            // the first underscore.
            return Resources.Load<T>("ResourcesInGame/" + bundlePath + "/" + convertName);
        }

        private void SplitBundlename(string fullname, out string path)
        {
            // Throws when the name has no underscore, because IndexOf returns -1.
            path = fullname.Substring(0, fullname.IndexOf("_"));
        }

        /// <summary>
        /// 에셋번들에서 프리팹을 비동기로 로딩시킴
        /// </summary>
        /// <param name="name">Path를 빼고 저장된 리소스명</param>
        public override IEnumerator LoadAsync<T>(string fullname, System.Action<Object> callback = null)
        {
            // 리소스 다국어 사용하는 이름은 한국어 폴더에 한국어로만 존재한다.
            // 그래서 현재 적용된 언어에 맞도록 이름을 변경해준다.
            string convertName = fullname;
            if (convertName.Contains("ui_"))
            {
                convertName = convertName.Replace("ui_", Singleton<OptionMgr>.instance.LanguageUIKey);
            }

            string bundlePath;
            SplitBundlename(convertName, out bundlePath);
            return AssetBundles.Manager.LoadAssetAsync(bundlePath, convertName, typeof(Object), callback);
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();
            AssetBundles.Manager.Update();

            // Releases the finished operation so UnloadAsset can start a new one.
            if (_unloadUnusedAssetsAsync != null && _unloadUnusedAssetsAsync.isDone == true)
                _unloadUnusedAssetsAsync = null;
        }

        public override void UnloadAsset()
        {
            base.UnloadAsset();

            bool startOperation = false;
            // Only one UnloadUnusedAssets runs at a time; a request made while one is in flight is
            // dropped.
            if (_unloadUnusedAssetsAsync != null)
            {
                if (_unloadUnusedAssetsAsync.isDone == true)
                    startOperation = true;
                else
                {

                }
            }
            else
                startOperation = true;

            if (startOperation == true)
                _unloadUnusedAssetsAsync = Resources.UnloadUnusedAssets();
        }

        public AsyncOperation GetUnloadUnusedAssetsAsync()
        {
            return _unloadUnusedAssetsAsync;
        }
    }
}
