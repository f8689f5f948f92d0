// Stand-in for Unity's engine (UnityEngine): Instantiate's deep copy of a GameObject hierarchy with its components; references inside the copy are remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal sealed class Map : Dictionary<Object, Object> { public Map() : base(ReferenceEqualityComparer.Instance) { } }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> s_Core = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(GameObject), typeof(ScriptableObject) };

        public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldStays)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component oc) srcGo = oc.gameObject;
            if ((object)srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                var map0 = new Map { { original, copy } };
                CopyFields(original, copy, map0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Map();
            var pairs = new List<(GameObject src, GameObject dst)>();
            var root = Build(srcGo, null, map, pairs);
            foreach (var (s, d) in pairs)
                for (int i = 0; i < s.m_Components.Count; i++)
                {
                    var sc = s.m_Components[i];
                    if (!Object.IsAlive(sc)) continue;
                    if (sc is ISerializationCallbackReceiver r) r.OnBeforeSerialize();
                    CopyFields(sc, map[sc], map);
                    if (map[sc] is ISerializationCallbackReceiver r2) r2.OnAfterDeserialize();
                }
            root.name = srcGo.name + "(Clone)";

            if (parent != null)
            {
                root.transform.m_Parent = parent;
                parent.m_Children.Add(root.transform);
                if (position == null && worldStays)
                {
                    root.transform.position = srcGo.transform.position;
                    root.transform.rotation = srcGo.transform.rotation;
                }
            }
            else if (position == null)
            {
                root.transform.position = srcGo.transform.position;
                root.transform.rotation = srcGo.transform.rotation;
            }
            if (position != null) root.transform.position = position.Value;
            if (rotation != null) root.transform.rotation = rotation.Value;

            bool asset = parent != null && parent.gameObject.m_IsAsset;
            foreach (var (s, d) in pairs)
            {
                d.m_IsAsset = asset;
                if (!asset) SceneObjects.Add(d);
            }
            if (!asset)
                foreach (var (s, d) in pairs)
                    if (d.activeInHierarchy)
                        foreach (var c in d.m_Components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_Destroyed && d.activeInHierarchy) Lifecycle.Activate(mb);

            return original is GameObject ? (Object)root : map[original];
        }

        static GameObject Build(GameObject src, Transform parent, Map map, List<(GameObject, GameObject)> pairs)
        {
            var dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.isStatic = src.isStatic;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            pairs.Add((src, dst));

            var st = src.transform;
            if (st is RectTransform)
            {
                var rt = (RectTransform)Activator.CreateInstance(st.GetType(), true);
                dst.ReplaceTransform(rt);
            }
            var dt = dst.transform;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            map[st] = dt;
            if (st is RectTransform srt)
            {
                var drt = (RectTransform)dt;
                drt.m_AnchoredPosition = srt.m_AnchoredPosition;
                drt.m_SizeDelta = srt.m_SizeDelta;
                drt.m_AnchorMin = srt.m_AnchorMin;
                drt.m_AnchorMax = srt.m_AnchorMax;
                drt.m_Pivot = srt.m_Pivot;
            }
            if (parent != null)
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
            }

            foreach (var c in src.m_Components)
            {
                if (c is Transform || !Object.IsAlive(c)) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                dst.AttachClone(nc);
                map[c] = nc;
            }
            foreach (var child in st.m_Children.ToArray()) Build(child.gameObject, dt, map, pairs);
            return dst;
        }

        // Copies the fields Unity would serialize (for stand-in types: all their fields), remapping references.
        internal static void CopyFields(object src, object dst, Map map)
        {
            for (var t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (s_Core.Contains(t)) continue;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!Copied(f)) continue;
                    var v = CopyValue(f.GetValue(src), map, 0);
                    if (v != Keep) f.SetValue(dst, v);
                }
            }
        }

        static bool Copied(FieldInfo f)
        {
            if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (f.DeclaringType.Assembly == s_Stubs) return true;
            if (f.IsInitOnly) return false;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return Serializable(f.FieldType);
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<int>> count as serializable here,
            // unlike Unity, whose serializer skips a field of such a type.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.Assembly == s_Stubs) return true;
            if (t.IsGenericType || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static readonly object Keep = new object();

        static bool CopyableClass(Type t)
        {
            if (t.Assembly == s_Stubs) return true;
            if (t.IsGenericType || t.IsAbstract || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        // The copy of a field's value; Keep when the copy keeps the value its constructor gave.
        static object CopyValue(object v, Map map, int depth)
        {
            // A null value stays null in the copy, unlike Unity, whose serializer (outside
            // SerializeReference) gives a null list, array or serializable class field an empty or
            // new instance.
            if (v == null) return null;
            var t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate d) return RemapDelegate(d, map);
            if (depth > 10) return Keep;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = CopyValue(a.GetValue(i), map, depth + 1);
                    if (e != Keep) na.SetValue(e, i);
                }
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v)
                {
                    var c = CopyValue(e, map, depth + 1);
                    nl.Add(c == Keep ? null : c);
                }
                return nl;
            }
            if (t.IsValueType)
            {
                if (t.Assembly != s_Stubs && t.Namespace != null && t.Namespace.StartsWith("System")) return v;
                object sv = v;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || f.FieldType.IsPrimitive) continue;
                    var fv = CopyValue(f.GetValue(v), map, depth + 1);
                    if (fv != Keep) f.SetValue(sv, fv);
                }
                return sv;
            }
            if (!CopyableClass(t)) return Keep;
            object copy;
            try { copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t); }
            catch { return Keep; }
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Fields))
                {
                    if (!Copied(f)) continue;
                    var fv = CopyValue(f.GetValue(v), map, depth + 1);
                    if (fv != Keep) f.SetValue(copy, fv);
                }
            return copy;
        }

        static Delegate RemapDelegate(Delegate d, Map map)
        {
            var list = d.GetInvocationList();
            Delegate result = null;
            foreach (var one in list)
            {
                var nd = one;
                if (one.Target is Object target && map.TryGetValue(target, out var mapped))
                {
                    try { nd = Delegate.CreateDelegate(one.GetType(), mapped, one.Method); } catch { nd = one; }
                }
                result = Delegate.Combine(result, nd);
            }
            return result;
        }
    }
}
