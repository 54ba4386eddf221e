// Stand-in for the phone's Android key store daemon: keeps the key pairs generated with the
// "AndroidKeyStore" provider, by alias, in a file in the app's data folder, so a key lasts from one
// run to the next as on a phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;

namespace Android.StandIn
{
    /// <summary>
    /// The Android key store's entries by alias in DataDir/androidkeystore.json: EC private keys
    /// (PKCS#8, base64) and secret keys ("AES:" and base64).
    /// </summary>
    internal static class AndroidKeyStoreFile
    {
        /// <summary>
        /// Name of the provider and of the key store type.
        /// </summary>
        internal const string ProviderName = "AndroidKeyStore";

        private static readonly object gate = new object();

        private static string FilePath
        {
            get { return Path.Combine(HostState.DataDir, "androidkeystore.json"); }
        }

        private static Dictionary<string, string> Read()
        {
            var path = FilePath;
            if (!File.Exists(path))
            {
                return new Dictionary<string, string>();
            }
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        private static void Write(Dictionary<string, string> entries)
        {
            Directory.CreateDirectory(HostState.DataDir);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(entries));
        }

        /// <summary>
        /// The aliases.
        /// </summary>
        internal static List<string> Aliases()
        {
            lock (gate)
            {
                return Read().Keys.ToList();
            }
        }

        private const string SecretPrefix = "AES:";

        /// <summary>
        /// Whether an entry has the alias.
        /// </summary>
        internal static bool Contains(string alias)
        {
            lock (gate)
            {
                return alias != null && Read().ContainsKey(alias);
            }
        }

        /// <summary>
        /// Stores a secret key under the alias (replacing any entry).
        /// </summary>
        internal static void PutSecret(string alias, byte[] key)
        {
            lock (gate)
            {
                var entries = Read();
                entries[alias] = SecretPrefix + Convert.ToBase64String(key);
                Write(entries);
            }
        }

        /// <summary>
        /// The key pair under the alias, or null (also for a secret key).
        /// </summary>
        internal static ECParameters? Get(string alias)
        {
            lock (gate)
            {
                if (alias == null || !Read().TryGetValue(alias, out var pkcs8) || pkcs8.StartsWith(SecretPrefix, StringComparison.Ordinal))
                {
                    return null;
                }
                using (var ec = ECDsa.Create())
                {
                    ec.ImportPkcs8PrivateKey(Convert.FromBase64String(pkcs8), out _);
                    return ec.ExportParameters(true);
                }
            }
        }

        /// <summary>
        /// Stores the key pair under the alias (replacing any).
        /// </summary>
        internal static void Put(string alias, ECParameters parameters)
        {
            lock (gate)
            {
                var entries = Read();
                using (var ec = ECDsa.Create(parameters))
                {
                    entries[alias] = Convert.ToBase64String(ec.ExportPkcs8PrivateKey());
                }
                Write(entries);
            }
        }

        /// <summary>
        /// Removes the entry.
        /// </summary>
        internal static void Delete(string alias)
        {
            lock (gate)
            {
                var entries = Read();
                if (alias != null && entries.Remove(alias))
                {
                    Write(entries);
                }
            }
        }
    }
}
