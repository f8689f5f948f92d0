/*
 * Generic lazy singleton for a component type T. The first access to instance reuses a T already
 * in the scene, or else creates a new GameObject carrying one that survives scene loads. IsExist
 * checks without creating anything. Release destroys the object and clears the static reference,
 * so the next access starts over.
 */
using UnityEngine;

namespace TELRATO
{
    public class Singleton<T> : MonoBehaviourSingleton where T : MonoBehaviour, ISingletonBase
    {
        /// <summary>
        /// Static per closed generic type, so each T has its own instance.
        /// </summary>
        protected static T _Instance;
        public static T instance
        {
            get
            {
                if (_Instance == null)
                {
                    // An instance found in the scene is not marked DontDestroyOnLoad here.
                    _Instance = (T)FindObjectOfType(typeof(T));
                    if (_Instance == null)
                    {
                        GameObject singletonObject = new GameObject();
                        _Instance = singletonObject.AddComponent<T>();
                        singletonObject.name = "(singleton) " + typeof(T).ToString();
                        DontDestroyOnLoad(singletonObject);
                    }
                }
                return _Instance;
            }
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
