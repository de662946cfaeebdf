// Engine stand-in: UnityEngine.Resources and TextAsset. Reads the Resources/ folder next to the build output:
// text assets from <path>.txt|.json|.bytes, GameObjects from prefab descriptions <path>.prefab, and a blank
// placeholder named after the path for art that is missing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        public TextAsset() : this(new byte[0])
        {
        }

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? ""))
        {
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        private static readonly string[] TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static string rootFolder;

        /// <summary>Stand-in only: the folder read; by default Resources/ next to the program.</summary>
        public static string Root
        {
            get { return rootFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                rootFolder = value;
                prefabs.Clear();
            }
        }

        private static string TextFile(string path)
        {
            return TextExtensions.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
        }

        public static bool HasPrefab(string path)
        {
            return File.Exists(Path.Combine(Root, path + ".prefab"));
        }

        public static Object Load(string path)
        {
            if (HasPrefab(path))
            {
                return LoadPrefab(path);
            }
            string file = TextFile(path);
            return file == null ? null : LoadText(file);
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(Object))
            {
                return Load(path);
            }
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab = HasPrefab(path) ? LoadPrefab(path) : null;
                return type == typeof(GameObject) || prefab == null ? prefab : prefab.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                string file = TextFile(path);
                return file == null ? null : LoadText(file);
            }
            // Any other asset type, such as a texture, gives a new blank asset named after the
            // last path segment, where Unity returns null for an asset it can't find.
            return Placeholder(type, path);
        }

        /// <summary>A blank asset of the given type named after its path, for art that the project does not ship.</summary>
        public static Object Placeholder(Type type, string path)
        {
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path == null ? "" : path.Split('/').Last();
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            var found = new List<T>();
            foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
            {
                string relative = Path.Combine(path, Path.GetFileNameWithoutExtension(file)).Replace('\\', '/');
                // Only prefab and text files are loaded. Any other file, such as an image, is
                // skipped here, where Unity would return it as its asset type.
                Object asset = file.EndsWith(".prefab") ? LoadPrefab(relative) : TextExtensions.Contains(Path.GetExtension(file)) ? LoadText(file) : null;
                if (asset is T typed)
                {
                    found.Add(typed);
                }
            }
            return found.ToArray();
        }

        private static TextAsset LoadText(string file)
        {
            return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };
        }

        private static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached) && cached != null)
            {
                return cached;
            }
            GameObject prefab = Prefabs.Build(File.ReadAllText(Path.Combine(Root, path + ".prefab")), path.Split('/').Last(), true);
            prefabs[path] = prefab;
            return prefab;
        }
    }
}
