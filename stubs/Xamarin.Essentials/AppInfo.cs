// Stand-in for Xamarin.Essentials' AppInfo: the version of the entry assembly stands for the app's version.
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        private static System.Version Version =>
            (Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly).GetName().Version;

        /// <summary>Major.Minor.Build, like an app's version name.</summary>
        public static string VersionString => Version.ToString(3);

        /// <summary>The revision, like an app's build number.</summary>
        public static string BuildString => Version.Revision.ToString();
    }
}
