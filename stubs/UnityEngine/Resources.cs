// Stand-in for the Unity engine (UnityEngine): Resources. Settings assets are JSON files; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        // Folder of the assets: a ScriptableObject at "a/B" is read from "<RootPath>/a/B.json".
        public static string RootPath { get; set; }
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string key = path + "|" + systemTypeInstance.FullName;
            Object asset;
            if (!cache.TryGetValue(key, out asset) || !asset)
            {
                asset = Make(path, systemTypeInstance);
                cache[key] = asset;
            }
            return asset;
        }

        private static string FileOf(string path, string ext)
        {
            string f = RootPath == null ? null : Path.Combine(RootPath, path + ext);
            return f != null && File.Exists(f) ? f : null;
        }

        private static Object Make(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                asset = ScriptableObject.CreateInstance(type);
                string f = FileOf(path, ".json");
                if (f != null)
                {
                    JsonConvert.PopulateObject(File.ReadAllText(f), asset);
                }
            }
            else if (type == typeof(TextAsset))
            {
                string f = FileOf(path, ".txt") ?? FileOf(path, ".json") ?? FileOf(path, ".bytes");
                if (f == null)
                {
                    return null;
                }
                asset = new TextAsset(File.ReadAllBytes(f));
            }
            else if (type.IsAbstract || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = new GameObject(name, false);
                g.placeholder = true;
                asset = type.IsAbstract || type == typeof(GameObject) || type == typeof(Object) ? (Object)g : g.GetComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = name;
            return asset;
        }

        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { this.m_bytes = bytes; }
        public byte[] bytes { get { return this.m_bytes; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(this.m_bytes); } }
    }
}
