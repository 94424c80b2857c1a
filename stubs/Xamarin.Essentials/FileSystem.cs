// Stand-in for the Xamarin.Essentials package (device APIs): FileSystem, the app's private data
// folder, taken from the APP_DATA_DIRECTORY environment variable or made under the user's home.
using System;
using System.IO;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's file locations.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// The app's data folder: APP_DATA_DIRECTORY when set (read each time), else
        /// ~/.appdata/&lt;entry assembly name&gt;. Created if missing.
        /// </summary>
        public static string AppDataDirectory
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("APP_DATA_DIRECTORY");
                if (string.IsNullOrEmpty(path))
                {
                    var name = Assembly.GetEntryAssembly()?.GetName().Name ?? "app";
                    var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    path = Path.Combine(home, ".appdata", name);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
