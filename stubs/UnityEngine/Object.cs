// Stand-in for Unity's Object (not the real engine): identity, destroy, instantiate, null-on-destroy semantics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int next_id;
        int id = ++next_id;
        string obj_name = "";
        internal bool destroyed, dying;

        public virtual string name { get => obj_name; set => obj_name = value; }

        public static void Destroy(Object obj)
        {
            if (obj is null) return;
            // Outside a frame, where defer is 0, the object is destroyed at once, whereas Unity
            // always delays Destroy until after the current Update loop.
            if (Engine.defer > 0) Engine.pending_destroy.Add(obj); else DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj) { if (!(obj is null)) DestroyNow(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed || obj.dying) return;
            if (obj is GameObject go) Engine.DestroyGameObject(go);
            else if (obj is Component c) Engine.DestroyComponent(c);
            else obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of target's hierarchy, with no warning, whereas Unity logs a warning
            // when target is not a root object.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent);

        internal Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++next_id;
            copy.obj_name = obj_name + "(Clone)";
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.comps) if (c is T t) return t;
            }
            return null;
        }

        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            var found = new List<Object>();
            foreach (var go in Engine.objects)
            {
                if (go.destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                foreach (var c in go.comps) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null, bn = b is null;
            if (an && bn) return true;
            if (bn) return a.destroyed;
            if (an) return b.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }
}
