// Stand-in for Unity's engine (UnityEngine): the player loop (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, coroutines, Invoke), Time and the yield instructions. One RunFrame call is one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's frame loop, where each RunFrame call is one frame. It advances Time by
    /// frameStep scaled by timeScale. It then finishes queued async operations and runs pending
    /// Start calls. Next it runs as many fixed steps as the accumulated time allows: FixedUpdate,
    /// the physics contact step and WaitForFixedUpdate coroutines. Then come a second round of
    /// Start calls, Update, frame and WaitForSeconds coroutines, Invoke calls, animation,
    /// LateUpdate, WaitForEndOfFrame coroutines, due destroys and the input reset. Lifecycle finds
    /// and caches message methods by reflection. Coroutines keeps one running list, and each entry
    /// records what it waits on.
    /// </summary>
    public static class PlayerLoop
    {
        // The step one frame advances the clock by, before timeScale.
        public static float frameStep = 1f / 60f;
        static float s_FixedAccum;
        // The physics stand-in's contact step (Physics.DispatchContacts), run after each FixedUpdate pass when present.
        static readonly MethodInfo s_PhysicsStep = typeof(Physics).GetMethod("DispatchContacts", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, Type.EmptyTypes, null);

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

        public static void RunFrame()
        {
            Time.Advance(frameStep);
            AsyncOperation.ProcessPending();
            Lifecycle.RunStarts();

            float fdt = Time.fixedDeltaTime;
            s_FixedAccum += Time.deltaTime;
            while (fdt > 0f && s_FixedAccum >= fdt - 1e-6f)
            {
                s_FixedAccum -= fdt;
                Time.s_FixedTime += fdt;
                Time.s_InFixed = true;
                try
                {
                    Lifecycle.CallAll("FixedUpdate");
                    if (s_PhysicsStep != null) Lifecycle.Invoke(null, s_PhysicsStep, null);
                    Coroutines.Pass(Coroutines.Phase.Fixed);
                }
                finally { Time.s_InFixed = false; }
            }

            Lifecycle.RunStarts();
            UnityEngine.VR.InputTracking.UpdateCamera();
            Lifecycle.CallAll("Update");
            Coroutines.Pass(Coroutines.Phase.Update);
            Lifecycle.RunInvokes();
            Animation.Advance();
            Lifecycle.CallAll("LateUpdate");
            Coroutines.Pass(Coroutines.Phase.EndOfFrame);
            Lifecycle.ProcessDestroyQueue();
            Input.EndFrame();
        }
    }

    public static class Time
    {
        internal static float s_Time, s_DeltaTime, s_UnscaledTime, s_UnscaledDelta, s_Realtime, s_FixedTime, s_LevelLoadTime;
        internal static bool s_InFixed;
        static int s_FrameCount;

        internal static void Advance(float step)
        {
            s_FrameCount++;
            s_UnscaledDelta = step;
            s_DeltaTime = step * timeScale;
            s_Time += s_DeltaTime;
            s_UnscaledTime += step;
            s_Realtime += step;
        }

        public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
        public static float timeScale { get; set; } = 1f;
        public static float unscaledDeltaTime { get { return s_UnscaledDelta; } }
        public static float unscaledTime { get { return s_UnscaledTime; } }
        /// <summary>
        /// In this stub, realtimeSinceStartup advances by frameStep on each RunFrame call, so it is
        /// simulated time. In Unity it follows the real wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return s_Realtime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get { return s_FixedTime; } }
        /// <summary>
        /// This stub returns the raw deltaTime of the frame. Unity's smoothDeltaTime is smoothed
        /// over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        /// <summary>
        /// This stub stores maximumDeltaTime but never reads it, so deltaTime and the number of
        /// fixed steps caught up per frame are not capped. Unity caps both with this value.
        /// </summary>
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }
        public static int frameCount { get { return s_FrameCount; } }
        /// <summary>
        /// This stub stores captureFramerate and ignores it. In Unity, a nonzero value makes each
        /// frame advance time by a fixed 1/captureFramerate.
        /// </summary>
        public static int captureFramerate { get; set; }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal Coroutines.Phase m_Kind;
        internal int m_WaitFrame;
        internal float m_WaitUntil;
        internal AsyncOperation m_WaitOp;
        internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_Until;
        public WaitForSecondsRealtime(float time) { m_Until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_Until; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        internal bool m_Done;
        /// <summary>
        /// In this stub, progress jumps from 0 straight to 0.9 while activation is held, or to 1
        /// once the work has run at the start of the next frame. Unity reports loading progress
        /// that rises gradually across frames.
        /// </summary>
        internal float m_Progress;
        internal Action m_Work;
        Action<AsyncOperation> m_Completed;

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// This stub stores priority but never uses it to order pending operations, unlike Unity,
        /// where it affects the order in which async operations run.
        /// </summary>
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        // Queues the operation; its work runs at the start of the next frame.
        internal static T Queue<T>(T op, Action work) where T : AsyncOperation
        {
            op.m_Work = work;
            s_Pending.Add(op);
            return op;
        }

        internal static void ProcessPending()
        {
            foreach (var op in s_Pending.ToArray())
            {
                if (!op.allowSceneActivation) { op.m_Progress = 0.9f; continue; }
                s_Pending.Remove(op);
                try { op.m_Work?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
                op.m_Done = true;
                op.m_Progress = 1f;
                op.m_Completed?.Invoke(op);
            }
        }
    }

    // The scene's GameObjects, in creation order.
    internal static class SceneObjects
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();

        public static void Add(GameObject go) { s_Objects.Add(go); }
        public static void Remove(GameObject go) { s_Objects.Remove(go); }

        public static List<GameObject> Live()
        {
            var l = new List<GameObject>(s_Objects.Count);
            foreach (var g in s_Objects) if (!g.m_Destroyed && !g.m_IsAsset) l.Add(g);
            return l;
        }

        public static List<GameObject> Roots() { return Live().Where(g => g.transform.m_Parent == null).ToList(); }
        public static int RootIndex(GameObject go) { return Roots().IndexOf(go); }

        public static void SetRootIndex(GameObject go, int index)
        {
            var roots = Roots();
            roots.Remove(go);
            index = Math.Max(0, Math.Min(index, roots.Count));
            s_Objects.Remove(go);
            if (index >= roots.Count) s_Objects.Add(go);
            else s_Objects.Insert(s_Objects.IndexOf(roots[index]), go);
        }
    }

    // Calls the message methods of MonoBehaviours, found by name as Unity does.
    internal static class Lifecycle
    {
        internal sealed class InvokeEntry { public string method; public float due; public float repeat; }

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_Invokers = new List<MonoBehaviour>();
        static readonly List<(Object obj, float due)> s_DestroyQueue = new List<(Object, float)>();

        public static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var m)) return m;
                MethodInfo any = null;
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                        int n = mi.GetParameters().Length;
                        if (n == argCount) { m = mi; break; }
                        if (any == null && n <= 1) any = mi;
                    }
                    if (m != null) break;
                }
                if (m == null && argCount == 1 && any != null && any.GetParameters().Length == 0) m = any;
                s_Methods[key] = m;
                return m;
            }
        }

        static bool HasMethod(Type type, string name) { return FindMethod(type, name, 0) != null; }

        public static bool CallMessage(object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null && arg == null) m = FindMethod(target.GetType(), name, 1);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            Invoke(target, m, args);
            return true;
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            if (m != null) Invoke(mb, m, null);
        }

        public static List<(MonoBehaviour mb, bool active)> Snapshot(GameObject go)
        {
            var l = new List<(MonoBehaviour, bool)>();
            foreach (var g in go.transform.DepthFirst())
            {
                bool a = g.InScene && g.activeInHierarchy;
                foreach (var c in g.m_Components) if (c is MonoBehaviour mb && !mb.m_Destroyed) l.Add((mb, a));
            }
            return l;
        }

        public static void Apply(List<(MonoBehaviour mb, bool active)> before)
        {
            foreach (var (mb, was) in before)
            {
                if (mb.m_Destroyed || (object)mb.m_GameObject == null) continue;
                bool now = mb.m_GameObject.InScene && mb.m_GameObject.activeInHierarchy;
                if (!was && now) Activate(mb);
                else if (was && !now) Deactivate(mb, true);
            }
        }

        public static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_Destroyed || !mb.m_Enabled || mb.m_EnabledCalled || !mb.m_GameObject.activeInHierarchy) return;
            mb.m_EnabledCalled = true;
            Call(mb, "OnEnable");
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
        }

        public static void Deactivate(MonoBehaviour mb, bool objectInactive)
        {
            if (objectInactive) Coroutines.Stop(mb, c => true);
            if (!mb.m_EnabledCalled) return;
            mb.m_EnabledCalled = false;
            Call(mb, "OnDisable");
        }

        public static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                var list = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (var mb in list)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Started || mb.m_Destroyed || !mb.m_EnabledCalled || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    var m = FindMethod(mb.GetType(), "Start", 0);
                    if (m == null) continue;
                    var r = Invoke(mb, m, null) as IEnumerator;
                    if (r != null) mb.StartCoroutine(r);
                }
            }
        }

        static List<MonoBehaviour> AllBehaviours()
        {
            var l = new List<MonoBehaviour>();
            foreach (var g in SceneObjects.Live())
                foreach (var c in g.m_Components)
                    if (c is MonoBehaviour mb) l.Add(mb);
            return l;
        }

        public static void CallAll(string name)
        {
            foreach (var mb in AllBehaviours())
            {
                if (!mb.m_Started || mb.m_Destroyed || !mb.m_EnabledCalled || !mb.isActiveAndEnabled) continue;
                var m = FindMethod(mb.GetType(), name, 0);
                if (m != null) Invoke(mb, m, null);
            }
        }

        // Sends a message to every live MonoBehaviour in the scene (e.g. OnApplicationQuit).
        internal static void Broadcast(string name)
        {
            foreach (var mb in AllBehaviours()) if (!mb.m_Destroyed) Call(mb, name);
        }

        public static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            mb.m_Invokes.Add(new InvokeEntry { method = method, due = Time.time + time, repeat = repeat });
            if (!s_Invokers.Contains(mb)) s_Invokers.Add(mb);
        }

        public static void RunInvokes()
        {
            foreach (var mb in s_Invokers.ToArray())
            {
                if (mb.m_Destroyed) { mb.m_Invokes.Clear(); s_Invokers.Remove(mb); continue; }
                foreach (var e in mb.m_Invokes.ToArray())
                {
                    if (e.due > Time.time + 1e-6f || !mb.m_Invokes.Contains(e)) continue;
                    if (e.repeat > 0f) e.due += e.repeat; else mb.m_Invokes.Remove(e);
                    Call(mb, e.method);
                }
                if (mb.m_Invokes.Count == 0) s_Invokers.Remove(mb);
            }
        }

        public static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add((obj, Time.time + Math.Max(0f, t)));
        }

        public static void ProcessDestroyQueue()
        {
            foreach (var e in s_DestroyQueue.ToArray())
            {
                if (e.due > Time.time + 1e-6f) continue;
                s_DestroyQueue.Remove(e);
                DestroyNow(e.obj);
            }
        }

        public static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj)) return;
            if (obj is GameObject go)
            {
                var all = go.transform.DepthFirst().ToList();
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed && g.InScene) Deactivate(mb, true);
                foreach (var g in all)
                    foreach (var c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken) Call(mb, "OnDestroy");
                var p = go.transform.m_Parent;
                if (p != null) p.m_Children.Remove(go.transform);
                foreach (var g in all)
                {
                    foreach (var c in g.m_Components) Kill(c);
                    g.m_Destroyed = true;
                    SceneObjects.Remove(g);
                }
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if ((object)mb.m_GameObject != null && mb.m_GameObject.InScene) Deactivate(mb, true);
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                }
                Kill(comp);
                if ((object)comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
                return;
            }
            if (obj is ScriptableObject so)
            {
                CallMessage(so, "OnDisable", null);
                CallMessage(so, "OnDestroy", null);
                ScriptableObject.s_Live.Remove(so);
            }
            obj.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb, x => true);
                mb.m_Invokes.Clear();
            }
        }
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame, WaitChild, Realtime, Seconds, Async }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine };
            s_Running.Add(co);
            owner.m_Coroutines.Add(co);
            if (parent != null) co.m_Waiters.Add(parent);
            Step(co);
            return co;
        }

        public static void Stop(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (var co in owner.m_Coroutines.ToArray())
            {
                if (!match(co)) continue;
                co.m_Done = true;
                owner.m_Coroutines.Remove(co);
                s_Running.Remove(co);
            }
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                bool more;
                try { more = co.m_Routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; }
                if (co.m_Done) return;
                if (!more) { Finish(co); return; }
                object y = co.m_Routine.Current;
                co.m_WaitOp = null;
                switch (y)
                {
                    case null:
                        co.m_Kind = Phase.Update;
                        co.m_WaitFrame = Time.frameCount;
                        return;
                    case WaitForSeconds ws:
                        co.m_Kind = Phase.Seconds;
                        co.m_WaitUntil = Time.time + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_Kind = Phase.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        co.m_Kind = Phase.Fixed;
                        return;
                    case AsyncOperation op:
                        co.m_Kind = Phase.Async;
                        co.m_WaitOp = op;
                        co.m_WaitFrame = Time.frameCount;
                        return;
                    case Coroutine child:
                        if (child.m_Done) continue;
                        co.m_Kind = Phase.WaitChild;
                        child.m_Waiters.Add(co);
                        return;
                    case IEnumerator nested:
                        var c = Start(co.m_Owner, nested, null);
                        if (c.m_Done) continue;
                        co.m_Kind = Phase.WaitChild;
                        c.m_Waiters.Add(co);
                        return;
                    default:
                        co.m_Kind = Phase.Update;
                        co.m_WaitFrame = Time.frameCount;
                        return;
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
            co.m_Owner.m_Coroutines.Remove(co);
            foreach (var w in co.m_Waiters.ToArray()) if (!w.m_Done) Step(w);
        }

        public static void Pass(Phase phase)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done || co.m_Owner.m_Destroyed) continue;
                bool go;
                switch (co.m_Kind)
                {
                    case Phase.Update: go = phase == Phase.Update && Time.frameCount > co.m_WaitFrame; break;
                    case Phase.Seconds: go = phase == Phase.Update && Time.time >= co.m_WaitUntil - 1e-6f; break;
                    case Phase.Async: go = phase == Phase.Update && co.m_WaitOp.isDone && Time.frameCount > co.m_WaitFrame - 1; break;
                    case Phase.Fixed: go = phase == Phase.Fixed; break;
                    case Phase.EndOfFrame: go = phase == Phase.EndOfFrame; break;
                    default: go = false; break;
                }
                if (go) Step(co);
            }
        }
    }
}
