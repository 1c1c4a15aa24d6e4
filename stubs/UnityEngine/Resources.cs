// Stand-in for the Unity engine (UnityEngine): Resources and TextAsset. Not the engine; prefabs come from a registry the host fills, text from files, art is blank.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset(string text)
        {
            _text = text;
        }

        public string text => _text;

        internal static TextAsset Read(string file) => new TextAsset(File.ReadAllText(file));
    }

    public static class Resources
    {
        private static readonly string[] _textExtensions = { ".json", ".txt", ".xml", ".bytes" };
        private static readonly Dictionary<string, Func<GameObject>> _prefabs = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, GameObject> _built = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), Object> _loaded = new Dictionary<(Type, string), Object>();

        /// <summary>Host: the untyped (or GameObject) Load of path returns this prefab asset, built once.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            _prefabs[path] = build;
            _built.Remove(path);
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (_loaded.TryGetValue((systemTypeInstance, path), out Object cached) && cached)
                return cached;
            Object found = Find(path, systemTypeInstance);
            if (found is not null)
                _loaded[(systemTypeInstance, path)] = found;
            return found;
        }

        /// <summary>
        /// Returns an operation that is already finished, where Unity unloads over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { progress = 1f, isDone = true };

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        internal static void Reset()
        {
            _built.Clear();
            _loaded.Clear();
        }

        private static Object Find(string path, Type type)
        {
            string assetName = Path.GetFileName(path);
            if (type == typeof(TextAsset))
                return Text(path, assetName);
            GameObject prefab = Prefab(path);
            if (type == typeof(GameObject))
                return prefab;
            if (type == typeof(Object))
                return (Object)prefab ?? Text(path, assetName) ?? (path.StartsWith("Sounds/") ? Blank(typeof(AudioClip), assetName) : null);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (prefab?.GetComponent(type) is Component component)
                    return component;
                if (type.IsAbstract)
                    return null;
                // With no such asset this stub makes a new GameObject carrying the component,
                // where Unity's Load gives null.
                return new GameObject(assetName, true).AddComponent(type);
            }
            // Any other non-abstract type not found gets a blank instance here, where Unity gives
            // null.
            return Blank(type, assetName);
        }

        private static GameObject Prefab(string path)
        {
            if (_built.TryGetValue(path, out GameObject prefab) || !_prefabs.TryGetValue(path, out Func<GameObject> build))
                return prefab;
            Engine._assetDepth++;
            try
            {
                prefab = build();
            }
            finally
            {
                Engine._assetDepth--;
            }
            return _built[path] = prefab;
        }

        private static TextAsset Text(string path, string assetName)
        {
            foreach (string extension in _textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    TextAsset text = TextAsset.Read(file);
                    text.name = assetName;
                    return text;
                }
            }
            return null;
        }

        private static Object Blank(Type type, string assetName)
        {
            if (type.IsAbstract)
                return null;
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = assetName;
            return blank;
        }
    }
}
