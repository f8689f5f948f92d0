/*
 * Base component for singletons, with Release and DoNothing hooks that are empty until overridden.
 */
using UnityEngine;

namespace TELRATO
{
    public class MonoBehaviourSingleton : MonoBehaviour, ISingletonBase
    {
        virtual public void Release()
        { }

        public virtual void DoNothing()
        { }
    }
}
