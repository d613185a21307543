// Stand-in for Unity's object copying (not the real engine): Instantiate of hierarchies with reference remapping, serialization rules.
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags are what Unity's serializer reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Assembly stubs = typeof(Object).Assembly;

        /// <summary>A field Unity would serialize: public or [SerializeField], not static/readonly/[NonSerialized].</summary>
        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        /// <summary>A class Unity's serializer writes by value: [Serializable] (outside the framework), a UnityEvent, GUIStyle, RectOffset.</summary>
        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsArray && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && t.GetConstructor(Type.EmptyTypes) != null
            && ((t.Attributes & TypeAttributes.Serializable) != 0 && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly
                || typeof(Events.UnityEventBase).IsAssignableFrom(t) || t == typeof(GUIStyle) || t == typeof(RectOffset));

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>Types below the engine core bases that own copyable fields (the core bases are handled by hand).</summary>
        internal static IEnumerable<FieldInfo> OwnFields(Type t)
        {
            for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Declared)) yield return f;
        }

        internal static Object Clone(Object original, Transform parent)
        {
            if (original is Component comp)
            {
                return CloneTree(comp.gameObject, parent)[comp];
            }
            if (original is GameObject go) return CloneTree(go, parent)[go];
            return original.CloneAsset();
        }

        static Dictionary<Object, Object> CloneTree(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.hold++;
            try
            {
                root = CopyObject(original, map);
                root.name = original.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
                if (parent != null) root.tr.SetParent(parent, false);
                else root.tr.local_pos = original.tr.position;
            }
            finally { Engine.hold--; }
            if (Engine.hold == 0) Engine.Refresh(root, true);
            return map;
        }

        static GameObject CopyObject(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst.active_self = src.active_self;
            map[src] = dst;
            foreach (var c in src.comps)
            {
                if (c is Transform t)
                {
                    var nt = t is RectTransform ? dst.tr.ReplaceWithRect() : dst.tr;
                    if (nt is RectTransform drt) drt.sizeDelta = ((RectTransform)t).sizeDelta;
                    nt.local_pos = t.local_pos; nt.local_euler = t.local_euler; nt.local_scale = t.local_scale;
                    map[t] = nt;
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                if (nc is Behaviour nb) nb.enabled = ((Behaviour)c).enabled;
                dst.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in src.tr.children)
            {
                var copy = CopyObject(ch.gameObject, map);
                copy.tr.parent_tr = dst.tr;
                dst.tr.children.Add(copy.tr);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in OwnFields(src.GetType()))
            {
                if (f.IsStatic || f.IsInitOnly || ((f.Attributes & FieldAttributes.NotSerialized) != 0 && f.DeclaringType.Assembly == stubs)) continue;
                var v = f.GetValue(src);
                // Fields Unity would not serialize are still carried over here, by reference and
                // remapped into the copy. Unity's Instantiate does not copy them, so in Unity they
                // keep the values the new object was constructed with.
                f.SetValue(dst, IsSerialized(f) ? Copy(v, map, 0) : Remap(v, map));
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map) =>
            v is Object o && map.TryGetValue(o, out var m) ? m : v;

        /// <summary>Serialized value copy: arrays, lists and serializable classes are copied, engine references remapped.</summary>
        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object) return Remap(v, map);
            if (depth > 7) return v;
            var t = v.GetType();
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (IsList(t))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (!IsSerializableClass(t)) return v;
            var n = Activator.CreateInstance(t);   // fields Unity would not serialize keep their constructed values
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(Declared))
                    if (IsSerialized(f)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
            return n;
        }
    }
}
