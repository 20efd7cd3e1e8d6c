// Stand-in for Xamarin.Essentials storage (Preferences, SecureStorage, FileSystem): JSON files in the device folder (CALBEVIO_DEVICE).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class DeviceHost
    {
        public static string Folder => Directory.CreateDirectory(Environment.GetEnvironmentVariable("CALBEVIO_DEVICE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".calbevio-device")).FullName;

        // What the device does (open a browser, dial, share…); the Phone host replaces it.
        public static Action<string> Act = Console.WriteLine;

        // Asks the user for a file or photo ("file"/"photo"); returns its path, null when cancelled.
        public static Func<string, string> Pick = kind => null;

        // Asks the user to allow something (a permission, a fingerprint); the Phone host replaces it.
        public static Func<string, bool> Allow = request => { Act(request); return true; };

        // Raised when the Phone host changes Connectivity.NetworkAccess.
        public static Action NetworkChanged;

        static readonly object gate = new object();

        internal static Dictionary<string, string> Read(string file)
        {
            lock (gate)
            {
                var path = Path.Combine(Folder, file);
                return File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
        }

        internal static void Write(string file, string key, string value)
        {
            lock (gate)
            {
                var values = Read(file);
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                File.WriteAllText(Path.Combine(Folder, file), JsonSerializer.Serialize(values));
            }
        }
    }

    public static class Preferences
    {
        public static string Get(string key, string defaultValue) => DeviceHost.Read("preferences.json").TryGetValue(key, out var value) ? value : defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(Get(key, null), out var value) ? value : defaultValue;

        public static void Set(string key, string value) => DeviceHost.Write("preferences.json", key, value);

        public static void Set(string key, bool value) => Set(key, value.ToString());

        public static void Remove(string key) => Set(key, null);
    }

    public static class SecureStorage
    {
        public static Task<string> GetAsync(string key) => Task.FromResult(DeviceHost.Read("securestorage.json").TryGetValue(key, out var value) ? value : null);
    }

    public static class FileSystem
    {
        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(DeviceHost.Folder, "files")).FullName;
    }
}
