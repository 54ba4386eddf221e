// Stand-in for PerpetualEngine.SimpleStorage (key/value storage in named groups). Each group is a
// JSON file "SimpleStorage/<group>.json" in the app's data folder (HostState.DataDir), so values last
// from one run to the next. Strings are kept as they are; other values are kept as their
// Newtonsoft.Json text, as the library stores objects.
using System;
using System.Collections.Generic;
using System.IO;
using Android.StandIn;
using Newtonsoft.Json;

namespace PerpetualEngine.Storage
{
    /// <summary>
    /// One group of stored values.
    /// </summary>
    public partial class SimpleStorage
    {
        private static readonly Dictionary<string, SimpleStorage> groups = new Dictionary<string, SimpleStorage>();

        private readonly string path;

        private readonly Dictionary<string, string> values;

        private SimpleStorage(string group, string path)
        {
            Group = group;
            this.path = path;
            values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        /// <summary>
        /// The group's name.
        /// </summary>
        public string Group { get; }

        /// <summary>
        /// Gives the storage the app's context (the data folder is the host's).
        /// </summary>
        public static void SetContext(Android.Content.Context context)
        {
        }

        /// <summary>
        /// Gives the group with the given name (created on first use).
        /// </summary>
        public static Func<string, SimpleStorage> EditGroup = OpenGroup;

        private static SimpleStorage OpenGroup(string groupName)
        {
            var path = Path.Combine(HostState.DataDir, "SimpleStorage", groupName + ".json");
            lock (groups)
            {
                if (!groups.TryGetValue(path, out var group))
                {
                    group = new SimpleStorage(groupName, path);
                    groups[path] = group;
                }

                return group;
            }
        }

        /// <summary>
        /// The string stored under <paramref name="key"/>, or null.
        /// </summary>
        public string Get(string key)
        {
            lock (values)
            {
                return values.TryGetValue(key, out var value) ? value : null;
            }
        }

        /// <summary>
        /// The string stored under <paramref name="key"/>, or <paramref name="defaultValue"/>.
        /// </summary>
        public string Get(string key, string defaultValue)
        {
            return Get(key) ?? defaultValue;
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>, or the type's default.
        /// </summary>
        public T Get<T>(string key)
        {
            return Get(key, default(T));
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>, or <paramref name="defaultValue"/>; a
        /// stored value that can't be read back as <typeparamref name="T"/> gives the type's default.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            var text = Get(key);
            if (text == null)
            {
                return defaultValue;
            }

            if (typeof(T) == typeof(string))
            {
                return (T)(object)text;
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonException)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/>.
        /// </summary>
        public void Put(string key, string value)
        {
            lock (values)
            {
                values[key] = value;
                Save();
            }
        }

        /// <summary>
        /// Stores <paramref name="value"/> under <paramref name="key"/> as its JSON text.
        /// </summary>
        public void Put<T>(string key, T value)
        {
            Put(key, typeof(T) == typeof(string) ? (string)(object)value : JsonConvert.SerializeObject(value));
        }

        /// <summary>
        /// Removes the value stored under <paramref name="key"/>.
        /// </summary>
        public void Delete(string key)
        {
            lock (values)
            {
                if (values.Remove(key))
                {
                    Save();
                }
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(values, Formatting.Indented));
            File.Move(temp, path, true);
        }
    }
}
