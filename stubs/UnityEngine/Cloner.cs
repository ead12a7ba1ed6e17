// Stand-in for the Unity engine API: Instantiate (tree clone with serialized-field copy and reference re-pointing).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Clones GameObject trees the way Unity's Instantiate does.</summary>
    internal static class Cloner
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcRoot = original as GameObject ?? (original as Component)?.go;
            if (srcRoot == null)
            {
                var o = original.ShallowClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(srcRoot, map);
            clone.name = srcRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map);

            var all = new List<GameObject>();
            Engine.Walk(clone, all);
            foreach (var g in all)
            {
                g.inScene = true;
                foreach (var c in g.components) Engine.Register(c);
            }
            if (parent != null && !parent.destroyed)
            {
                clone.transform.m_Parent = parent;
                parent.children.Add(clone.transform);
            }
            else
            {
                clone.transform.m_LocalPosition = srcRoot.transform.position;
                Engine.AddRoot(clone);
            }
            Engine.Refresh(clone);
            return original is Component oc ? map[oc] : clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, false) { tag = src.tag, isStatic = src.isStatic };
            g.m_Active = src.m_Active;
            map[src] = g;
            var st = (RectTransform)src.transform;
            var gt = (RectTransform)g.transform;
            map[st] = gt;
            gt.m_LocalPosition = st.m_LocalPosition;
            gt.localScale = st.localScale;
            gt.localEulerAngles = st.localEulerAngles;
            gt.rotation = st.rotation;
            gt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = g;
                g.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in st.children)
            {
                if (child.go.destroyed) continue;
                var cg = CloneTree(child.go, map);
                cg.transform.m_Parent = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(All))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array or List whose elements are themselves arrays or Lists passes this check in
            // this stub, unlike Unity, which does not serialize nested collections.
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            return IsCustomSerializable(t);
        }

        internal static bool IsCustomSerializable(Type t) =>
            (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System") && !t.IsAbstract;

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Namespace == "UnityEngine")) return v;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in list) r.Add(CopyValue(x, map, depth));
                return r;
            }
            if (depth > 7) return t.IsValueType ? v : null;
            var copy = Activator.CreateInstance(t, true);
            foreach (var f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
