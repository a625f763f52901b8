// Stand-in for the Unity engine (UnityEngine): Resources. Settings assets are JSON files; art is a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Resources
    {
        // Folder of the assets: a ScriptableObject at "a/B" (or "a/B.asset") is read from "<RootPath>/a/B.json".
        // Without a type asked, the extension tells it: sound, picture, animation, else a prefab.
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

        /// <summary>
        /// Where Unity's Resources.Load gives null for a path with no asset, this stub builds one:
        /// a ScriptableObject without a JSON file keeps its defaults, and other types get a
        /// placeholder object.
        /// </summary>
        private static Object Make(string path, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(path);
            string ext = Path.GetExtension(path).ToLowerInvariant();
            if (type == typeof(Object))
            {
                // Unity takes the type from the stored asset; this stub picks it from the path's
                // extension alone.
                type = ext == ".mp3" || ext == ".wav" || ext == ".ogg" ? typeof(AudioClip) : (ext == ".png" || ext == ".jpg" || ext == ".tga" ? typeof(Texture2D) : (ext == ".anim" ? typeof(AnimationClip) : typeof(GameObject)));
            }
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                asset = ScriptableObject.CreateInstance(type);
                string f = FileOf(path, ".json") ?? (ext.Length > 0 ? FileOf(Path.ChangeExtension(path, null), ".json") : null);
                if (f != null)
                {
                    JsonConvert.PopulateObject(File.ReadAllText(f), asset);
                }
            }
            else if (type.IsAbstract || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject g = new GameObject(name, false);
                g.placeholder = true;
                asset = type.IsAbstract || type == typeof(GameObject) ? (Object)g : g.GetComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
            }
            asset.name = name;
            return asset;
        }
    }
}
