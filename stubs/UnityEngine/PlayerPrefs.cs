// Engine stand-in: UnityEngine.PlayerPrefs, kept in PlayerPrefs.json under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store store;
        private static string loadedFrom;

        // Loads the file of the current persistentDataPath (again if that path changed since the last load).
        private static Store Current
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (store == null || loadedFrom != file)
                {
                    store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : null;
                    store ??= new Store();
                    loadedFrom = file;
                }
                return store;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Current.strings.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Current.strings[key] = value ?? "";
            Save();
        }

        public static void DeleteKey(string key)
        {
            Current.strings.Remove(key);
            Save();
        }

        // Every change is written at once, so values survive the program being stopped without a Save.
        public static void Save()
        {
            Store s = Current;
            File.WriteAllText(loadedFrom, JsonSerializer.Serialize(s));
        }
    }
}
