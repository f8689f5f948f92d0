/*
 * Preloaders read a list of resource names and instance counts and fill ResourceManager's pools
 * through a FuncStateMachine with states None, JsonLoad, Loading and Complete. Load moves to
 * JsonLoad, where EnterJsonLoad reads and parses the JSON TextAsset and moves on to Loading, or to
 * Complete if the asset is missing. Loading preloads the entries one at a time, each request
 * started from the previous one's callback, and ends in Complete. Default reads a fixed list into
 * the Default pool type, Menual skips the JSON step, and Scene uses the inspector name.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    namespace Resource.Preloader
    {
        /// <summary>
        /// 리소스폴더를 읽어서 메모리에 저장시킴.
        /// </summary>
        public class Base
        {
            /// <summary>
            /// Loaded via ResourceManager.LoadResource, so pool_town maps to
            /// ResourcesInGame/pool/pool_town.
            /// </summary>
            [SerializeField]
            protected string _JsonName = string.Empty;
            protected TextAsset _jsonText;
            protected List<Info> _infoList = new List<Info>();
            protected int loadingCount;
            protected FuncStateMachine<EState> _fsm = new FuncStateMachine<EState>();

            protected enum EState
            {
                None,
                JsonLoad,
                Loading,
                Complete,
            }

            /// <summary>
            /// LitJson maps JSON members onto these fields by name, so each element should use the
            /// keys _strName and _iMaxCount.
            /// </summary>
            protected class Info
            {
                public string _strName;
                public string _strPath;
                public int _iMaxCount;
            }

            public Base()
            {
                _fsm.AddState(EState.None, null);
                _fsm.AddState(EState.JsonLoad, EnterJsonLoad, null);
                _fsm.AddState(EState.Loading, EnterLoading, null);
                _fsm.AddState(EState.Complete, null);
            }

            public void SetJsonName(string jsonName)
            {
                _JsonName = jsonName;
            }

            public virtual bool Load()
            {
                if (string.IsNullOrEmpty(_JsonName) == true)
                {
                    _fsm.ChangeState(EState.Complete);
                    return false;
                }

                // A load in progress is not restarted, but one that reached Complete starts over
                // from JsonLoad.
                if (_fsm.GetCurrKey() == EState.JsonLoad
                    || _fsm.GetCurrKey() == EState.Loading)
                    return true;

                _fsm.ChangeState(EState.JsonLoad);
                return true;
            }

            private void EnterJsonLoad()
            {
                // Cleared first so a repeated load does not duplicate entries.
                _infoList.Clear();
                _jsonText = ResourceManager.instance.LoadResource<TextAsset>(_JsonName, false, false);
                if (_jsonText != null)
                {
                    // The text is expected to be a JSON array whose elements each become one Info.
                    JsonData jsonData = JsonMapper.ToObject(_jsonText.text);
                    int count = jsonData.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        Info info = JsonMapper.ToObject<Info>(jsonData[i].ToJson());
                        _infoList.Add(info);
                    }
                    _fsm.ChangeState(EState.Loading);
                }
                else
                {
                    _fsm.ChangeState(EState.Complete);
                }
            }

            protected virtual void EnterLoading()
            {
                RecursiveLoadAsync(ResourceManager.EPoolType.Normal);
            }

            /// <summary>
            /// Example with three entries: the cursor goes 0, 1, 2, and after the third callback it
            /// equals Count, so the state becomes Complete; an empty list completes at once.
            /// </summary>
            protected void RecursiveLoadAsync(ResourceManager.EPoolType poolType, int loadingCursor = 0)
            {
                if (_infoList.Count == 0)
                {
                    OnLoadObject();
                    return;
                }

                // PreloadResourceAsync invokes the callback even for empty names or non-GameObject
                // assets, so such entries do not stall the chain.
                ResourceManager.instance.PreloadResourceAsync(_infoList[loadingCursor]._strName, _infoList[loadingCursor]._iMaxCount, poolType, delegate ()
                {
                    ++loadingCursor;
                    if (loadingCursor == _infoList.Count)
                    {
                        OnLoadObject();
                        return;
                    }

                    RecursiveLoadAsync(poolType, loadingCursor);
                });
            }

            public virtual bool IsLoadComplete()
            {
                return _fsm.GetCurrKey() == EState.Complete;
            }

            public virtual bool IsLoading()
            {
                // JsonLoad does not count as loading here.
                return _fsm.GetCurrKey() == EState.Loading;
            }

            protected void OnLoadObject()
            {
                _fsm.ChangeState(EState.Complete);
            }
        }

        /// <summary>
        /// Default 풀 사용
        /// </summary>
        [Serializable]
        public class Default : Base
        {
            public Default()
            {
                _JsonName = "pool_Default";
            }

            protected override void EnterLoading()
            {
                // Default-type pool entries survive ResourceManager.Clear.
                RecursiveLoadAsync(ResourceManager.EPoolType.Default);
            }
        }

        /// <summary>
        /// 필요한 리소스를 메뉴얼로 추가
        /// </summary>
        [Serializable]
        public class Menual : Base
        {
            public Menual()
            {
            }

            public void AddInfo(string name, int count)
            {
                Info info = new Info();
                info._strName = name;
                info._iMaxCount = count;
                // _strPath stays null; loading reads only the name and count.
                _infoList.Add(info);
            }

            public override bool Load()
            {
                if (_fsm.GetCurrKey() == EState.JsonLoad
                    || _fsm.GetCurrKey() == EState.Loading)
                    return true;

                // Going straight to Loading skips EnterJsonLoad, whose Clear would discard the
                // added entries.
                _fsm.ChangeState(EState.Loading);
                return true;
            }
        }

        /// <summary>
        /// Scene에서 사용하는 리소스 모으는 기능.
        /// </summary>
        [Serializable]
        public class Scene : Base
        {
            public Scene()
            {
            }

            public void Save()
            {
            }

            private void ArrangeList(List<Info> listInfo)
            {
            }

            private void ShowDialog(string message)
            {

            }
        }
    }
}
