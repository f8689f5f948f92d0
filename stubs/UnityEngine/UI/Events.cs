// Stand-in for Unity's engine (UnityEngine.Events): actions and events that really invoke their listeners.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public abstract class UnityEventBase
    {
        // Listeners added at run time are not part of the event's data, so a copied object starts without them, as in Unity.
        private static readonly ConditionalWeakTable<UnityEventBase, List<System.Delegate>> s_Calls = new ConditionalWeakTable<UnityEventBase, List<System.Delegate>>();

        private List<System.Delegate> Listeners
        {
            get { return s_Calls.GetValue(this, e => new List<System.Delegate>()); }
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        internal void Add(System.Delegate d)
        {
            if (d != null)
            {
                Listeners.Add(d);
            }
        }

        internal void Remove(System.Delegate d)
        {
            List<System.Delegate> calls = Listeners;
            int i = calls.LastIndexOf(d);
            if (i >= 0)
            {
                calls.RemoveAt(i);
            }
        }

        internal System.Delegate[] Calls()
        {
            return Listeners.ToArray();
        }

        // Calls set in the editor (a prefab's data): a method of the target by name, with its int argument if it
        // has one; part of the event's data, so a copied object keeps them, aimed at its own copies.
        [System.Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string method;
            public bool hasArgument;
            public int argument;
        }

        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, string method, int? argument)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, hasArgument = argument.HasValue, argument = argument ?? 0 });
        }

        // Runs the editor's calls, before the listeners added at run time, as Unity does.
        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray())
            {
                System.Reflection.MethodInfo m = c.target.GetType().GetMethod(c.method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
                m.Invoke(c.target, c.hasArgument ? new object[] { c.argument } : null);
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (var d in Calls()) ((UnityAction)d)();
        }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var d in Calls()) ((UnityAction<T0>)d)(arg0);
        }
    }

    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var d in Calls()) ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            foreach (var d in Calls()) ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }

    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2, T3 arg3)
        {
            foreach (var d in Calls()) ((UnityAction<T0, T1, T2, T3>)d)(arg0, arg1, arg2, arg3);
        }
    }
}
