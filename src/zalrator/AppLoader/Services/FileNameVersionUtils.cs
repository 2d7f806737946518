/*
 * Splits a name that carries a three-part version into the name and the version, and gives false
 * and two nulls when no such version is found.
 */
using System.Text.RegularExpressions;

namespace zalrator.AppLoader.Services
{
    public static class FileNameVersionUtils
    {
        public static bool TryGetAssemblyNameVersion(string fileNameVersion, out string fileName, out string fileVersion)
        {
            fileName = null;
            fileVersion = null;
            // The name group is greedy, so the last three dot-separated numbers form the version:
            // Pkg.Core.1.2.3.nupkg gives Pkg.Core and 1.2.3.
            var pattern = @"(.*)\.([0-9]{1,}\.[0-9]{1,}\.[0-9]{1,})";
            Match match = Regex.Match(fileNameVersion, pattern);
            if (match.Success)
            {
                fileName = match.Groups[1].Value;
                fileVersion = match.Groups[2].Value;
                return true;
            }
            return false;
        }
    }
}
