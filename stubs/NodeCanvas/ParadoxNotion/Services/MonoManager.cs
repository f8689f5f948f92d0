// Stand-in for ParadoxNotion's MonoManager (ParadoxNotion.Services, part of NodeCanvas): a MonoBehaviour singleton whose Update raises onUpdate unless paused.
using System;
using UnityEngine;

namespace ParadoxNotion.Services
{
    public class MonoManager : MonoBehaviour
    {
        public static bool pause;

        private static MonoManager _current;

        public event Action onUpdate;

        /// Created on first access, on its own object that outlives scene loads.
        public static MonoManager current
        {
            get
            {
                if (_current == null)
                {
                    GameObject go = new GameObject("_MonoManager");
                    DontDestroyOnLoad(go);
                    _current = go.AddComponent<MonoManager>();
                }
                return _current;
            }
        }

        public static void ReleaseInstance()
        {
            if (_current != null)
            {
                _current.onUpdate = null;
                Destroy(_current.gameObject);
                _current = null;
            }
        }

        private void Update()
        {
            if (!pause && onUpdate != null)
            {
                onUpdate();
            }
        }
    }
}
