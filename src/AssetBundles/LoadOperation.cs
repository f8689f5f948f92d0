using UnityEngine;
using System.Collections;
using TELRATO;

namespace TELRATO.AssetBundles
{
    // Base class for all asset operations returned by Manager
    public abstract class LoadOperation : IEnumerator
    {
        public abstract bool Update();
        public abstract bool IsDone();

        public object Current  { get { return null; } }
        /// <summary>
        /// Lets a coroutine yield this object and resume each frame until IsDone.
        /// </summary>
        public bool MoveNext() { return !IsDone();  }
        public void Reset()    { }
    }
}
