// Stand-in for UnityEngine.Resources and TextAsset: views from <ResourcesFolder>/<path>.prefab, text assets, blank art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes = new byte[0];
        string m_text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_text = text ?? ""; m_bytes = System.Text.Encoding.UTF8.GetBytes(m_text); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; m_text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); }
        public string text { get { return m_text; } }
        public byte[] bytes { get { return m_bytes; } }
        public override string ToString() { return m_text; }
    }

    // Load(path[, type]):
    //  - GameObject / a Component type / Object: the view <path>.prefab (see ViewLoader), built once and cached as an
    //    asset (not a scene object); a Component type returns that component of the view's root.
    //  - TextAsset / Object with no view: <path>.txt, .json, .xml or .bytes (also .html, .csv) as a TextAsset.
    //  - any other Object type (Sprite, Texture2D, AudioClip, Material...): a blank placeholder named after the path.
    //  - null when nothing is there.
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] textExts = { ".txt", ".json", ".xml", ".bytes", ".html", ".htm", ".csv", ".yaml" };
        internal static void ClearCache() { cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            bool wantsView = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantsView)
            {
                GameObject root = LoadView(path);
                if (root != null)
                {
                    if (type == typeof(Object) || type == typeof(GameObject)) return root;
                    return root.GetComponent(type);
                }
                if (type != typeof(Object)) return null;
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string key = "text|" + path;
                if (cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
                foreach (string ext in textExts)
                {
                    string file = FindFile(path + ext);
                    if (file == null) continue;
                    TextAsset ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                    cache[key] = ta;
                    return ta;
                }
                return null;
            }
            // When no file exists for the path, Unity returns null for such a type, but this stub
            // still builds a blank instance of it and caches it under the type and path.
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
            {
                string key = type.FullName + "|" + path;
                if (cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return cached;
                Object o = (Object)Activator.CreateInstance(type);
                o.name = Path.GetFileName(path);
                cache[key] = o;
                return o;
            }
            return null;
        }
        /// <summary>
        /// Unlike Unity, which unloads unreferenced assets in the background, this stub unloads
        /// nothing and hands back an operation that is already finished.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.m_done = true; return op; }

        internal static GameObject LoadView(string path)
        {
            string key = "view|" + path;
            if (cache.TryGetValue(key, out Object cached) && Object.Alive(cached)) return (GameObject)cached;
            string file = FindFile(path + ".prefab");
            if (file == null) return null;
            GameObject root = ViewLoader.Build(File.ReadAllText(file), path);
            if (root != null) cache[key] = root;
            return root;
        }

        // exact path first, then a case-insensitive match along the path
        static string FindFile(string relative)
        {
            string full = Path.Combine(EngineLoop.ResourcesFolder, relative);
            if (File.Exists(full)) return full;
            string dir = EngineLoop.ResourcesFolder;
            string[] parts = relative.Split('/');
            for (int i = 0; i < parts.Length; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = null;
                IEnumerable<string> entries = i == parts.Length - 1 ? Directory.EnumerateFiles(dir) : Directory.EnumerateDirectories(dir);
                foreach (string e in entries) if (string.Equals(Path.GetFileName(e), parts[i], StringComparison.OrdinalIgnoreCase)) { next = e; break; }
                if (next == null) return null;
                dir = next;
            }
            return dir;
        }
    }
}
