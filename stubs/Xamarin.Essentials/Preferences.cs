// Stand-in for Xamarin.Essentials' Preferences: kept in a JSON file in BRITEREN_PREFERENCES_DIR, else the user's local app-data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps only bool values, in one JSON file that is read again on every Get and rewritten whole
    /// on every Set; Xamarin.Essentials also stores strings, numbers and dates, in the platform's
    /// own settings storage.
    /// </summary>
    public static class Preferences
    {
        private static readonly object Gate = new object();

        private static readonly DataContractJsonSerializer Serializer = new DataContractJsonSerializer(
            typeof(Dictionary<string, bool>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });

        public static bool Get(string key, bool defaultValue)
        {
            lock (Gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        public static void Set(string key, bool value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = value;
                var path = FilePath();
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (var stream = File.Create(path))
                {
                    Serializer.WriteObject(stream, values);
                }
            }
        }

        private static Dictionary<string, bool> Load()
        {
            var path = FilePath();
            if (!File.Exists(path))
            {
                return new Dictionary<string, bool>();
            }
            using (var stream = File.OpenRead(path))
            {
                return (Dictionary<string, bool>)Serializer.ReadObject(stream);
            }
        }

        private static string FilePath()
        {
            var directory = Environment.GetEnvironmentVariable("BRITEREN_PREFERENCES_DIR");
            if (string.IsNullOrWhiteSpace(directory))
            {
                directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BriteRen");
            }
            return Path.Combine(directory, "preferences.json");
        }
    }
}
