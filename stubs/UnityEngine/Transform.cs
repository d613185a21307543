// Stand-in for Unity's Transform and RectTransform (not the real engine): parent/children, positions without rotation math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parent_tr;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 local_pos, local_euler, local_scale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parent_tr; set => SetParent(value, true); }
        public Transform root => parent_tr == null ? this : parent_tr.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (var t = p; t != null; t = t.parent_tr) if (t == this) return;
            Vector3 world = position, euler = eulerAngles;
            parent_tr?.children.Remove(this);
            parent_tr = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = world; eulerAngles = euler; }
            Engine.Refresh(gameObject, true);
        }

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                cur = cur.children.Find(c => c.gameObject.name == part);
                if (cur == null) return null;
            }
            return cur;
        }

        public Vector3 localPosition { get => local_pos; set => local_pos = value; }
        public Vector3 position
        {
            // The world position only adds up the parents' local positions and ignores their
            // rotation and scale. Unity maps the position through each parent's full transform.
            get => parent_tr == null ? local_pos : parent_tr.position + local_pos;
            set => local_pos = parent_tr == null ? value : value - parent_tr.position;
        }
        public Vector3 localScale { get => local_scale; set => local_scale = value; }
        internal Vector3 lossyScale
        {
            get
            {
                var s = local_scale;
                for (var t = parent_tr; t != null; t = t.parent_tr) s = new Vector3(s.x * t.local_scale.x, s.y * t.local_scale.y, s.z * t.local_scale.z);
                return s;
            }
        }
        public Vector3 localEulerAngles { get => local_euler; set => local_euler = Normalize(value); }
        public Vector3 eulerAngles
        {
            get => parent_tr == null ? local_euler : Normalize(parent_tr.eulerAngles + local_euler);
            set => localEulerAngles = parent_tr == null ? value : value - parent_tr.eulerAngles;
        }
        /// <summary>Euler angles (degrees) wrapped into [0, 360); no rotation math is done with them.</summary>
        static Vector3 Normalize(Vector3 v) => new Vector3(Wrap(v.x), Wrap(v.y), Wrap(v.z));
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        internal RectTransform ReplaceWithRect()
        {
            var rt = new RectTransform { parent_tr = parent_tr, children = children, local_pos = local_pos, local_euler = local_euler, local_scale = local_scale };
            if (parent_tr != null) parent_tr.children[parent_tr.children.IndexOf(this)] = rt;
            foreach (var c in children) c.parent_tr = rt;
            var owner = gameObject;
            owner.comps.Remove(this);
            owner.tr = null;
            owner.Attach(rt);
            destroyed = true;
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; }
        public Vector2 anchoredPosition
        {
            get => new Vector2(local_pos.x, local_pos.y);
            set => local_pos = new Vector3(value.x, value.y, local_pos.z);
        }
        /// <summary>
        /// The rect is always centered, as for a middle pivot, and takes its size from sizeDelta
        /// alone. Unity also uses the pivot and, with stretched anchors, the parent's size.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
