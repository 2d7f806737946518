using System;
using System.Linq;
using System.Runtime.Versioning;

namespace System.Reflection
{
    /// <summary>
    /// TargetFrameworkAttributeExtension
    /// </summary>
    public static class TargetFrameworkAttributeExtension
    {
        const string netCore = "net";

        /// <summary>
        /// GetVersion from Attribute
        /// </summary>
        /// <param name="targetFrameworkAttribute"></param>
        /// <returns></returns>
        public static Version? GetVersion(this TargetFrameworkAttribute? targetFrameworkAttribute)
        {
            if (targetFrameworkAttribute is null) return null;
            // Takes the last space-separated word of the display name: ".NET 8.0" gives 8.0. If
            // that word does not parse, version stays null.
            Version.TryParse(targetFrameworkAttribute.FrameworkDisplayName.Split(' ').LastOrDefault(), out var version);
            return version;
        }

        /// <summary>
        /// Get TargetFramework from Version
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public static string ToTargetFramework(this Version? version)
        {
            // A missing version gives the bare prefix.
            if (version is null) return netCore;
            string result = netCore;
            result += version.Major.ToString();
            // Minor and Build are appended without a dot and only when non-zero: 8.0 gives net8,
            // and 4.7.2 gives net472.
            if (version.Minor > 0)
                result += version.Minor.ToString();
            if (version.Build > 0)
                result += version.Build.ToString();
            return result;
        }

        /// <summary>
        /// GetTargetFramework from Attribute
        /// </summary>
        /// <param name="targetFrameworkAttribute"></param>
        /// <returns></returns>
        public static string GetTargetFramework(this TargetFrameworkAttribute? targetFrameworkAttribute)
        {
            return GetVersion(targetFrameworkAttribute).ToTargetFramework();
        }
    }
}
