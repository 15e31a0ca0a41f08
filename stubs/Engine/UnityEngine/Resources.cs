// Stand-in for the Unity engine's Resources.Load, reading the Resources folder beside the running
// program. A GameObject comes from a prefab description "<path>.prefab": one object a line, its
// path below the root ("." for the root) and the names of its component types (engine and game
// types alike), parents before their children. A TextAsset comes from "<path>.bytes"; a Sprite,
// Material or Texture2D from any placeholder file "<path>.*". A missing resource gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        private static Dictionary<string, Type> _componentTypes;

        public static string rootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            var key = typeof(T).Name + ":" + path;
            Object asset;
            if (!_loaded.TryGetValue(key, out asset))
            {
                asset = LoadAsset(typeof(T), path);
                _loaded[key] = asset;
            }
            return asset as T;
        }

        private static Object LoadAsset(Type type, string path)
        {
            var file = Path.Combine(rootPath, path);
            if (type == typeof(GameObject))
                return File.Exists(file + ".prefab") ? LoadPrefab(Path.GetFileName(path), File.ReadAllLines(file + ".prefab")) : null;
            if (type == typeof(TextAsset))
                return File.Exists(file + ".bytes") ? new TextAsset(File.ReadAllBytes(file + ".bytes")) { name = Path.GetFileName(path) } : null;

            var directory = Path.GetDirectoryName(file);
            if (!Directory.Exists(directory) || !Directory.GetFiles(directory, Path.GetFileName(file) + ".*").Any())
                return null;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        private static GameObject LoadPrefab(string name, IEnumerable<string> lines)
        {
            GameObject root = null;
            foreach (var line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
            {
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                var types = words.Skip(1).Select(ComponentType).ToList();
                var isRect = types.Any(t => t == typeof(RectTransform));
                GameObject go;
                if (words[0] == ".")
                {
                    go = root = new GameObject(name, true, isRect);
                }
                else
                {
                    // The objects below a UI object are UI objects too.
                    var slash = words[0].LastIndexOf('/');
                    var parent = slash < 0 ? root.transform : root.transform.Find(words[0].Substring(0, slash));
                    go = new GameObject(words[0].Substring(slash + 1), true, isRect || parent is RectTransform);
                    go.transform.SetParent(parent, false);
                }
                foreach (var type in types)
                    go.AddComponentSilently(type);
            }
            return root;
        }

        private static Type ComponentType(string name)
        {
            if (_componentTypes == null)
            {
                _componentTypes = new Dictionary<string, Type>();
                foreach (var type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(t => typeof(Component).IsAssignableFrom(t)))
                {
                    _componentTypes[type.FullName] = type;
                    _componentTypes[type.Name] = _componentTypes.ContainsKey(type.Name) ? null : type;
                }
            }
            Type result;
            if (!_componentTypes.TryGetValue(name, out result) || result == null)
                throw new Exception("Unknown or ambiguous component type " + name);
            return result;
        }
    }
}
