// Stand-in for Unity's GameObject (not the real engine): hierarchy, components, activation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool active_self = true, keep, asset;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public bool activeSelf => active_self;
        public bool activeInHierarchy =>
            !dying && !destroyed && active_self && (tr.parent_tr == null ? !asset : tr.parent_tr.gameObject.activeInHierarchy);
        public Transform transform => tr;
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            active_self = value;
            Engine.Refresh(this, true);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            if (c is Transform t) { if (tr == null) { tr = t; comps.Insert(0, t); } }
            else comps.Add(c);
            if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            Engine.collected?.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || (type == typeof(RectTransform) && tr is RectTransform)) return tr;
            if (type == typeof(RectTransform)) return tr.ReplaceWithRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Engine.RefreshBehaviour(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var ch in tr.children)
            {
                var found = ch.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (var t = tr; t != null; t = t.parent_tr)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
    }
}
