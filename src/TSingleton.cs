using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// TSingleton은 UnityEngine.Object를 상속받을 필요가 없다.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class TSingleton<T> where T : class, new()
    {
        private static T _Instance;
        public static T instance
        {
            get
            {
                // Created lazily on first access without a lock, so access is expected from one
                // thread.
                if (_Instance == null)
                {
                    _Instance = new T();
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
        public virtual void Release()
        {
            // Only drops the static reference. Holders of the old object keep it, and the next
            // access builds a new one.
            _Instance = default(T);
        }

        public void DoNothing()
        { }
    }
}
