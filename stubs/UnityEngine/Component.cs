// Stand-in for Unity's Component and Behaviour (not the real engine): owner object, lookups, enabled flag.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;

        public bool enabled
        {
            get => is_enabled;
            set
            {
                if (is_enabled == value) return;
                is_enabled = value;
                if (this is MonoBehaviour mb && go != null) Engine.RefreshBehaviour(mb);
            }
        }
    }
}
