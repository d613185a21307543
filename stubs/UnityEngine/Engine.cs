// Stand-in for Unity's player loop (not the real engine): the driver API, frames, lifecycle calls, coroutine scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public static event Action<string> Log;
        public static event Action<string, string> TextChanged;
        public static event Action<string> UrlOpened;
        public static bool QuitRequested;
        public static int ExceptionCount;
        public static string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<InvokeCall> invokes = new List<InvokeCall>();
        internal static List<Object> pending_destroy = new List<Object>();
        internal static List<Component> collected;   // components made while a scene builds
        internal static int defer, hold;
        internal static bool in_frame;

        internal class InvokeCall { public MonoBehaviour owner; public MethodInfo method; public float due; }

        internal class Hooks { public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy; }
        static readonly Dictionary<Type, Hooks> hook_cache = new Dictionary<Type, Hooks>();

        public static void ReportText(string objName, string text) => TextChanged?.Invoke(objName, text);
        internal static void RaiseLog(string line) => Log?.Invoke(line);
        internal static void RaiseUrl(string url) => UrlOpened?.Invoke(url);

        public static void Step(float dt)
        {
            in_frame = true;
            defer++;
            try
            {
                // One Step is one frame with no FixedUpdate, physics or rendering stage, so a
                // script's FixedUpdate is never called here, unlike in Unity.
                Time.Advance(dt);
                foreach (var inv in invokes.OrderBy(i => i.due).ToArray())
                    if (inv.due <= Time.time && invokes.Remove(inv) && !inv.owner.destroyed) Call(inv.owner, inv.method);
                var snap = behaviours.ToArray();
                foreach (var mb in snap)
                    if (Live(mb) && !mb.started) { mb.started = true; Call(mb, HooksOf(mb).Start); }
                foreach (var mb in snap) if (HooksOf(mb).Update != null && Live(mb) && mb.started) Call(mb, mb.hooks.Update);
                foreach (var co in coroutines.ToArray())
                    if (!co.done && co.yield_frame != Time.frameCount && Ready(co)) Advance(co);
                foreach (var mb in snap) if (HooksOf(mb).LateUpdate != null && Live(mb) && mb.started) Call(mb, mb.hooks.LateUpdate);
                GUIInput.BeginPass();
                // OnGUI is called once per frame here, while Unity calls it several times a frame,
                // once for each GUI event such as Layout and Repaint.
                foreach (var mb in snap)
                    if (HooksOf(mb).OnGUI != null && Live(mb) && mb.started) { GUIInput.BeginCall(); Call(mb, mb.hooks.OnGUI); }
                GUIInput.EndPass();
                FlushDestroys();
            }
            finally { in_frame = false; defer--; }
            SceneManagement.SceneManager.RunPending();
            Compact();
            PlayerPrefs.FlushIfDirty();
        }

        public static void RunFor(float seconds)
        {
            var clock = Stopwatch.StartNew();
            double prev = 0;
            while (prev < seconds)
            {
                double next = Math.Min(prev + 1.0 / 30, seconds);
                int ms = (int)Math.Ceiling((next - clock.Elapsed.TotalSeconds) * 1000);
                if (ms > 0) Thread.Sleep(ms);
                double now = clock.Elapsed.TotalSeconds;
                Step((float)(now - prev));
                prev = now;
            }
        }

        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            foreach (var go in Resources.prefabs.Values) { go.destroyed = true; foreach (var c in go.comps) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pending_destroy.Clear();
            Resources.prefabs.Clear(); Resources.blanks.Clear();
            SceneManagement.SceneManager.pending = null;
            collected = null; defer = 0; hold = 0; in_frame = false;
            Time.ResetClock();
            ExceptionCount = 0; QuitRequested = false;
            GUIInput.Clear();
        }

        /// <summary>The application ends: OnApplicationQuit on every behaviour not destroyed, as Unity sends it.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent here, whereas Unity goes on to disable and destroy
            // the objects as the application shuts down, with their OnDisable and OnDestroy.
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed) Call(mb, FindMethod(mb.GetType(), "OnApplicationQuit"));
        }

        // ---- lifecycle ----

        static bool Live(MonoBehaviour mb) => mb.enabled_state && !mb.destroyed;

        internal static Hooks HooksOf(MonoBehaviour mb)
        {
            if (mb.hooks != null) return mb.hooks;
            var t = mb.GetType();
            if (!hook_cache.TryGetValue(t, out var h))
                hook_cache[t] = h = new Hooks
                {
                    Awake = FindHook(t, "Awake"), OnEnable = FindHook(t, "OnEnable"), Start = FindHook(t, "Start"),
                    Update = FindHook(t, "Update"), LateUpdate = FindHook(t, "LateUpdate"), OnGUI = FindHook(t, "OnGUI"),
                    OnDisable = FindHook(t, "OnDisable"), OnDestroy = FindHook(t, "OnDestroy"),
                };
            return mb.hooks = h;
        }

        static MethodInfo FindHook(Type t, string name) => t == typeof(MonoBehaviour) || !typeof(MonoBehaviour).IsAssignableFrom(t) ? null : FindMethod(t, name);

        /// <summary>Most-derived parameterless instance method of that name, any access.</summary>
        internal static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Call(MonoBehaviour target, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                // Any hook whose method returns an IEnumerator runs as a coroutine here, Update
                // included, whereas Unity allows this for Start but reports an error for Update.
                if (m.Invoke(target, null) is IEnumerator e && target.go != null && target.go.activeInHierarchy) target.StartCoroutine(e);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); }
        }

        internal static void Report(Exception e)
        {
            ExceptionCount++;
            Debug.LogException(e);
        }

        /// <summary>Brings every component of go (and its subtree) in line with its active/enabled state.</summary>
        internal static void Refresh(GameObject go, bool recurse)
        {
            if (go.destroyed) return;
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour mb) RefreshBehaviour(mb);
            if (recurse) foreach (var ch in go.tr.children.ToArray()) Refresh(ch.gameObject, true);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            bool active = !mb.dying && mb.go.activeInHierarchy;
            if (active && !mb.awoken && hold == 0) { mb.awoken = true; Call(mb, HooksOf(mb).Awake); }
            bool on = !mb.dying && !mb.destroyed && mb.go.activeInHierarchy && mb.enabled && mb.awoken;
            if (on && !mb.enabled_state && hold == 0) { mb.enabled_state = true; Call(mb, HooksOf(mb).OnEnable); }
            else if (!on && mb.enabled_state) { mb.enabled_state = false; Call(mb, HooksOf(mb).OnDisable); }
            if (!mb.go.activeInHierarchy || mb.dying) foreach (var co in mb.routines.ToArray()) Finish(co);
        }

        // ---- coroutines ----

        internal static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        foreach (var waiter in coroutines.ToArray()) if (!waiter.done && waiter.wait == co) Advance(waiter);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is Coroutine sub && sub.done) continue;
                co.wait = y;
                co.yield_frame = Time.frameCount;
                if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Finish(Coroutine co)
        {
            co.done = true;
            co.owner.routines.Remove(co);
        }

        // ---- destruction ----

        internal static void DestroyGameObject(GameObject go)
        {
            var all = new List<GameObject>();
            void Walk(GameObject g) { all.Add(g); foreach (var ch in g.tr.children) Walk(ch.gameObject); }
            Walk(go);
            go.dying = true;
            Refresh(go, true);
            foreach (var g in all)
                foreach (var c in g.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, HooksOf(mb).OnDestroy);
            go.tr.parent_tr?.children.Remove(go.tr);
            foreach (var g in all)
            {
                g.destroyed = true;
                foreach (var c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) invokes.RemoveAll(i => i.owner == mb); }
            }
        }

        internal static void DestroyComponent(Component c)
        {
            // Destroying a Transform silently does nothing here, whereas Unity refuses it too but
            // logs an error.
            if (c is Transform) return;
            if (c is MonoBehaviour mb)
            {
                mb.dying = true;
                RefreshBehaviour(mb);
                if (mb.awoken) Call(mb, HooksOf(mb).OnDestroy);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.go?.comps.Remove(c);
            c.destroyed = true;
        }

        internal static void FlushDestroys()
        {
            while (pending_destroy.Count > 0)
            {
                var batch = pending_destroy.ToArray();
                pending_destroy.Clear();
                foreach (var o in batch) Object.DestroyNow(o);
            }
        }

        internal static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }
    }
}
