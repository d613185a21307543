// Stand-in for Unity's SceneManager (not the real engine): scenes are build actions; loading unloads, builds, blanks missing references, wakes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;
        static bool loading;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name)
        {
            pending = name;
            // Outside a frame, the load finishes here before LoadScene returns. Unity finishes a
            // LoadScene only at the next frame.
            if (!Engine.in_frame && !loading) RunPending();
        }

        internal static void RunPending()
        {
            while (pending != null)
            {
                var name = pending;
                pending = null;
                Load(name);
            }
        }

        static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            loading = true;
            Engine.defer++;
            try
            {
                foreach (var go in Engine.objects.ToArray())
                    if (!go.destroyed && go.tr.parent_tr == null && !go.keep && !go.asset) Object.DestroyNow(go);
                Engine.FlushDestroys();
                Engine.Compact();
                var made = Engine.collected = new List<Component>();
                Engine.hold++;
                try
                {
                    build();
                    foreach (var c in made.ToArray()) Blanks.Fill(c);
                }
                finally { Engine.hold--; Engine.collected = null; }
                foreach (var go in made.Select(c => c.gameObject).Distinct().ToArray()) Engine.Refresh(go, false);
                Engine.FlushDestroys();
            }
            finally { loading = false; Engine.defer--; }
            Engine.Compact();
        }
    }
}

namespace UnityEngine
{
    /// <summary>Gives a loaded scene's unset engine references a blank object, as a scene file would hold one.</summary>
    internal static class Blanks
    {
        static readonly Assembly stubs = typeof(Object).Assembly;

        internal static void Fill(Component c)
        {
            foreach (var f in Cloner.OwnFields(c.GetType()))
                if (f.DeclaringType.Assembly != stubs) FillField(c, f, 0);
        }

        static void FillField(object owner, FieldInfo f, int depth)
        {
            if (!Cloner.IsSerialized(f)) return;
            var v = f.GetValue(owner);
            if (v == null) f.SetValue(owner, Make(f.FieldType, f.Name, depth));
            else if (v is Array a && !a.GetType().GetElementType().IsValueType)
            {
                for (int i = 0; i < a.Length; i++)
                    if (a.GetValue(i) == null) a.SetValue(Make(a.GetType().GetElementType(), f.Name, depth), i);
            }
            else if (!(v is Object) && Cloner.IsSerializableClass(v.GetType())) FillObject(v, depth + 1);
        }

        static void FillObject(object o, int depth)
        {
            if (depth > 7) return;
            for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    FillField(o, f, depth);
        }

        /// <summary>
        /// This stub gives an unset engine reference a new inactive GameObject, a component on a
        /// new GameObject, or a fresh named asset. Unity leaves an unassigned reference in a loaded
        /// scene null.
        /// </summary>
        static object Make(Type t, string name, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (Cloner.IsList(t)) return Activator.CreateInstance(t);
            if (t.Assembly == stubs && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Object)
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour))
            {
                if (t == typeof(GameObject)) { var g = new GameObject(name); g.SetActive(false); return g; }
                if (typeof(Component).IsAssignableFrom(t)) return new GameObject(name).AddComponent(t);
                var asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            if (Cloner.IsSerializableClass(t) && depth < 8)
            {
                var o = Activator.CreateInstance(t);
                FillObject(o, depth + 1);
                return o;
            }
            return null;
        }
    }
}
