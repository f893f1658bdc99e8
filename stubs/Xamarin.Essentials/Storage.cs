// Stands in for Xamarin.Essentials.Preferences and SecureStorage: key/value pairs kept in JSON files.
// Settings: ESSENTIALS_PREFERENCES_FILE and ESSENTIALS_SECURE_STORAGE_FILE (paths); by default
// preferences.json and secure_storage.json in <local app data or temp>/Embedded.
// SecureStorage's file is plain text here: no key store exists off a phone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Preferences and SecureStorage each hold their own FileStore. On every get it reads the whole
    /// JSON file, and on every set it reads and rewrites the file under that store's lock. Nothing
    /// is cached, so the next call sees each write, and a file edited by hand between calls is
    /// picked up too.
    /// </summary>
    public static class Preferences
    {
        static readonly FileStore Store = new FileStore("ESSENTIALS_PREFERENCES_FILE", "preferences.json");

        public static string Get(string key, string defaultValue) => Store.Get(key) ?? defaultValue;

        public static int Get(string key, int defaultValue) =>
            Store.Get(key) is string s ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            Store.Get(key) is string s ? bool.Parse(s) : defaultValue;

        public static void Set(string key, string value) => Store.Set(key, value);

        public static void Set(string key, int value) => Store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, bool value) => Store.Set(key, value.ToString());
    }

    public static class SecureStorage
    {
        static readonly FileStore Store = new FileStore("ESSENTIALS_SECURE_STORAGE_FILE", "secure_storage.json");

        /// <summary>Null when the key has no entry.</summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            Store.Set(key, value);
            return Task.CompletedTask;
        }
    }

    /// <summary>A JSON object of strings in the file an environment variable names.</summary>
    internal class FileStore
    {
        readonly string variable, fileName;
        readonly object gate = new object();

        public FileStore(string variable, string fileName)
        {
            this.variable = variable;
            this.fileName = fileName;
        }

        string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(variable);
                if (!string.IsNullOrEmpty(path))
                    return path;
                var root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return System.IO.Path.Combine(string.IsNullOrEmpty(root) ? System.IO.Path.GetTempPath() : root, "Embedded", fileName);
            }
        }

        Dictionary<string, string> Read(string path) =>
            File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();

        public string Get(string key)
        {
            lock (gate)
                return Read(Path).TryGetValue(key, out var value) ? value : null;
        }

        public void Set(string key, string value)
        {
            lock (gate)
            {
                var path = Path;
                var all = Read(path);
                if (value == null)
                    all.Remove(key);
                else
                    all[key] = value;
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
                File.WriteAllText(path, JsonConvert.SerializeObject(all, Formatting.Indented));
            }
        }
    }
}
