/*
 * Name-keyed object pool used by ResourceManager. List holds PoolData entries and finds them by
 * linear search on the key. Each PoolData keeps a source prefab plus idle and in-use instance
 * lists: GetObject takes the oldest idle instance or instantiates a new one, detaches it to the
 * scene root and activates it, and ReturnObject reparents a tracked instance under
 * ResourceManager's pool root. That root must exist, so ResourceManager.Initialize has to run
 * before instances are created or returned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 리소스 풀.
    /// </summary>
    namespace Resource.Pool
    {
        public class Base
        {
        }

        public class List : Base
        {
            /// <summary>
            /// Name : 데이터
            /// </summary>
            protected List<PoolData> _listData = new List<PoolData>();

            public List()
            {
            }

            public List<PoolData> ListData
            {
                get { return _listData; }
            }

            /// <summary>
            /// Returns the first entry whose key matches and sets data to null when none does.
            /// </summary>
            public void TryGetValue(string key, out PoolData data)
            {
                int count = _listData.Count;
                for (int i = 0; i < count; ++i)
                {
                    if (_listData[i]._key == key)
                    {
                        data = _listData[i];
                        return;
                    }
                }

                data = null;
            }

            public PoolData AddData(string strKey, string strPath, bool bResourceLoad, GameObject resourceObject, bool dontDispose = false)
            {
                PoolData data = null;
                TryGetValue(strKey, out data);

                // A duplicate key returns the existing entry; the path, source object and
                // dontDispose arguments are then ignored.
                if (data != null)
                    return data;

                data = new PoolData(strKey, bResourceLoad, strKey, strPath, dontDispose);
                _listData.Add(data);

                if(resourceObject != null)
                {
                    data.SetResourceObj(resourceObject);
                }

                return data;
            }

            public PoolData GetData(string strName)
            {
                PoolData data = null;
                TryGetValue(strName, out data);
                return data;
            }

            /// <summary>
            /// Entries marked dontDispose survive; every other entry is disposed, which destroys
            /// its idle and in-use instances alike.
            /// </summary>
            public void Clear()
            {
                //static값만 남기고 모두 Destroy
                List<PoolData> listStaticValue = new List<PoolData>();
                int count = _listData.Count;
                for (int i = 0; i < count; ++i)
                {
                    if(_listData[i]._bDontDispose == true)
                    {//dontDispose
                        listStaticValue.Add(_listData[i]);
                    }
                    else
                    {
                        _listData[i].Dispose();
                    }
                }

                _listData.Clear();
                _listData = null;
                _listData = listStaticValue;
            }
        }

        public class Pool : Base
        {
        }

        public class PoolData : System.IDisposable
        {
            public string _key { get; protected set; }
            public GameObject _resourceObj { get; protected set; }

            public bool _bResourceLoad { get; protected set; }
            public string _strName { get; protected set; }
            public string _strPath { get; protected set; }
            public bool _bDontDispose { get; protected set; }
            /// <summary>
            /// Highest idle-plus-in-use count seen; it never goes down.
            /// </summary>
            public int _iTotalCount;

            protected List<GameObject> _listPoolObj = new List<GameObject>();
            protected List<GameObject> _listUseObj = new List<GameObject>();

            public PoolData(string key, bool bResourceLoad, string strName, string strPath, bool dontDispose)
            {
                _key = key;
                _bResourceLoad = bResourceLoad;
                _strName = strName;
                _strPath = strPath;
                _bDontDispose = dontDispose;
            }

            /// <summary>
            /// Instances still held by callers are destroyed too; the prefab is only dereferenced,
            /// not destroyed.
            /// </summary>
            public void Dispose()
            {
                _resourceObj = null;

                int count = _listPoolObj.Count;
                for (int i = count - 1; i >= 0; --i)
                {
                    Object.Destroy(_listPoolObj[i]);
                }

                _listPoolObj.Clear();
                _listPoolObj = null;

                count = _listUseObj.Count;
                for (int i = count - 1; i >= 0; --i)
                {
                    Object.Destroy(_listUseObj[i]);
                }

                _listUseObj.Clear();
                _listUseObj = null;
            }

            public void SetResourceObj(GameObject sourceObject)
            {
                // First assignment wins; later calls keep the original source.
                if (_resourceObj == null)
                    _resourceObj = sourceObject;
            }

            /// <summary>
            /// Needs a source object set; new instances sit under the inactive pool root, named
            /// after the source so ReturnObject can look up the entry by name.
            /// </summary>
            public void AddSize(int iCount)
            {
                for (int i = 0; i < iCount; ++i)
                {
                    GameObject obj = (GameObject)GameObject.Instantiate(_resourceObj);
                    obj.name = _resourceObj.name;
                    obj.transform.SetParent(ResourceManager.instance._poolRoot.transform);
                    _listPoolObj.Add(obj);
                }

                CalcTotalCount();
            }

            private void SetUseObject(GameObject obj)
            {
                obj.transform.SetParent(null);
                // Pool membership hides an instance through its inactive parent, so only an
                // instance inactive in itself needs SetActive here.
                if(obj.activeSelf == false)
                    obj.SetActive(true);

                _listUseObj.Add(obj);
            }

            public GameObject GetObject()
            {
                bool isPoolEmpty = false;
                GameObject obj = null;
                
                // Index 0 is the longest-idle instance, since returned ones are appended at the
                // end.
                if (_listPoolObj.Count > 0)
                {
                    obj = _listPoolObj[0];
                    _listPoolObj.RemoveAt(0);
                }
                else if (_resourceObj != null)
                {
                    obj = Object.Instantiate(_resourceObj) as GameObject;
                    obj.name = _resourceObj.name;
                    isPoolEmpty = true;
                }

                if (obj != null)
                {
                    SetUseObject(obj);
                    CalcTotalCount();
                }

                // Null only when the pool is empty and no source object is set.
                return obj;
            }

            public bool ReturnObject(GameObject obj)
            {
                bool result = false;
                // Remove fails for objects already returned or never handed out, so they are not
                // added twice.
                result = _listUseObj.Remove(obj);

                if (result == true)
                {
                    // The returned object keeps its own active state and is hidden by the inactive
                    // root.
                    obj.transform.SetParent(ResourceManager.instance._poolRoot.transform);
                    _listPoolObj.Add(obj);
                }

                return result;
            }

            private void CalcTotalCount()
            {
                // Example: 2 idle and 3 in use gives 5; a later total of 2 leaves it at 5.
                int currCount = _listPoolObj.Count + _listUseObj.Count;
                if (_iTotalCount < currCount)
                    _iTotalCount = currCount;
            }

            public List<GameObject> GetPoolList()
            {
                // The live list is returned, so callers can change the pool directly.
                return _listPoolObj;
            }
        }
    }
}
