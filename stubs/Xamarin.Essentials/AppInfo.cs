// Stand-in for the Xamarin.Essentials package (device APIs): AppInfo, the name and version of
// the running program, read from its entry assembly.
using System;
using System.Reflection;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Information about the running program.
    /// </summary>
    public static class AppInfo
    {
        private static AssemblyName Entry => (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName();

        private static Version Version => Entry.Version ?? new Version(0, 0, 0, 0);

        /// <summary>The entry assembly's name.</summary>
        public static string Name => Entry.Name;

        /// <summary>The version as "major.minor.build".</summary>
        public static string VersionString => $"{Version.Major}.{Version.Minor}.{Math.Max(0, Version.Build)}";

        /// <summary>The build number: the version's revision.</summary>
        public static string BuildString => Math.Max(0, Version.Revision).ToString();
    }
}
