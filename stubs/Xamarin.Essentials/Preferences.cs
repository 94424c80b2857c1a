// Stand-in for the Xamarin.Essentials package (device APIs): Preferences, the app's key-value
// settings, kept in a key=value text file in the app's data folder so a later start sees them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Stores simple values by key in "preferences.txt" under <see cref="FileSystem.AppDataDirectory"/>.
    /// The file is read on each Get and written on each Set, so deleting it resets all values.
    /// </summary>
    public static class Preferences
    {
        private static readonly object Sync = new object();

        /// <summary>Gets the stored bool for <paramref name="key"/>, or <paramref name="defaultValue"/>.</summary>
        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Read(key), out var value) ? value : defaultValue;

        /// <summary>Gets the stored int for <paramref name="key"/>, or <paramref name="defaultValue"/>.</summary>
        public static int Get(string key, int defaultValue) =>
            int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var value) ? value : defaultValue;

        /// <summary>Gets the stored DateTime (exact, with its Kind) for <paramref name="key"/>, or <paramref name="defaultValue"/>.</summary>
        public static DateTime Get(string key, DateTime defaultValue) =>
            DateTime.TryParseExact(Read(key), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var value)
                ? value : defaultValue;

        /// <summary>Stores a bool for <paramref name="key"/>.</summary>
        public static void Set(string key, bool value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>Stores an int for <paramref name="key"/>.</summary>
        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        /// <summary>Stores a DateTime for <paramref name="key"/> in round-trip form.</summary>
        public static void Set(string key, DateTime value) => Write(key, value.ToString("o", CultureInfo.InvariantCulture));

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "preferences.txt");

        private static string Read(string key)
        {
            lock (Sync)
            {
                return Load(FilePath).TryGetValue(key, out var text) ? text : null;
            }
        }

        private static void Write(string key, string text)
        {
            lock (Sync)
            {
                var path = FilePath;
                var values = Load(path);
                values[key] = text;
                var lines = new List<string>();
                foreach (var pair in values)
                {
                    lines.Add(pair.Key + "=" + pair.Value);
                }
                File.WriteAllLines(path, lines);
            }
        }

        private static Dictionary<string, string> Load(string path)
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    var split = line.IndexOf('=');
                    if (split > 0)
                    {
                        values[line.Substring(0, split)] = line.Substring(split + 1);
                    }
                }
            }
            return values;
        }
    }
}
