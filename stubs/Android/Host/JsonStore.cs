// Stand-in for the phone's app-private storage of key-value groups (SharedPreferences files, and
// the SimpleStorage library on top of them): each group is one JSON object in a file under
// HostState.DataDir, written through on every change so that state lasts from one run to the next.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Android.StandIn
{
    /// <summary>
    /// A group of keys with JSON values, kept in DataDir/FOLDER/NAME.json.
    /// </summary>
    public sealed class JsonStore
    {
        private static readonly Dictionary<string, JsonStore> Open = new Dictionary<string, JsonStore>(StringComparer.Ordinal);
        private readonly object gate = new object();
        private readonly string path;
        private JObject values;

        private JsonStore(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The store of a group (one instance per file).
        /// </summary>
        public static JsonStore Get(string folder, string name)
        {
            var path = Path.Combine(HostState.DataDir, folder, Escape(name) + ".json");
            lock (Open)
            {
                if (!Open.TryGetValue(path, out var store))
                {
                    store = new JsonStore(path);
                    Open[path] = store;
                }
                return store;
            }
        }

        /// <summary>
        /// The file that holds the group.
        /// </summary>
        public string FilePath => path;

        /// <summary>
        /// The keys.
        /// </summary>
        public IList<string> Keys
        {
            get
            {
                lock (gate)
                {
                    var keys = new List<string>();
                    foreach (var p in Load().Properties())
                    {
                        keys.Add(p.Name);
                    }
                    return keys;
                }
            }
        }

        /// <summary>
        /// Whether the key is present.
        /// </summary>
        public bool Contains(string key)
        {
            lock (gate)
            {
                return Load().ContainsKey(key);
            }
        }

        /// <summary>
        /// The value under key converted to T, or defaultValue when the key is absent or its value
        /// does not convert.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            lock (gate)
            {
                if (!Load().TryGetValue(key, out var token))
                {
                    return defaultValue;
                }
                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception e) when (e is JsonException || e is ArgumentException || e is FormatException || e is InvalidCastException)
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// The value under key as JSON text, or null.
        /// </summary>
        public string GetJson(string key)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var token) ? token.ToString(Formatting.None) : null;
            }
        }

        /// <summary>
        /// Puts a value under key and writes the file.
        /// </summary>
        public void Put<T>(string key, T value)
        {
            lock (gate)
            {
                Load()[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save();
            }
        }

        /// <summary>
        /// Removes a key and writes the file.
        /// </summary>
        public void Delete(string key)
        {
            lock (gate)
            {
                if (Load().Remove(key))
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// Removes every key and writes the file.
        /// </summary>
        public void Clear()
        {
            lock (gate)
            {
                values = new JObject();
                Save();
            }
        }

        private JObject Load()
        {
            if (values == null)
            {
                values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            }
            return values;
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, values.ToString(Formatting.Indented));
            File.Move(temp, path, true);
        }

        private static string Escape(string name)
        {
            foreach (var c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}
