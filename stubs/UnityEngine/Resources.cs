// Stand-in for UnityEngine.Resources: loads from the folder Engine.ResourcesRoot (Unity's Assets/Resources), paths
// matched without regard to case. <path>.prefab.json: a prefab (GameObject, or a component of its root);
// <path>.asset.json: a ScriptableObject; any other <path>.<ext>: a TextAsset; Sprite, Texture, AudioClip, Font,
// Material: a blank placeholder (the art is missing). Nothing found: null, as in Unity. Loaded assets are kept.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> sCache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Nothing to free here: done at once.
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true, progress = 1f };

        // Forgets the asset: the next Load reads it again.
        public static void UnloadAsset(Object assetToUnload)
        {
            // This drops a prefab GameObject or component from the cache like any other asset,
            // whereas Unity's UnloadAsset refuses GameObjects and Components.
            foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(sCache))
                if (ReferenceEquals(p.Value, assetToUnload)) sCache.Remove(p.Key);
        }

        internal static void ClearCache() => sCache.Clear();

        public static Object Load(string path, Type type)
        {
            bool any = type == typeof(Object);
            string name = Path.GetFileName(path.TrimEnd('/'));
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = (GameObject)Cached("prefab:" + path, () =>
                {
                    string file = FindFile(path, ".prefab.json");
                    return file == null ? null : Prefabs.Build(path, File.ReadAllText(file));
                });
                if (prefab != null) return any || type == typeof(GameObject) ? prefab : prefab.GetComponent(type);
            }
            // Only a concrete ScriptableObject type reaches a .asset.json, so Load(path) or
            // Load<ScriptableObject> gives null here where Unity returns the asset. Each type
            // asked for also caches its own instance, while Unity keeps one object per path.
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(ScriptableObject))
                return Cached("asset:" + type.FullName + ":" + path, () =>
                {
                    string file = FindFile(path, ".asset.json");
                    if (file == null) return null;
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    so.name = name;
                    return so;
                });
            if (any || type == typeof(TextAsset))
            {
                Object text = Cached("text:" + path, () =>
                {
                    string file = FindFile(path, null);
                    return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
                });
                if (text != null || !any) return text;
            }
            // No file is looked for here, so any path, even a misspelt one, yields a placeholder
            // where Unity would return null.
            if (!any && type.Assembly == Serialization.Stubs && !type.IsAbstract && typeof(Object).IsAssignableFrom(type)
                && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset)
                && !typeof(ScriptableObject).IsAssignableFrom(type))
                return Cached("art:" + type.FullName + ":" + path, () =>
                {
                    Object art = (Object)Serialization.New(type);
                    art.name = name;
                    return art;
                });
            return null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            if (sCache.TryGetValue(key, out Object hit) && hit) return hit;
            Object made = make();
            if (made != null) sCache[key] = made;
            return made;
        }

        // The file for path + suffix; with no suffix, a file named path + "." + any extension except the manifests'.
        static string FindFile(string path, string suffix)
        {
            string dir = Engine.ResourcesRoot;
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            for (int i = 0; i < parts.Length - 1 && dir != null; i++) dir = Match(dir, parts[i], true);
            if (dir == null || !Directory.Exists(dir)) return null;
            string last = parts[parts.Length - 1];
            if (suffix != null) return Match(dir, last + suffix, false);
            string found = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                string n = Path.GetFileName(f);
                if (!string.Equals(Path.GetFileNameWithoutExtension(n), last, StringComparison.OrdinalIgnoreCase)
                    || n.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                if (Path.GetFileNameWithoutExtension(n) == last) return f;
                found ??= f;
            }
            return found;
        }

        // An entry of dir by name, the exact case first.
        static string Match(string dir, string name, bool directory)
        {
            if (!Directory.Exists(dir)) return null;
            string exact = Path.Combine(dir, name);
            if (directory ? Directory.Exists(exact) : File.Exists(exact)) return exact;
            foreach (string e in directory ? Directory.GetDirectories(dir) : Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            return null;
        }
    }
}
