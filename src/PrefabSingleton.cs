/*
 * Singleton variant whose instance is built from a prefab in Resources rather than an empty
 * GameObject. InstanceHelper has to be called with the prefab path to find or create the instance.
 * IsExist, ReleaseInstance and Release work the same way as in the lazily created singleton.
 */
using UnityEngine;

namespace TELRATO
{
    public class PrefabSingleton<T> : MonoBehaviourSingleton where T : MonoBehaviour, ISingletonBase
    {
        protected static T _Instance;
        protected static System.Object _lock = new System.Object();
        public static T InstanceHelper(string PrefabPath)
        {
            // Searches the scene on every call instead of reusing _Instance, so a T that already
            // exists in the scene is used before the prefab.
            _Instance = (T)FindObjectOfType(typeof(T));
            if (_Instance == null)
            {
                var prefab = Resources.Load<T>(PrefabPath);
                GameObject singletonObject = (GameObject)Instantiate(prefab.gameObject);
                _Instance = singletonObject.GetComponent<T>();

                singletonObject.name = "(singleton) " + typeof(T).ToString();
            }
            // Applied both to an instance found in the scene and to a freshly instantiated one.
            DontDestroyOnLoad(_Instance.gameObject);
            return _Instance;
        }
        // 초기화하지 않고  호출하기  위함.
        /// <summary>
        /// 해당 객체가 있는지 체크
        /// </summary>
        public static bool IsExist()
        {
            return (_Instance != null);
        }
        public static void ReleaseInstance()
        {
            if (_Instance != null)
            {
                _Instance.Release();
            }
        }
        /// <summary>
        /// Destroys the whole GameObject and clears the static reference, so the next
        /// InstanceHelper call must find or instantiate a new instance.
        /// </summary>
        public override void Release()
        {
            base.Release();

            GameObject.DestroyImmediate(this.gameObject);
            GameObject.DestroyImmediate(this);
            _Instance = default(T);
        }

        public override void DoNothing()
        {
        }
    }
}
