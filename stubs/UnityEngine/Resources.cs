// Stand-in for Unity's Resources and TextAsset (not the real engine): data files from Engine.ResourcesDir, registered prefabs, blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();

        /// <summary>Stand-in only: makes prefab loadable at path. It leaves the live scene (no lifecycle) and is copied by Instantiate.</summary>
        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefabs.TryGetValue(path, out var old) && old != prefab) Object.DestroyImmediate(old);
            prefab.transform.SetParent(null, false);
            prefab.asset = true;
            Engine.Refresh(prefab, true);
            prefabs[path] = prefab;
        }

        // Untyped loads: a blank art file shipped under Resources gives the asset type that Unity would import it as.
        static readonly Dictionary<string, Type> art_types = new Dictionary<string, Type>
        { { ".wav", typeof(AudioClip) } };

        public static Object Load(string path)
        {
            foreach (var art in art_types)
                if (File.Exists(Path.Combine(Engine.ResourcesDir, path + art.Key))) return Blank(path, art.Value);
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            var type = typeof(T);
            if (type.IsAssignableFrom(typeof(TextAsset)))
                foreach (var ext in new[] { ".txt", ".csv", ".json" })
                {
                    var file = Path.Combine(Engine.ResourcesDir, path + ext);
                    if (File.Exists(file)) return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
            if (prefabs.TryGetValue(path, out var prefab))
            {
                if (prefab is T t) return t;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent<T>();
            }
            if (type == typeof(TextAsset) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
            return (T)Blank(path, type);
        }

        static Object Blank(string path, Type type)
        {
            if (!blanks.TryGetValue((path, type), out var blank) || blank.destroyed)
            {
                blank = (Object)Activator.CreateInstance(type, true);
                blank.name = Path.GetFileName(path);
                blanks[(path, type)] = blank;
            }
            return blank;
        }
    }
}
