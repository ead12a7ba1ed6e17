// Stand-in for the Unity engine API: the scene, messages, coroutines, invokes and the frame loop (internal).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>The one scene and its frame loop; driven by EngineHost.Host.</summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        static readonly List<Object> pending = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MainThreadContext sync = new MainThreadContext();

        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public double due; public float rate; public bool dead; }

        internal static void AddRoot(GameObject g) { sync.Install(); if (!roots.Contains(g)) roots.Add(g); }
        internal static void RemoveRoot(GameObject g) => roots.Remove(g);
        internal static void Register(Component c) => comps.Add(c);

        internal static List<GameObject> AllSceneObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) Walk(r, list);
            return list;
        }
        internal static void Walk(GameObject g, List<GameObject> list)
        {
            if (g.destroyed) return;
            list.Add(g);
            foreach (var t in g.transform.children) Walk(t.go, list);
        }

        // ---- activity ----
        internal static void Refresh(GameObject g)
        {
            foreach (var c in g.components.ToArray()) UpdateState(c);
            foreach (var t in g.transform.children.ToArray()) Refresh(t.go);
        }

        internal static void UpdateState(Component c)
        {
            if (c.destroyed || c.go == null || !c.go.inScene || c.go.destroyed) return;
            bool act = c.go.activeInHierarchy;
            if (act && !c.awoken)
            {
                c.awoken = true;
                Message(c, "Awake");
                if (c.destroyed) return;
                act = c.go.activeInHierarchy;
            }
            bool want = act && c.EnabledFlag;
            if (want && !c.live) { c.live = true; c.OnLive(true); Message(c, "OnEnable"); }
            else if (!want && c.live)
            {
                c.live = false; c.OnLive(false); Message(c, "OnDisable");
                if (!act) StopAll(c);
            }
        }

        static void StopAll(Component c)
        {
            if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
        }

        // ---- destruction ----
        internal static void Destroy(Object o)
        {
            if (o == null) return;
            if (o is GameObject || o is Component)
            {
                if (!o.pendingDestroy) { o.pendingDestroy = true; pending.Add(o); }
            }
            else o.destroyed = true;
        }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed || o.dying) return;
            o.dying = true;
            // A Transform passed here destroys its whole GameObject, unlike Unity, which refuses
            // to destroy a Transform component.
            if (o is GameObject g) DestroyTree(g);
            else if (o is Transform t) { o.dying = false; DestroyNow(t.go); }
            else if (o is Component c)
            {
                if (c.live) { c.live = false; c.OnLive(false); Message(c, "OnDisable"); }
                if (c.awoken) Message(c, "OnDestroy");
                c.destroyed = true;
                StopAll(c);
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            var all = new List<GameObject>();
            Walk(g, all);
            foreach (var x in all) x.dying = true;
            foreach (var x in all)
                foreach (var c in x.components.ToArray())
                    if (c.live && !c.destroyed) { c.live = false; c.OnLive(false); Message(c, "OnDisable"); }
            foreach (var x in all)
                foreach (var c in x.components.ToArray())
                    if (c.awoken && !c.destroyed) Message(c, "OnDestroy");
            foreach (var x in all)
            {
                foreach (var c in x.components) { c.destroyed = true; StopAll(c); }
                x.destroyed = true;
            }
            var p = g.transform.m_Parent;
            if (p != null) p.children.Remove(g.transform);
            else RemoveRoot(g);
        }

        static void FlushDestroys()
        {
            while (pending.Count > 0)
            {
                var list = pending.ToArray();
                pending.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            comps.RemoveAll(c => c.destroyed);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var bt = t; bt != null && m == null; bt = bt.BaseType)
                m = bt.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                      .FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length == argc);
            methodCache[key] = m;
            return m;
        }

        internal static void Message(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            var m = FindMethod(c.GetType(), name, 0);
            if (m != null) Call(c, m, null, name);
        }

        internal static object Call(object target, MethodInfo m, object[] args, string where)
        {
            try
            {
                var r = m.Invoke(target, args);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e, null);
                return r;
            }
            catch (TargetInvocationException e) { Error(e.InnerException ?? e, target, where); }
            catch (Exception e) { Error(e, target, where); }
            return null;
        }

        /// <summary>
        /// A name that no component handles is ignored without any message, unlike Unity's default,
        /// which logs that SendMessage has no receiver.
        /// </summary>
        internal static void SendMessage(GameObject g, string name, object value, bool hasValue)
        {
            foreach (var c in g.components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var m = hasValue ? FindMethod(c.GetType(), name, 1) : null;
                if (m != null) Call(c, m, new[] { ConvertArg(value, m.GetParameters()[0].ParameterType) }, name);
                else if ((m = FindMethod(c.GetType(), name, 0)) != null) Call(c, m, null, name);
            }
        }

        internal static object ConvertArg(object value, Type t)
        {
            if (value == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsInstanceOfType(value)) return value;
            if (t.IsEnum) return value is string s ? Enum.Parse(t, s, true) : Enum.ToObject(t, value);
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        internal static void Error(Exception e, object target, string where)
        {
            string who = target is Component c && c.go != null ? c.GetType().Name + " on '" + c.go.name + "'" : target?.GetType().Name;
            string msg = e.GetType().Name + ": " + e.Message + " (in " + where + (who != null ? ", " + who : "") + ")\n" + e.StackTrace;
            Debug.LogError(msg);
            lock (EngineHost.Host.Errors) EngineHost.Host.Errors.Add(msg);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (mb.destroyed || mb.go == null || !mb.go.inScene || !mb.go.activeInHierarchy)
            {
                Error(new InvalidOperationException("Coroutine couldn't be started because the game object '" + mb.go?.name + "' is inactive!"), mb, "StartCoroutine");
                return null;
            }
            var co = new Coroutine { owner = mb, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.stack.Count == 0) { co.done = true; break; }
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Error(e, co.owner, "coroutine " + (co.name ?? top.GetType().Name)); break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.waitUntil = Time.t + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.waitFrame) return false;
            if (co.wait is WaitForSeconds) return Time.t + 1e-6 >= co.waitUntil;
            if (co.wait is Coroutine other) return other.done;
            return true;
        }

        internal static void StopCoroutines(MonoBehaviour mb, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb && (name == null || co.name == name)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float rate)
        {
            if (mb.destroyed) return;
            invokes.Add(new InvokeEntry { owner = mb, name = name, due = Time.t + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in invokes) if (e.owner == (object)mb && (name == null || e.name == name)) e.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            invokes.Any(e => !e.dead && e.owner == (object)mb && (name == null || e.name == name));

        static void RunInvokes()
        {
            foreach (var e in invokes.ToArray())
            {
                if (e.dead) continue;
                if (e.owner.destroyed || !e.owner.go.activeInHierarchy) { e.dead = true; continue; }
                if (Time.t + 1e-6 < e.due) continue;
                if (e.rate > 0) e.due += e.rate; else e.dead = true;
                var m = FindMethod(e.owner.GetType(), e.name, 0);
                if (m == null) Error(new MissingMethodException(e.owner.GetType().Name, e.name), e.owner, "Invoke");
                else Call(e.owner, m, null, "Invoke " + e.name);
            }
            invokes.RemoveAll(e => e.dead);
        }

        // ---- frame ----
        internal static void Step(float dt)
        {
            sync.Install();
            Time.Advance(dt);
            sync.Pump();
            foreach (var c in comps.ToArray())
                if (c.live && !c.started && !c.destroyed && c is MonoBehaviour) { c.started = true; Message(c, "Start"); }
            // Each phase runs exactly once per Step whatever dt is, so FixedUpdate is never
            // repeated or skipped according to fixedDeltaTime as it is in Unity.
            Phase("FixedUpdate");
            Phase("Update");
            RunInvokes();
            RunCoroutines();
            foreach (var c in comps.ToArray()) if (c is Animator a && a.live && !a.destroyed) a.Tick();
            Phase("LateUpdate");
            FlushDestroys();
        }

        static void Phase(string name)
        {
            foreach (var c in comps.ToArray())
                if (c.live && c.started && !c.destroyed) Message(c, name);
        }

        internal static void Pause(bool paused)
        {
            foreach (var c in comps.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour)) continue;
                var m = FindMethod(c.GetType(), "OnApplicationPause", 1);
                if (m != null) Call(c, m, new object[] { paused }, "OnApplicationPause");
            }
        }

        internal static void Reset()
        {
            foreach (var r in roots.ToArray()) DestroyNow(r);
            roots.Clear(); comps.Clear(); pending.Clear(); coroutines.Clear(); invokes.Clear();
            Time.Reset();
            Resources.ClearCache();
            sync = new MainThreadContext();
            sync.Install();
        }
    }

    /// <summary>Main-thread SynchronizationContext; posted work runs at the start of each frame.</summary>
    internal sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object, ManualResetEventSlim)> queue = new ConcurrentQueue<(SendOrPostCallback, object, ManualResetEventSlim)>();
        Thread mainThread;

        internal void Install()
        {
            if (Current != this) SetSynchronizationContext(this);
            mainThread = Thread.CurrentThread;
        }
        public override SynchronizationContext CreateCopy() => this;
        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state, null));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == mainThread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            queue.Enqueue((d, state, done));
            done.Wait();
        }
        internal void Pump()
        {
            for (int n = queue.Count; n > 0 && queue.TryDequeue(out var item); n--)
            {
                try { item.Item1(item.Item2); }
                catch (Exception e) { Engine.Error(e, null, "posted callback"); }
                finally { item.Item3?.Set(); }
            }
        }
    }
}
