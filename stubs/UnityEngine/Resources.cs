// Stand-in for the Unity engine API: Resources.Load over Host.ResourcesPath, with JSON prefab descriptions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Loads assets: &lt;path&gt;.json prefabs, .xml/.txt text assets, .png sprites.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void ClearCache() => cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            var basePath = Path.Combine(EngineHost.Host.ResourcesPath, path.Replace('\\', '/'));
            bool sprite = typeof(Sprite).IsAssignableFrom(type);
            string key = (sprite ? "sprite:" : "") + path;
            if (!cache.TryGetValue(key, out var o) || !o)
            {
                o = null;
                // A Sprite here holds only a name, with no texture data read from the .png, unlike
                // Unity.
                if (sprite) { if (File.Exists(basePath + ".png")) o = new Sprite { name = Path.GetFileName(path) }; }
                else if (File.Exists(basePath + ".json")) o = PrefabLoader.Load(path, basePath + ".json");
                else if (File.Exists(basePath + ".xml")) o = new TextAsset(File.ReadAllText(basePath + ".xml")) { name = Path.GetFileName(path) };
                else if (File.Exists(basePath + ".txt")) o = new TextAsset(File.ReadAllText(basePath + ".txt")) { name = Path.GetFileName(path) };
                else if (File.Exists(basePath + ".png")) o = new Sprite { name = Path.GetFileName(path) };
                if (o == null) return null;
                cache[key] = o;
            }
            if (type.IsInstanceOfType(o)) return o;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }
    }

    /// <summary>Builds a GameObject asset from a prefab description (see DESIGN.md).</summary>
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static readonly HashSet<string> loading = new HashSet<string>();
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Ctx { public string res; public GameObject root; }

        internal static GameObject Load(string res, string file)
        {
            if (!loading.Add(res)) throw new InvalidDataException("prefab Resources/" + res + ".json references itself");
            try
            {
                using var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                var ctx = new Ctx { res = res };
                var work = new List<(Component, JsonProperty)>();
                ctx.root = Build(doc.RootElement, null, work, ctx);
                foreach (var (c, p) in work) SetMember(c, p, ctx);
                return ctx.root;
            }
            catch (Exception e) when (!(e is InvalidDataException))
            {
                throw new InvalidDataException("prefab Resources/" + res + ".json: " + e.Message, e);
            }
            finally { loading.Remove(res); }
        }

        static Exception Fail(Ctx ctx, string msg) => new InvalidDataException("prefab Resources/" + ctx.res + ".json: " + msg);

        static GameObject Build(JsonElement e, GameObject parent, List<(Component, JsonProperty)> work, Ctx ctx)
        {
            if (e.ValueKind != JsonValueKind.Object) throw Fail(ctx, "a GameObject must be a JSON object");
            var g = new GameObject(parent == null ? Path.GetFileName(ctx.res) : "GameObject", false);
            if (parent != null) { g.transform.m_Parent = parent.transform; parent.transform.children.Add(g.transform); }
            foreach (var p in e.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "name": g.name = p.Value.GetString(); break;
                    case "tag": g.tag = p.Value.GetString(); break;
                    case "active": g.m_Active = p.Value.GetBoolean(); break;
                    case "components":
                        foreach (var ce in p.Value.EnumerateArray())
                        {
                            if (!ce.TryGetProperty("type", out var tn)) throw Fail(ctx, PathOf(g) + ": component without \"type\"");
                            var t = ResolveType(tn.GetString()) ?? throw Fail(ctx, PathOf(g) + ": unknown component type '" + tn.GetString() + "'");
                            var c = typeof(Transform).IsAssignableFrom(t) ? g.transform : g.AddComponent(t);
                            foreach (var cp in ce.EnumerateObject()) if (cp.Name != "type") work.Add((c, cp));
                        }
                        break;
                    case "children":
                        foreach (var ch in p.Value.EnumerateArray()) Build(ch, g, work, ctx);
                        break;
                    default: throw Fail(ctx, PathOf(g) + ": unknown key '" + p.Name + "'");
                }
            }
            return g;
        }

        static string PathOf(GameObject g) => g.transform.m_Parent == null ? g.name : PathOf(g.transform.m_Parent.go) + "/" + g.name;

        static Type ResolveType(string name)
        {
            if (typeCache.TryGetValue(name, out var t) && t != null) return t;
            bool Match(Type x) => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract;
            t = typeof(Object).Assembly.GetTypes().FirstOrDefault(Match);
            if (t == null && !AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Game"))
                try { Assembly.Load("Game"); } catch (Exception) { }
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (t != null) break;
                if (a.IsDynamic || a == typeof(Object).Assembly) continue;
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                t = types.FirstOrDefault(Match);
            }
            return typeCache[name] = t;
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                var f = t.GetField(name, All);
                // Public fields marked NonSerialized are still set here, while Unity's serializer
                // leaves them out.
                if (f != null && !f.IsStatic && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))) return f;
            }
            return null;
        }

        static void SetMember(Component c, JsonProperty p, Ctx ctx)
        {
            string where = PathOf(c.go) + ": " + c.GetType().Name + "." + p.Name;
            var f = FindField(c.GetType(), p.Name);
            // Public settable properties are accepted too, whereas Unity's serialized data holds
            // fields only.
            var prop = f != null ? null : c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == p.Name);
            var mt = f?.FieldType ?? prop?.PropertyType ?? throw Fail(ctx, where + ": no such field or settable property");
            if (typeof(UnityEventBase).IsAssignableFrom(mt))
            {
                var evt = (UnityEventBase)(f != null ? f.GetValue(c) : prop.GetValue(c));
                if (evt == null) { evt = (UnityEventBase)Activator.CreateInstance(mt); if (f != null) f.SetValue(c, evt); else prop.SetValue(c, evt); }
                SetCalls(evt, p.Value, ctx, where);
            }
            else if (f != null) f.SetValue(c, Convert(p.Value, mt, ctx, where));
            else if (prop.SetMethod != null && prop.SetMethod.IsPublic) prop.SetValue(c, Convert(p.Value, mt, ctx, where));
            else throw Fail(ctx, where + ": property is not settable");
        }

        static void SetCalls(UnityEventBase evt, JsonElement v, Ctx ctx, string where)
        {
            evt.m_Calls.Clear();
            foreach (var item in v.EnumerateArray())
            {
                var call = new PersistentCall { targetPath = item.TryGetProperty("target", out var tp) ? tp.GetString() : "" };
                call.target = (GameObject)Ref(call.targetPath, typeof(GameObject), ctx, where);
                call.method = item.TryGetProperty("method", out var mp) ? mp.GetString() : null;
                int dot = call.method?.LastIndexOf('.') ?? -1;
                if (dot <= 0) throw Fail(ctx, where + ": persistent call needs \"method\": \"Component.method\"");
                if (item.TryGetProperty("arg", out var ap))
                {
                    call.hasArg = true;
                    call.arg = ap.ValueKind == JsonValueKind.String ? ap.GetString() : ap.ValueKind == JsonValueKind.True ? "true" : ap.ValueKind == JsonValueKind.False ? "false" : ap.GetRawText();
                }
                string typeName = call.method.Substring(0, dot), method = call.method.Substring(dot + 1);
                Type tt = typeName == "GameObject" ? typeof(GameObject) : call.target.components.Select(x => x.GetType()).FirstOrDefault(x => HasName(x, typeName));
                if (tt == null) throw Fail(ctx, where + ": persistent call target '" + call.targetPath + "' has no " + typeName);
                if (Engine.FindMethod(tt, method, 0) == null && Engine.FindMethod(tt, method, 1) == null)
                    throw Fail(ctx, where + ": " + typeName + " has no method " + method + "() or " + method + "(x)");
                evt.m_Calls.Add(call);
            }
        }

        static bool HasName(Type t, string name)
        {
            for (; t != null; t = t.BaseType) if (t.Name == name || t.FullName == name) return true;
            return false;
        }

        static object Ref(string s, Type t, Ctx ctx, string where)
        {
            GameObject g;
            if (s == null) return null;
            if (s.StartsWith("@"))
            {
                var o = Resources.Load(s.Substring(1));
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && t.IsInstanceOfType(o)) return o;
                g = o as GameObject ?? throw Fail(ctx, where + ": resource '" + s.Substring(1) + "' not found or not a prefab");
            }
            else if (s == "" || s == ".") g = ctx.root;
            else g = ctx.root.transform.Find(s)?.go ?? throw Fail(ctx, where + ": no object at path '" + s + "'");
            if (t == typeof(GameObject)) return g;
            return g.GetComponent(t) ?? throw Fail(ctx, where + ": '" + s + "' has no " + t.Name);
        }

        static float[] Floats(JsonElement v) => v.EnumerateArray().Select(x => x.GetSingle()).ToArray();

        static object Convert(JsonElement v, Type t, Ctx ctx, string where)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive)
                return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? v.GetString() : (object)v.GetDecimal(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector2)) { var f = Floats(v); return new Vector2(f[0], f[1]); }
            if (t == typeof(Vector3)) { var f = Floats(v); return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0); }
            if (t == typeof(Color)) { var f = Floats(v); return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1); }
            if (t == typeof(Sprite) && !v.GetString().StartsWith("@")) return new Sprite { name = v.GetString() };
            if (t == typeof(AudioClip) && !v.GetString().StartsWith("@")) return new AudioClip { name = v.GetString() };
            if (typeof(Object).IsAssignableFrom(t)) return Ref(v.GetString(), t, ctx, where);
            if (t.IsArray)
            {
                var items = v.EnumerateArray().Select(x => Convert(x, t.GetElementType(), ctx, where)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var x in v.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], ctx, where));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && (Cloner.IsCustomSerializable(t) || t.IsValueType))
            {
                var o = Activator.CreateInstance(t, true);
                foreach (var p in v.EnumerateObject())
                {
                    var f = FindField(t, p.Name) ?? throw Fail(ctx, where + ": " + t.Name + " has no field '" + p.Name + "'");
                    f.SetValue(o, Convert(p.Value, f.FieldType, ctx, where + "." + p.Name));
                }
                return o;
            }
            throw Fail(ctx, where + ": cannot set a value of type " + t.Name + " from " + v.GetRawText());
        }
    }
}
